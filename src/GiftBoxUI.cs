/*
 * Runs the gift box popup, which awards a coin prize when the box is opened and can double that
 * prize after a rewarded video. OpenBox credits and saves the coins straight away, then reveals
 * the prize and buttons a moment later. Falling GiftCoinPrize objects call back into
 * AccountPrizeCoin, which counts the pocket label up to the new total. OnEnable resets the panel
 * each time it is shown, and the video event subscriptions live only while it is enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TapjoyUnity;

public class GiftBoxUI : MonoBehaviour {
	/// <summary>
	/// Set on the first open so repeated taps cannot award twice; cleared again in OnEnable.
	/// </summary>
	public bool WasOpened;

	public GameObject openGiftButton;
	public GameObject doubleGiftButton;
	public Transform ContinueButton;

	public Text coinsText;
	/// <summary>
	/// Base award of this gift; after a doubling video it holds twice that for the label.
	/// </summary>
	public int randomCoins;

	public GIFT_TYPE Source;

	public Text TextCoinsPocket;
	public Animator GiftBoxAnim;

	public Transform PrizeBg;
	public Transform CoinsPrize;
	public GiftCoinPrize[] PrizeCoins;
	public int PrizeCoinsAccounted;
	public Transform PrizeCoinsContainer;

	#region Unity Functions
	void Update () {
	}
	#endregion

	/// <summary>
	/// WasOpened is set before the delayed Invoke, so taps made while the click animation plays are
	/// ignored.
	/// </summary>
	public void OpenBox(bool delayed = false) {

		if (!WasOpened) {

			WasOpened = true;

			if (delayed) {
				SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, 0.5f);
				Invoke ("OpenBoxDelayed", PixelDodgeManager.BUTTON_TOGGLE_ANIM_TIME);
			} else {
				OpenBoxDelayed ();
			}
				
		}
	}

	/// <summary>
	/// Coins are credited and saved here, before the reveal that AfterGiftExploded shows 0.1 s
	/// later.
	/// </summary>
	private void OpenBoxDelayed() {
		GiftBoxAnim.SetTrigger ("open");
		Invoke ("AfterGiftExploded", 0.1f);

		foreach (GiftCoinPrize c in PrizeCoins) {
			c.Reset ();
		}
		PrizeCoinsContainer.gameObject.SetActive (true);

        // Integer Random.Range excludes its max, so the roll is 40 to 99. The count of free gifts
        // then picks the amount: 0 keeps a roll, 1 gives 40, 2 gives 100, and 3 or more keep the
        // roll from the previous line.
        randomCoins = UnityEngine.Random.Range (40, 100);

        if (PDSaveManager.giftsAwarded == 0)
        {
            randomCoins = UnityEngine.Random.Range(40, 100);
        } else if (PDSaveManager.giftsAwarded == 1) {
            randomCoins = 40;
        } else if (PDSaveManager.giftsAwarded == 2) {
            randomCoins = 100;
        }

        coinsText.text = randomCoins.ToString () + " " + MyboxLocaleController.Instance.Translate ("coins") + "!";
		CoinsPrize.gameObject.SetActive (true);

        // The pocket label still shows the old total here, so AccountPrizeCoin can count up from
        // it.
        PDSaveManager.Coins += randomCoins;
        PDSaveManager.prizedCoinsTotal += randomCoins;

		EventManager.TriggerEvent ("PDCoinReceived", new PDGameCoinEvent (){
			amount = randomCoins,
			source = "GIFT"
		});

		// Only free gifts bump giftsAwarded and restart the next-gift timer; mission and video
		// gifts do their own bookkeeping.
		if (Source == GIFT_TYPE.FREE) {
			PDSaveManager.giftsAwarded += 1;

			PDSaveManager.dateLastFreeGift = UnbiasedTime.Instance.Now ();
			PixelDodgeManager.Instance.NotifyNextGift (PixelDodgeManager.Instance.GetNextGiftTime ());

			BannerSystem.Instance.HandleGiftReceived ();

		} else if (Source == GIFT_TYPE.MISSION) {
			MissionManager.Instance.CollectMission ();
			BannerSystem.Instance.HandleMissionReceived ();

		} else if (Source == GIFT_TYPE.VIDEO) {
			BannerSystem.Instance.HideTrack1 ();
		}

		PDSaveManager.SaveData();

        if (BannerSystem.Instance.CurrentTrack3 == BannerSystem.TRACK_TYPE.WIN_A_PRIZE)
        {
            BannerSystem.Instance.ShowTrackWinAPrize();
        }

        SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_gift_reward, 1f);

        Tapjoy.TrackEvent ("prize", "coins prize", Source.ToString () , null, "coins prized", randomCoins, "total coins prized", PDSaveManager.prizedCoinsTotal, null, 0);
    }
    /// <summary>
    /// The double button appears only if an ad is ready now; VideoLoadedHandler can show it later.
    /// </summary>
    private void AfterGiftExploded(){
        if (AdsController.Instance.AdsAvailable) {
            doubleGiftButton.SetActive (true);
		}
		PrizeBg.gameObject.SetActive (true);
		ContinueButton.gameObject.SetActive (true);
		openGiftButton.SetActive (false);

		Invoke ("EndCoinsShow",4f);
	}
	private void EndCoinsShow(){
		PrizeCoinsContainer.gameObject.SetActive (false);
	}



	public void DuplicateGift(){
		SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, 0.5f);
		Invoke ("DuplicateGiftDelayed", PixelDodgeManager.BUTTON_TOGGLE_ANIM_TIME);
	}

	public void Exit() {
		SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, 0.5f);
		Invoke ("ExitDelayed", PixelDodgeManager.BUTTON_TOGGLE_ANIM_TIME);
	}
	private void ExitDelayed(){
		PixelDodgeManager.Instance.HideFreeGift ();
	}

	public void DuplicateGiftDelayed() {
		AdsController.Instance.ShowRewardedVideo (AdsController.REWARDED_VIDEO_IDS.DUPLICATE_EARN_COINS);
	}

	/// <summary>
	/// The base amount is credited a second time. For example, a base of 60 adds another 60 and the
	/// label shows 120, while Tapjoy reports 60.
	/// </summary>
	private void DuplicateGiftCompleted(){

			Debug.Log ("GIFT UI DUPLIACATE COMPLETE");
			doubleGiftButton.SetActive (false);
			// A gift doubles once: later videos no longer bring the button back until OnEnable.
			EventManager.StopListening ("VideoLoaded", VideoLoadedHandler);

			PDSaveManager.Coins += randomCoins;
			PDSaveManager.prizedCoinsTotal += randomCoins;

			EventManager.TriggerEvent ("PDCoinReceived", new PDGameCoinEvent (){
				amount = randomCoins,
				source = "GIFT"
			});

			PDSaveManager.SaveData ();

			// Deactivating, resetting and reactivating replays the coin drop, so the pocket label
			// counts up to the new total.
			PrizeCoinsContainer.gameObject.SetActive (false);
			PrizeCoinsAccounted = 0;
			foreach (GiftCoinPrize c in PrizeCoins) {
				c.Reset ();
			}
			PrizeCoinsContainer.gameObject.SetActive (true);

			int oldRC = randomCoins;

			randomCoins = randomCoins*2;
			coinsText.text = randomCoins.ToString () + " " + MyboxLocaleController.Instance.Translate ("coins") + "!";

        if (BannerSystem.Instance.CurrentTrack3 == BannerSystem.TRACK_TYPE.WIN_A_PRIZE)
        {
            BannerSystem.Instance.ShowTrackWinAPrize();
        }

        SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_gift_reward, 1f);

			Tapjoy.TrackEvent ("prize", "coins prize", Source.ToString () + " x2 VIDEO" , null, "coins prized", oldRC, "total coins prized", PDSaveManager.prizedCoinsTotal, null, 0);
	}

	/// <summary>
	/// Handles ad-completion events and acts only on a successful duplicate-coins video.
	/// </summary>
	public void DuplicateVideoHandler(GameEventArg evt){
		PDVideoAdEvent e = evt as PDVideoAdEvent;

		if (e.eventCall == AdsController.REWARDED_VIDEO_IDS.DUPLICATE_EARN_COINS.ToString () && e.success) {
			DuplicateGiftCompleted ();
		}
	}


	/// <summary>
	/// Puts the panel back to its closed state each time it is shown, with the pocket label at the
	/// current coins as the count-up baseline.
	/// </summary>
	void OnEnable(){
		EventManager.StartListening ("VideoAdCompleted", DuplicateVideoHandler);
		EventManager.StartListening ("VideoLoaded", VideoLoadedHandler);

		TextCoinsPocket.text = PDSaveManager.Coins.ToString ();
		
		ContinueButton.gameObject.SetActive (false);
		openGiftButton.SetActive(true);
		doubleGiftButton.SetActive (false);
		CoinsPrize.gameObject.SetActive (false);
		PrizeBg.gameObject.SetActive (false);

		GiftBoxAnim.SetTrigger ("default");

		WasOpened = false;

		PrizeCoinsContainer.gameObject.SetActive (false);
		PrizeCoinsAccounted = 0;

		Debug.Log ("GIFT UI ENABLE");
	}
	void OnDisable(){
		Debug.Log ("GIFT UI DISABLE");
		EventManager.StopListening ("VideoAdCompleted", DuplicateVideoHandler);
		EventManager.StopListening ("VideoLoaded", VideoLoadedHandler);
	}

	/// <summary>
	/// An active Continue button means the box was already opened.
	/// </summary>
	public void VideoLoadedHandler(GameEventArg evt){
		if (ContinueButton.gameObject.activeSelf && AdsController.Instance.AdsAvailable) {
			doubleGiftButton.SetActive (true);
		}
	}



	/// <summary>
	/// Each coin that lands moves the label by an equal share of the remaining gap, and the last
	/// coin sets the exact total. For example, with 5 coins going from 100 to 150, the first coin
	/// adds (150-100)/5 = 10 to reach 110, and the next adds 40/4 = 10.
	/// </summary>
	public void AccountPrizeCoin(){
		SoundController.Instance.PlayEffect (SoundController.Instance.snd_coin, 1);

		int totalCoins = PDSaveManager.Coins;
		PrizeCoinsAccounted += 1;
		if (PrizeCoinsAccounted == PrizeCoins.Length) {
			TextCoinsPocket.text = totalCoins.ToString ();
		} else {
			int partialCoins = Mathf.FloorToInt ((totalCoins - int.Parse (TextCoinsPocket.text)) / (PrizeCoins.Length - PrizeCoinsAccounted + 1));
			TextCoinsPocket.text = (int.Parse (TextCoinsPocket.text) + partialCoins).ToString ();
		}
	}


	public enum GIFT_TYPE{
		FREE = 0,
		MISSION = 1,
		VIDEO = 2
	}
}
