using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens the rating flow after a short delay, with no click sound.
/// </summary>
public class SettingsButtonRate : MonoBehaviour
{
	public void Rate () {
		Invoke ("RateDelayed", 0.2f);
    }

	private void RateDelayed(){
		PixelDodgeManager.Instance.RateUs ();
	}
}
