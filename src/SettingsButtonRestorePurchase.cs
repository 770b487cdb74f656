/*
 * Starts a store restore of past purchases at once, then closes settings after 0.2 s.
 */
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;

public class SettingsButtonRestorePurchase : MonoBehaviour
{
	public void RestorePurchase(){
		SoomlaStore.RestoreTransactions ();
		SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, 0.5f);
		Invoke ("RestoreDelayed", 0.2f);
	}

	private void RestoreDelayed(){
		PixelDodgeManager.Instance.HideSettings ();
	}
}
