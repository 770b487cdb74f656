/*
 * Chooses and shows up to three stacked banner tracks: a top track (continue, earn coins, rate
 * us), a middle track (free gift, gift countdown, mission) and a bottom track (win a prize,
 * upgrade store, Facebook leaderboard). ShowBanners clears the three CurrentTrack fields and hides
 * every banner. It then rolls random numbers against save data, ad availability and other
 * singletons to pick each track, and finally shifts the panel up so empty top or middle slots
 * leave no gap. The button handlers share one ButtonLock that blocks repeat taps, and each runs
 * its action after a short Invoke delay. While enabled it listens for VideoAdCompleted, so a
 * finished earn-coins video sets EarnCoinsUsed and triggers the video gift.
 */
using UnityEngine;
using UnityEngine.UI;


public class BannerSystem : MonoBehaviour
{
	/// <summary>
	/// Value recorded for each track in CurrentTrack1..3; NONE means the track shows nothing.
	/// FREE_GIFT is recorded both for the collectable gift and for the countdown to the next one.
	/// </summary>
	public enum TRACK_TYPE
	{
		NONE,
		CONTINUE,
		EARN_COINS,
		RATEUS,
		FREE_GIFT,
		MISSION,
		WIN_A_PRIZE,
		FACEBOOK,
		UPGRADE
	}


	/// <summary>
	/// Panel y used when the top track is empty but the middle one is not; 236 is used when both
	/// are empty, and 0 when the top track is shown.
	/// </summary>
	private const float MovePositionY = 118.0f;

	public static BannerSystem Instance;
	public bool giftQuestAwarded = false;
	/// <summary>
	/// Once true, ShowBanners no longer offers the earn-coins banner; ResetBanners leaves it
	/// unchanged.
	/// </summary>
	public bool EarnCoinsUsed = false;
	public GameObject BannerTopRateUs;
	public GameObject BannerTopEarnCoins;
	public Text EarnCoinsText;
	public GameObject EarnCoinsButton;
	public GameObject BannerTopContinue;
	public GameObject BannerMiddleGift;
	public GameObject BannerMiddleGiftTime;
	public Text GiftTimeText;
	public GameObject BannerMiddleMission;
	public Text MissionText;
	public GameObject MissionButtonEnabled;
	public GameObject MissionButtonDisabled;
	public GameObject MissionCrossLine;
	public GameObject BannerBottomWinAPrice;
	public Text WinAPrizeText;
    public GameObject BannerBottomUpgrade;

	public FacebookBannerTrack BannerBottomFacebook;

	/// <summary>
	/// Top, middle and bottom choices, in that order; OnEnable and the positioning step at the end
	/// of ShowBanners read them.
	/// </summary>
	public TRACK_TYPE CurrentTrack1 = TRACK_TYPE.NONE;
	public TRACK_TYPE CurrentTrack2 = TRACK_TYPE.NONE;
	public TRACK_TYPE CurrentTrack3 = TRACK_TYPE.NONE;

	/// <summary>
	/// Shared by ShowVideoEarnCoins and GoToStore, so a tap on either blocks both until
	/// RemoveButtonLock runs.
	/// </summary>
	private bool ButtonLock;

	/// <summary>
	/// Ads may have become unavailable since the banners were chosen, so a top banner that needs a
	/// video is hidden on re-enable and the panel moves up as ShowBanners does for an empty top track.
	/// </summary>
	void OnEnable()
	{
		EventManager.StartListening("VideoAdCompleted", HandleVideoAdCompleted);
		if((CurrentTrack1 == TRACK_TYPE.CONTINUE) || (CurrentTrack1 == TRACK_TYPE.EARN_COINS))
		{
			if(AdsController.Instance.AdsAvailable == false)
			{
				HideTrack1();
				CurrentTrack1 = TRACK_TYPE.NONE;
				transform.position = new Vector3(0f, (CurrentTrack2 == TRACK_TYPE.NONE) ? 236f : MovePositionY, 0f);
			}
		}
	}

	void OnDisable()
	{
		EventManager.StopListening("VideoAdCompleted", HandleVideoAdCompleted);
	}

	void Awake()
	{
		// The first instance to wake becomes Instance; later ones do not replace it.
		if(Instance == null)
		{
			Instance = this;
		}
	}

	void HandleVideoAdCompleted(GameEventArg evt)
	{
		PDVideoAdEvent videoEvt = evt as PDVideoAdEvent;
		// Only a successful video whose eventCall equals the EARN_COINS enum name counts.
		if((videoEvt.eventCall == AdsController.REWARDED_VIDEO_IDS.EARN_COINS.ToString()) && (videoEvt.success == true))
		{
			EarnCoinsUsed = true;
			PixelDodgeManager.Instance.ShowVideoGift();
        }
	}

	void RemoveButtonLock()
	{
		ButtonLock = false;
	}

	public void ShowVideoEarnCoins()
	{
		if(ButtonLock == false)
		{
			ButtonLock = true;
			// Invoke calls methods by name string, so renaming RemoveButtonLock or
			// ShowVideoEarnCoinsDelayed stops these calls without a compile error. The ad request
			// waits BUTTON_TOGGLE_ANIM_TIME after the click sound.
			Invoke("RemoveButtonLock", PixelDodgeManager.BUTTON_LOCK_TIME);

			SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.2f);
			Invoke("ShowVideoEarnCoinsDelayed", PixelDodgeManager.BUTTON_TOGGLE_ANIM_TIME);
		}
	}

	public void ShowVideoEarnCoinsDelayed()
	{
		AdsController.Instance.ShowRewardedVideo(AdsController.REWARDED_VIDEO_IDS.EARN_COINS);
	}

	public void HideTrack1()
	{
		BannerTopContinue.SetActive(false);
		BannerTopEarnCoins.SetActive(false);
		BannerTopRateUs.SetActive(false);
	}

	public void ShowTrackRateUs()
	{
		BannerTopRateUs.SetActive(true);
	}

	public void ShowTrackContinue()
	{
	// The banner shows, and the presentation counter is incremented and saved, only while a
	// continue is still possible.
	if(EndlessDodge.Instance.canContinue == true)
	{
		EventTracker.ContinuesPresented++;
		EventTracker.Save();
		BannerTopContinue.SetActive(true);
	}
	}

	public void ShowTrackEarnCoins()
	{
		EarnCoinsButton.SetActive(true);
		EarnCoinsText.text = MyboxLocaleController.Instance.Translate("earn coins");
		// Moves the label to world x -119 and widens it to 990, keeping its y, z and height;
		// TextFieldSettings.MaxWidth gets the same 990.
		EarnCoinsText.rectTransform.position = new Vector3(-119f, EarnCoinsText.rectTransform.position.y,
		                                                   EarnCoinsText.rectTransform.position.z);
		EarnCoinsText.rectTransform.sizeDelta = new Vector2(990f, EarnCoinsText.rectTransform.rect.height);
		EarnCoinsText.transform.GetComponent<TextFieldSettings>().MaxWidth = 990f;
		BannerTopEarnCoins.SetActive(true);
	}

	public void ShowTrackUpgradeStore()
	{
		// The Facebook track's TrackAnimator background is reset to position zero and height 200,
		// undoing the 300-high logged-in layout that FacebookBannerTrack may have set.
		BannerBottomFacebook.transform.position = Vector3.zero;
		
		RectTransform bg = BannerBottomFacebook.transform.GetComponent<TrackAnimator>().background.GetComponent<RectTransform>();
		bg.sizeDelta = new Vector2(1500f, 200f);
		
		BannerBottomUpgrade.SetActive(true);
	}
	
	public void HideTrack2()
	{
		BannerMiddleMission.SetActive(false);
		BannerMiddleGift.SetActive(false);
		BannerMiddleGiftTime.SetActive(false);
	}

	public void ShowTrackFreeGifts()
	{
		BannerMiddleGift.SetActive(true);
	}

	public void ShowTrackFreeGiftRemaining()
	{
		// Remaining = next-gift interval in minutes minus time since the last gift. Example:
		// interval 180 with 100 minutes elapsed gives "1h 20m"; 45 minutes left gives "45 min".
		// Only the Hours and Minutes components are read, so whole days are not shown.
		System.TimeSpan realTimeSpan = System.TimeSpan.FromMinutes((PixelDodgeManager.Instance.GetNextGiftTime())) - (
			UnbiasedTime.Instance.Now() - PDSaveManager.dateLastFreeGift);
		int hours = Mathf.Abs(realTimeSpan.Hours);
		int minutes = Mathf.Abs(realTimeSpan.Minutes);
		string finalString = hours + "h " + minutes + "m";
		if(hours == 0)
		{
			finalString = minutes + " min";
		}

		GiftTimeText.text = MyboxLocaleController.Instance.Translate("free gift in") + " " + finalString;
		// AdjustText runs after the text is set, so it works on the final string.
		GiftTimeText.transform.GetComponent<TextFieldSettings>().AdjustText();
		BannerMiddleGiftTime.SetActive(true);
	}

	public void HideTrack3()
	{
		BannerBottomWinAPrice.SetActive(false);
		BannerBottomFacebook.gameObject.SetActive(false);
		BannerBottomUpgrade.SetActive(false);
	}
	
	public void ShowTrackWinAPrize()
	{
		// Resets the shared Facebook track layout, as ShowTrackUpgradeStore does, before showing
		// this banner.
		BannerBottomFacebook.transform.position = Vector3.zero;
		
		RectTransform bg = BannerBottomFacebook.transform.GetComponent<TrackAnimator>().background.GetComponent<RectTransform>();
		bg.sizeDelta = new Vector2(1500f, 200f);
		
		BannerBottomWinAPrice.SetActive(true);
		WinAPrizeText.text = MyboxLocaleController.Instance.Translate("win a prize");
		WinAPrizeText.gameObject.SetActive(true);
	}

	public void ShowBanners()
	{
		// Every choice starts as NONE and every banner is hidden, so any track not picked below
		// stays empty.
		CurrentTrack1 = TRACK_TYPE.NONE;
		CurrentTrack2 = TRACK_TYPE.NONE;
		CurrentTrack3 = TRACK_TYPE.NONE;

		HideBanners();

		// Range(0, 100) returns 0–99, so 80 of the 100 values allow the top track.
		bool isTrack1Allowed = Random.Range(0, 100) >= 20; //80% allowed

		// While no gifts have been awarded, the top track stays empty regardless of the roll.
		if(PDSaveManager.giftsAwarded == 0) //tutorial round
		{
			isTrack1Allowed = false;
		}

		if(isTrack1Allowed == true)
		{
			//top bars
			float continueSec = PixelDodgeManager.Instance.MapController.GetTopTime(MapController.MAP_NAME.UNDEFINED) * 0.7f;
			if((EndlessDodge.Instance.timer >= continueSec) && (AdsController.Instance.AdsAvailable == true) && (EndlessDodge.Instance.canContinue == true))
			{
				CurrentTrack1 = TRACK_TYPE.CONTINUE;
				ShowTrackContinue();
			}
			else if(AdsController.Instance.AdsAvailable == true)
			{
				// With ads available and a continue allowed, the odds are 50% continue, 12.5%
				// rate-us branch and 37.5% earn coins. With no continue allowed, the first roll is
				// ignored and the odds are 25% rate-us branch and 75% earn coins. The rate-us
				// branch gives rate us when map 3 is unlocked and the game is not yet rated,
				// otherwise earn coins. Earn coins is never offered once used.
				int trackSelector = Random.Range(0, 100);
				if((trackSelector < 50) && (EndlessDodge.Instance.canContinue == true))
				{
					ShowTrackContinue();
					CurrentTrack1 = TRACK_TYPE.CONTINUE;
				}
				else if(Random.Range(0, 100) < 25)
				{
					if((PDSaveManager.isMap3Locked == false) && (PDSaveManager.isRated == false))
					{
						ShowTrackRateUs();
						CurrentTrack1 = TRACK_TYPE.RATEUS;
					}
					else if(EarnCoinsUsed == false)
					{
						ShowTrackEarnCoins();
						CurrentTrack1 = TRACK_TYPE.EARN_COINS;
					}
				}
				else if(EarnCoinsUsed == false)
				{
					ShowTrackEarnCoins();
					CurrentTrack1 = TRACK_TYPE.EARN_COINS;
				}
			}
			else if((PDSaveManager.isMap3Locked == false) && (PDSaveManager.isRated == false))	//ratte us
			{
				ShowTrackRateUs();
				CurrentTrack1 = TRACK_TYPE.RATEUS;
			}
		}

		bool isTrack2Allowed = Random.Range(0, 100) >= 20;
		int trackSelector2 = Random.Range(0, 100);
		// A gift ready to collect, or no gifts awarded yet, always fills the middle track and
		// skips the 80% roll.
		bool isGiftAvailable = PixelDodgeManager.Instance.isGiftAvailable() || (PDSaveManager.giftsAwarded == 0);
		if(isGiftAvailable == true)
		{
			ShowTrackFreeGifts();
			CurrentTrack2 = TRACK_TYPE.FREE_GIFT;
		}
		else if(isTrack2Allowed == true)
		{
			// 70% of rolls show a mission when one is available; the rest, and the fallback, show
			// the countdown to the next gift.
			if(trackSelector2 < 70)
			{
				if(MissionManager.Instance.IsMissionAvailableToShow())
				{
					ShowMissionTrack();
					CurrentTrack2 = TRACK_TYPE.MISSION;
				}
				else
				{
					ShowTrackFreeGiftRemaining();
					CurrentTrack2 = TRACK_TYPE.FREE_GIFT;
				}
			}
			else
			{
				ShowTrackFreeGiftRemaining();
				CurrentTrack2 = TRACK_TYPE.FREE_GIFT;
			}
		}

		// While win a prize has never been used and the player can afford it, it takes the bottom
		// track with no roll.
		if((PDSaveManager.winAPrizeTimesUsedTotal == 0) && (PDSaveManager.Coins >= PixelDodgeManager.Instance.CostWinAPrize))
		{
			ShowTrackWinAPrize();
			CurrentTrack3 = TRACK_TYPE.WIN_A_PRIZE;
		}
		// bottom bars
		else {
			bool isBannerBottomAllowed = Random.Range(0, 100) >= 20;
		if(isBannerBottomAllowed == true)
		{
				// With coins for a prize and a purchasable powerup: 0–50 (51%) gives upgrade;
				// 51–80 (30%) gives win a prize unless all characters are owned; 81–99 (19%) gives
				// Facebook if initialized. A failed condition leaves the track empty rather than
				// rolling again.
				if(PDSaveManager.Coins >= PixelDodgeManager.Instance.CostWinAPrize && PowerupsController.Instance.CanPurchaseAnyPowerupForCurrentCharacter()) {
					
					int trackSelector3 = Random.Range(0, 100);
					if(trackSelector3 <= 50) {
						CurrentTrack3 = TRACK_TYPE.UPGRADE;
						ShowTrackUpgradeStore();
					}else if(trackSelector3 <= 80) {
						if(CharacterControl.Instance.HasAllCharacters() == false) {
							ShowTrackWinAPrize();
							CurrentTrack3 = TRACK_TYPE.WIN_A_PRIZE;
						}
					}else {
						if(BannerBottomFacebook.CanShow() == true) {
				            ShowTrackFacebook();
				            CurrentTrack3 = TRACK_TYPE.FACEBOOK;
						}
					}

				}else if(PDSaveManager.Coins >= PixelDodgeManager.Instance.CostWinAPrize) {

                    // Coins only: 0–50 gives win a prize unless all characters are owned; 51–99
                    // gives Facebook if initialized.
                    int trackSelector3 = Random.Range(0, 100);
					if(trackSelector3 <= 50) {
						if(CharacterControl.Instance.HasAllCharacters() == false) {
	                        ShowTrackWinAPrize();
	                        CurrentTrack3 = TRACK_TYPE.WIN_A_PRIZE;
	                    }
					}else {                    
				        if(BannerBottomFacebook.CanShow() == true) {
				            ShowTrackFacebook();
				            CurrentTrack3 = TRACK_TYPE.FACEBOOK;
				        }
					}

				}else if(PowerupsController.Instance.CanPurchaseAnyPowerupForCurrentCharacter()) {

                    // A powerup purchase only: 0–80 (81%) gives upgrade, otherwise Facebook if
                    // initialized.
                    int trackSelector3 = Random.Range(0, 100);
					if(trackSelector3 <= 80) {
						CurrentTrack3 =  TRACK_TYPE.UPGRADE;
                        ShowTrackUpgradeStore();
					}else {                    
				        if(BannerBottomFacebook.CanShow() == true) {
				            ShowTrackFacebook();
				            CurrentTrack3 = TRACK_TYPE.FACEBOOK;
				        }
					}
						

				}else {
                    // Neither coins nor powerups: Facebook only when initialized, else the bottom
                    // track stays empty.
                    if(BannerBottomFacebook.CanShow() == true) {
                        ShowTrackFacebook();
                        CurrentTrack3 = TRACK_TYPE.FACEBOOK;
                    }
				}

			}
		}
		

		// The panel rises one slot (y 118) for an empty top track and two (y 236) when top and
		// middle are both empty; the bottom track never affects the position.
		if((CurrentTrack1 == TRACK_TYPE.NONE) && (CurrentTrack2 == TRACK_TYPE.NONE))
		{
			transform.position = new Vector3(0f, 236f, 0f);
		}
		else if(CurrentTrack1 == TRACK_TYPE.NONE)
		{
			transform.position = new Vector3(0f, MovePositionY, 0f);
		}
		else
		{
			transform.position = Vector3.zero;
		}
	}

	void ShowTrackFacebook()
	{
		BannerBottomFacebook.gameObject.SetActive(true);
	}

	#region handlers

	/// <summary>
	/// After a gift is collected, the middle track switches to the countdown to the next one.
	/// </summary>
	public void HandleGiftReceived()
	{
		HideTrack2();

		ShowTrackFreeGiftRemaining();
		CurrentTrack2 = TRACK_TYPE.FREE_GIFT;
	}

	/// <summary>
	/// Re-evaluates the middle track: a mission if one can still be shown, otherwise the gift
	/// countdown.
	/// </summary>
	public void HandleMissionReceived()
	{
		HideTrack2();

		if(MissionManager.Instance.IsMissionAvailableToShow())
		{
			ShowMissionTrack();
			CurrentTrack2 = TRACK_TYPE.MISSION;
		}
		else
		{
			ShowTrackFreeGiftRemaining();
			CurrentTrack2 = TRACK_TYPE.FREE_GIFT;
		}
	}

	#endregion

	public void ShowMissionTrack()
	{
		// A won mission waiting to be collected shows its status with the enabled button and the
		// cross line; otherwise the current mission shows with the disabled button.
		if(MissionManager.Instance.IsMissionToCollect())
		{
			MissionText.text = MissionManager.Instance.WonMission.GetStatusText();
			MissionText.GetComponent<TextFieldSettings>().AdjustText();
			MissionButtonEnabled.SetActive(true);
			MissionButtonDisabled.SetActive(false);
			MissionCrossLine.SetActive(true);
		}
		else
		{
			MissionText.text = MissionManager.Instance.CurrentMission.GetStatusText();
			MissionText.GetComponent<TextFieldSettings>().AdjustText();
			MissionButtonEnabled.SetActive(false);
			MissionCrossLine.SetActive(false);
			MissionButtonDisabled.SetActive(true);
		}
		BannerMiddleMission.SetActive(true);
	}

	public void HideBanners()
	{
		HideTrack1();
		HideTrack2();
		HideTrack3();
	}

	public void ResetBanners()
	{
		// Only giftQuestAwarded is cleared; track choices and EarnCoinsUsed are kept.
		giftQuestAwarded = false;
	}

	public void GoToStore()
	{
		// Uses the same shared lock and the same two delays as ShowVideoEarnCoins.
		if(ButtonLock == false)
		{
			ButtonLock = true;
			Invoke("RemoveButtonLock", PixelDodgeManager.BUTTON_LOCK_TIME);
			SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.2f);
			Invoke("GoToStoreDelayed", PixelDodgeManager.BUTTON_TOGGLE_ANIM_TIME);
		}
	}

	public void GoToStoreDelayed()
	{
		// The store flag is set first, so it is already in place when the restart runs.
		CoreServices.Instance.OpenStoreOnStartMainMenu = true;
		EndlessDodge.Instance.RestartGame();
	}
}
