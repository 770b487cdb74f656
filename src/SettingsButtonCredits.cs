/*
 * Switches the settings panel between its button list and the credits view. Each switch plays a
 * click and swaps the containers after the button animation time. Showing the credits also fills
 * in the player id right away.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsButtonCredits : MonoBehaviour
{
	public Transform ButtonsContainer;
	public Transform CreditsContainer;
    public Text user_id_text;


    public void ShowCredits(){
		SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, 0.2f);
		Invoke ("ShowCreditsDelayed", PixelDodgeManager.BUTTON_TOGGLE_ANIM_TIME);

        user_id_text.text = "UID: " + PlayServices.Instance.GetUserId();
    }

	private void ShowCreditsDelayed(){
		ButtonsContainer.gameObject.SetActive (false);
		CreditsContainer.gameObject.SetActive (true);
	}

	public void HideCredits(){
		SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, 0.2f);
		Invoke ("HideCreditsDelayed", PixelDodgeManager.BUTTON_TOGGLE_ANIM_TIME);
	}

	private void HideCreditsDelayed(){
		CreditsContainer.gameObject.SetActive (false);
		ButtonsContainer.gameObject.SetActive (true);
	}
}
