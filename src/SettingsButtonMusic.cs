/*
 * Settings toggle for menu music, backed by PDSaveManager.mute, where 1 means off. The label and
 * the Normal or Pressed state follow that value. Toggling starts or stops menu music at once and
 * saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsButtonMusic : MonoBehaviour
{
	private Animator anim;
	private Text textButton;

	void OnEnable () {
		anim = gameObject.transform.GetComponent<Animator>();

		textButton = gameObject.transform.GetComponentsInChildren<Text> ()[0];

		if (PDSaveManager.mute == 1) {
			anim.SetTrigger ("Normal");
			textButton.text = MyboxLocaleController.Instance.Translate ("music") + " off";
		} else {
			anim.SetTrigger ("Pressed");
			textButton.text =  MyboxLocaleController.Instance.Translate ("music") + " on";
		}

		textButton.GetComponent<TextFieldSettings> ().AdjustText ();
	}

	public void Toggle () {
		if (PDSaveManager.mute == 1) {
			PDSaveManager.mute = 0;
			anim.SetTrigger ("Pressed");
			textButton.text = MyboxLocaleController.Instance.Translate ("music") + " on";
			SoundController.Instance.PlayMenuMusic ();

		} else {
			PDSaveManager.mute = 1;
			anim.SetTrigger ("Normal");
			textButton.text = MyboxLocaleController.Instance.Translate ("music") + " off";
			SoundController.Instance.StopMenuMusic();
		}

		textButton.GetComponent<TextFieldSettings> ().AdjustText ();

        PDSaveManager.SaveData ();
	}
}
