/*
 * Opens the rating flow after the button animation time, without a click sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsButtonRate : MonoBehaviour
{
	public void Rate () {
		Invoke ("RateDelayed", PixelDodgeManager.BUTTON_TOGGLE_ANIM_TIME);
    }

	private void RateDelayed(){
		PixelDodgeManager.Instance.RateUs ();
	}
}
