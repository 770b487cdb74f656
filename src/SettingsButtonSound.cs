/*
 * Settings toggle for sound effects, backed by PDSaveManager.sound, where 1 shows "off" with the
 * Normal state. Toggling flips the value, updates the label and saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsButtonSound : MonoBehaviour
{
	private Animator anim;
	private Text textButton;
	void OnEnable () {
		anim = gameObject.transform.GetComponent<Animator>();

		textButton = gameObject.transform.GetComponentsInChildren<Text> ()[0];

		if (PDSaveManager.sound == 1) {
			anim.SetTrigger ("Normal");
			textButton.text = MyboxLocaleController.Instance.Translate ("sound") + " off";
		} else {
			anim.SetTrigger ("Pressed");
			textButton.text = MyboxLocaleController.Instance.Translate ("sound") + " on";
		}

		textButton.GetComponent<TextFieldSettings> ().AdjustText ();
	}

	public void Toggle () {
		if (PDSaveManager.sound == 1) {
			PDSaveManager.sound = 0;
			anim.SetTrigger ("Pressed");
			textButton.text = MyboxLocaleController.Instance.Translate ("sound") + " on";
		} else {
			PDSaveManager.sound = 1;
			anim.SetTrigger ("Normal");
			textButton.text = MyboxLocaleController.Instance.Translate ("sound") + " off";
		}

		textButton.GetComponent<TextFieldSettings> ().AdjustText ();

		PDSaveManager.SaveData();
	}
}
