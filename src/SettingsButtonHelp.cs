/*
 * Settings toggle for tutorials, backed by PDSaveManager.help, where 1 means tutorials are off.
 * Turning them on clears every showedTutorial flag so each tutorial plays again. Turning them off
 * marks them all as shown. Each toggle saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsButtonHelp : MonoBehaviour
{
	private Animator anim;
	private Text textButton;
	void OnEnable () {
		anim = gameObject.transform.GetComponent<Animator>();

		textButton = gameObject.transform.GetComponentsInChildren<Text> ()[0];

		// help equal to 1 shows the Normal state with an "off" label; any other value shows
		// Pressed and "on".
		if (PDSaveManager.help == 1) {
			anim.SetTrigger ("Normal");
			textButton.text = MyboxLocaleController.Instance.Translate ("tutorial") + " off";
		} else {
			anim.SetTrigger ("Pressed");
			textButton.text = MyboxLocaleController.Instance.Translate ("tutorial") + " on";
		}
		
		textButton.GetComponent<TextFieldSettings> ().AdjustText ();
	}

	public void Toggle () {
		if (PDSaveManager.help == 1) {
			PDSaveManager.help = 0;

			PDSaveManager.showedTutorialCity = 0;
			PDSaveManager.showedTutorialDesert = 0;
			PDSaveManager.showedTutorialForest = 0;
			PDSaveManager.showedTutorialMountain = 0;
			PDSaveManager.showedTutorialSpace = 0;
			PDSaveManager.showedTutorialStars = 0;
			PDSaveManager.showedTutorialSwipe = 0;
			PDSaveManager.showedTutorialUniversal = 0;

			anim.SetTrigger ("Pressed");
			textButton.text = MyboxLocaleController.Instance.Translate ("tutorial") + " on";
		} else {
			PDSaveManager.help = 1;

			PDSaveManager.showedTutorialCity = 1;
			PDSaveManager.showedTutorialDesert = 1;
			PDSaveManager.showedTutorialForest = 1;
			PDSaveManager.showedTutorialMountain = 1;
			PDSaveManager.showedTutorialSpace = 1;
			PDSaveManager.showedTutorialStars = 1;
			PDSaveManager.showedTutorialSwipe = 1;
			PDSaveManager.showedTutorialUniversal = 1;

			anim.SetTrigger ("Normal");
			textButton.text = MyboxLocaleController.Instance.Translate ("tutorial") + " off";
		}

		textButton.GetComponent<TextFieldSettings> ().AdjustText ();

		PDSaveManager.SaveData ();
	}
}
