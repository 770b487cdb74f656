/*
 * Coordinates the game scene's menus and screens. On Awake it registers a static instance, spawns
 * the CoreServices prefab when none exists, wipes PlayerPrefs if the stored data version is older,
 * then loads save data and sets the prize cost. Most public Show methods share one pattern: the
 * ButtonLock flag blocks repeat taps for BUTTON_LOCK_TIME, a click sound plays, and the panel swap
 * runs through Invoke after BUTTON_TOGGLE_ANIM_TIME, toggling UI panels, the map platform and the
 * character. It also decides free-gift timing from PDSaveManager's gift count and last gift time,
 * and forwards leaderboard, achievement, rating and notification requests to other singletons.
 */
using UnityEngine;
using UnityEngine.UI;


public class PixelDodgeManager : MonoBehaviour 
{	
	/// <summary>
	/// Delay in seconds between a button's click sound and its delayed screen change, also passed
	/// as the second argument of PlayEffect.
	/// </summary>
	public const float BUTTON_TOGGLE_ANIM_TIME = 0.2f;
	/// <summary>
	/// Kept longer than the 0.2 s toggle delay, so the lock is still held when the delayed action
	/// runs and a second tap cannot queue another one.
	/// </summary>
	public const float BUTTON_LOCK_TIME = 0.3f;

	public const string TENJIN_API_KEY = "YOUR_TENJIN_API_KEY";

	public GameObject PrefabCoreServices;
	public PDGameState gameState;
	public PixelDodgeUI gameUI;
	public Transform GameOverUI;
	public Transform InGameUI;
	public int CostWinAPrize =100;
	public EndlessDodge game_logic;
	/// <summary>
	/// Set by the first Awake only; later instances leave it pointing at the first one.
	/// </summary>
	public static PixelDodgeManager Instance;
	
	public StoreUINew StoreUI;
	public MainMenuUI MenuUI;
	public WinAPrizeUI UIWinAPrize;
	public Transform SettingsUI;

	public GiftBoxUI UIGiftBox;
	
	public MapController MapController;

	public MessageUI MessageControl;

	public StorePurchaseCoinsUI PurchaseCoinsUI;
	/// <summary>
	/// One flag is shared by every locked Show method, so a tap on any of those buttons blocks all
	/// of them for BUTTON_LOCK_TIME.
	/// </summary>
	public bool ButtonLock = false;

	public GameObject settingsTest;
	public GameObject settingsNormal;


	void Awake() 
	{
		if (Instance == null) Instance = this;


		//Create prefab if it doesn't exist
		if(CoreServices.Instance == null)
		{
			Debug.Log("CORE SERVICES CREATE");
			Instantiate(PrefabCoreServices, Vector3.zero, Quaternion.identity);
		}

        //Data version to delete player data in case of major updates involving badges and achievements that will 
        //conflict with currently obtained ones.
        int dataVersion = 47;
        // The wipe runs only when the key exists and holds a smaller number, for example a stored
        // 46 against 47. A first run with no key skips this block, and the block does not write
        // the key in that case.
        if (PlayerPrefs.HasKey("dataVersion") && PlayerPrefs.GetInt("dataVersion") < dataVersion)
        {
            Debug.Log("RESET CONFIGURATION");
            // DeleteAll also removes dataVersion itself, so the current version is written back
            // and saved straight after.
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("dataVersion", dataVersion);
            PlayerPrefs.Save();

        }

        // Save data must load before UpdateWinAPrizeCosts, which reads winAPrizeTimesUsedTotal.
        PDSaveManager.LoadData();
		EventTracker.Load();
		UpdateWinAPrizeCosts();
	}

	public void UpdateWinAPrizeCosts()
	{
		// Cost grows with use and then caps: 0 uses gives 100, 1 gives 200, and 2 or more gives
		// 300.
		CostWinAPrize = PDSaveManager.winAPrizeTimesUsedTotal >= 2 ? 300 : (PDSaveManager.winAPrizeTimesUsedTotal+1) *100;
	}

	/// <summary>
	/// Only InGame and Store keep the game logic object active; every other state disables it. The
	/// event fires after that switch, so listeners already see the object in its new state.
	/// </summary>
	void ChangeGameState(PDGameState state)
	{
		gameState = state;

		switch (gameState)
		{

			case PDGameState.InGame:
				game_logic.gameObject.SetActive(true);
				break;

			case PDGameState.Store:
				game_logic.gameObject.SetActive(true);
				break;

			default:	
				game_logic.gameObject.SetActive(false);
				break;

		}

		EventManager.TriggerEvent("PDUIChangeState", new PDGameStateChangedEvent() { state = state});
	}

	public void ShowPurchaseCoinsUI()
	{
		PurchaseCoinsUI.Show();
	}

	public void ShowLeaderboard()
	{
		if (ButtonLock == false)
		{
			ButtonLock = true;
			// Invoke looks methods up by string, so renaming RemoveButtonLock or any Delayed
			// method without updating these strings silently stops the call.
			Invoke("RemoveButtonLock", BUTTON_LOCK_TIME);

			SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, BUTTON_TOGGLE_ANIM_TIME);
			Invoke("ShowLeaderboardDelayed",BUTTON_TOGGLE_ANIM_TIME);			
		}
	}

	void RemoveButtonLock()
	{
		ButtonLock = false;
	}

	void ShowLeaderboardDelayed()
	{
		PlayServices.Instance.ShowLeaderboard();
	}

	public void ShowAchievements()
	{
		if (ButtonLock == false)
		{
			ButtonLock = true;
			Invoke("RemoveButtonLock", BUTTON_LOCK_TIME);
			
			SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, BUTTON_TOGGLE_ANIM_TIME);
			Invoke("ShowAchievementsDelayed",BUTTON_TOGGLE_ANIM_TIME);
		}
	}

	public void ShowAchievementsDelayed()
	{
		PlayServices.Instance.ShowAchievements();
	}

	public void ShowStore()
	{
		if (ButtonLock == false)
		{
            ButtonLock = true;
            Invoke("RemoveButtonLock", BUTTON_LOCK_TIME);

            SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, BUTTON_TOGGLE_ANIM_TIME);
            Invoke("ShowStoreDelayed", BUTTON_TOGGLE_ANIM_TIME);
        }
		
	}
	public void ShowStoreDelayed()
	{
		// Hides the platform and main menu before enabling the store, so only the store is
		// visible.
		MapController.HidePlatform();
		MenuUI.gameObject.SetActive(false);
		StoreUI.gameObject.SetActive(true);
	}
	public void HideStore(CharacterControl.CHARACTERS characterLoadedType)
	{
		StoreUI.gameObject.SetActive(false);
		MapController.ShowPlatform();
		// Spawns a character of the passed-in type at the origin, then brings the menu back.
		CharacterControl.Instance.InstanciateCharacterPrefab(characterLoadedType, Vector3.zero);
		MenuUI.gameObject.SetActive(true);
	}

	
	public void ShowWinPrize()
	{
		if (ButtonLock == false)
		{
            ButtonLock = true;
			Invoke("RemoveButtonLock", BUTTON_LOCK_TIME);
			
			SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, BUTTON_TOGGLE_ANIM_TIME);
			Invoke("ShowWinPrizeDelayed",BUTTON_TOGGLE_ANIM_TIME);
		}			


	}

	void ShowWinPrizeDelayed()
	{
		// Turns the bottom banner off along with the game-over and in-game panels while the prize
		// screen is open.
		BannerSystem.Instance.BannerBottomWinAPrice.SetActive(false);
		UIWinAPrize.gameObject.SetActive(true);
		MapController.HidePlatform();
		CharacterControl.Instance.HideCharacter();
		GameOverUI.gameObject.SetActive(false);
		InGameUI.gameObject.SetActive(false);

	}

	/// <summary>
	/// Re-enables the platform and both game panels. It does not re-show the character or the
	/// bottom banner that ShowWinPrizeDelayed hid.
	/// </summary>
	public void HideWinPrize()
	{
		gameUI.RefreshCoins();
		UIWinAPrize.BgPrize.gameObject.SetActive(false);
		UIWinAPrize.PrizedAvatarContainer.gameObject.SetActive(false);
		UIWinAPrize.gameObject.SetActive(false);
		MapController.ShowPlatform();
		GameOverUI.gameObject.SetActive(true);
		InGameUI.gameObject.SetActive(true);
	}
	
	public void ShowFreeGift()
	{
		if (ButtonLock == false)
		{
			ButtonLock = true;
			Invoke("RemoveButtonLock", BUTTON_LOCK_TIME);
			
			SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, BUTTON_TOGGLE_ANIM_TIME);
			// Source is set at tap time, before the delayed open, so the gift box already has its
			// type when it becomes active.
			UIGiftBox.Source = GiftBoxUI.GIFT_TYPE.FREE;
			Invoke("OpenGiftUIDelayed",BUTTON_TOGGLE_ANIM_TIME);
		}			
		
	}
	
	void OpenGiftUIDelayed()
	{
		UIGiftBox.gameObject.SetActive(true);
		MapController.HidePlatform();
		CharacterControl.Instance.HideCharacter();
		GameOverUI.gameObject.SetActive(false);
		InGameUI.gameObject.SetActive(false);



	}

	/// <summary>
	/// Unlike the other Show methods, this opens at once, with no lock, no sound and no delay.
	/// </summary>
	public void ShowVideoGift()
	{
		UIGiftBox.Source = GiftBoxUI.GIFT_TYPE.VIDEO;
		UIGiftBox.gameObject.SetActive(true);
		MapController.HidePlatform();
		CharacterControl.Instance.HideCharacter();
		GameOverUI.gameObject.SetActive(false);
		InGameUI.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shared close path for the free, video and mission gift sources; it refreshes the coin
	/// display first so any coins awarded show immediately.
	/// </summary>
	public void HideFreeGift()
	{
		gameUI.RefreshCoins();
		UIGiftBox.PrizeBg.gameObject.SetActive(false);
		UIGiftBox.gameObject.SetActive(false);
		MapController.ShowPlatform();
		GameOverUI.gameObject.SetActive(true);
		InGameUI.gameObject.SetActive(true);
	}

	public void StartGame()
	{
		ChangeGameState(PDGameState.InGame);
	}

	/// <summary>
	/// The waiting time depends on giftsAwarded: 1 needs 30 minutes, 2 needs 2 hours, and any other
	/// count, including 0, needs 24 hours. Example: with giftsAwarded 2 and the last gift 90
	/// minutes ago, TotalHours is 1.5, so it returns false. Elapsed time comes from UnbiasedTime
	/// rather than the device clock.
	/// </summary>
	public bool isGiftAvailable()
	{

		Debug.Log("LAST FREE GIFT TIME: " + PDSaveManager.dateLastFreeGift);
		System.TimeSpan ts = UnbiasedTime.Instance.Now() - PDSaveManager.dateLastFreeGift; 
		Debug.Log("LAST FREE GIFT: handed " + ts.TotalMinutes + " minutes ago");


		if (PDSaveManager.giftsAwarded == 1)
		{
			if (ts.TotalMinutes >= 30)
			{
				return true;
			}
		}
		else if (PDSaveManager.giftsAwarded == 2)		
		{
			if (ts.TotalHours>= 2)
			{
				return true;
			}
		}
		else 
		{
			if (ts.TotalHours>= 24)
			{
				return true;
			}
		}
		
		return false;

	}

	/// <summary>
	/// Returns minutes using the same three branches as isGiftAvailable (30, 120, 1440), so the two
	/// must be changed together; the result suits NotifyNextGift.
	/// </summary>
	public int GetNextGiftTime()
	{
		if (PDSaveManager.giftsAwarded == 1)
		{
			Debug.Log("FREE GIFT next set to 30 minutes");
			return 30;
		}
		else if (PDSaveManager.giftsAwarded == 2)		
		{
			Debug.Log("FREE GIFT next set to 2 hours");
			return 120;
		}
		else 
		{
			Debug.Log("FREE GIFT next set to 24 hours");
			return 1440;
		}
	}
	
	
	public void ShowMissionGift()
	{
		if (ButtonLock == false)
		{
			ButtonLock = true;
			Invoke("RemoveButtonLock", BUTTON_LOCK_TIME);
			
			SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, BUTTON_TOGGLE_ANIM_TIME);
			UIGiftBox.Source = GiftBoxUI.GIFT_TYPE.MISSION;
			Invoke("ShowMissionGiftDelayed",BUTTON_TOGGLE_ANIM_TIME);
		}
	}
	
	void ShowMissionGiftDelayed()
	{
		UIGiftBox.gameObject.SetActive(true);
		MapController.HidePlatform();
		CharacterControl.Instance.HideCharacter();
		GameOverUI.gameObject.SetActive(false);
		InGameUI.gameObject.SetActive(false);
	}
	
	//Hide settings via UI overlay button, different rules than normal hides
	public void HideSettings()
	{
		SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, BUTTON_TOGGLE_ANIM_TIME);
		Invoke("HideSettingsDelayed",BUTTON_TOGGLE_ANIM_TIME);
	}
	
	/// <summary>
	/// Also resets the panels that ShowTestSettings swapped, so the next plain ShowSettings opens
	/// the normal panel.
	/// </summary>
	void HideSettingsDelayed()
	{
		MapController.ShowPlatform();
		CharacterControl.Instance.ShowCharacter();
		SettingsUI.gameObject.SetActive(false);
		MenuUI.gameObject.SetActive(true);
		settingsTest.SetActive(false);
		settingsNormal.SetActive(true);
	}
	
	public void ShowSettings()
	{
		if (ButtonLock == false)
		{
			ButtonLock = true;
			Invoke("RemoveButtonLock", BUTTON_LOCK_TIME);
			
			SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, BUTTON_TOGGLE_ANIM_TIME);
			Invoke("ShowSettingsDelayed",BUTTON_TOGGLE_ANIM_TIME);
		}
	}

	public void ShowTestSettings()
	{
		if (ButtonLock == false)
		{
			ButtonLock = true;
			Invoke("RemoveButtonLock", BUTTON_LOCK_TIME);
			
			SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, BUTTON_TOGGLE_ANIM_TIME);
			Invoke("ShowTestSettingsDelayed",BUTTON_TOGGLE_ANIM_TIME);
			// These two panels switch at tap time, before the delayed open, unlike the rest of the
			// swap.
			settingsTest.SetActive(true);
			settingsNormal.SetActive(false);
		}
	}
	
	void ShowSettingsDelayed()
	{
		MapController.HidePlatform();
		CharacterControl.Instance.HideCharacter();
		MenuUI.gameObject.SetActive(false);
		SettingsUI.gameObject.SetActive(true);
	}

	void ShowTestSettingsDelayed()
	{
		MapController.HidePlatform();
		CharacterControl.Instance.HideCharacter();
		MenuUI.gameObject.SetActive(false);
		SettingsUI.gameObject.SetActive(true);
	}
	
	void Start () 
	{
		// Scores are requested only if the friends list is already set when Start runs; nothing
		// retries later.
		if (FacebookController.Instance.FacebookFriends != null)
		{
			AWSManager.Instance.GetFacebookScores();
		}
	}

	


	public void RateUs()
	{
		SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, BUTTON_TOGGLE_ANIM_TIME);
		Invoke("RateUsDelayed",BUTTON_TOGGLE_ANIM_TIME);
	}
	public void RateUsDelayed()
	{
		Soomla.Profile.SoomlaProfile.OpenAppRatingPage();
		// Marks the game as rated as soon as the rating page opens, and saves at once.
		PDSaveManager.isRated = true;
		PDSaveManager.SaveData();
	}

	/// <summary>
	/// Takes minutes, such as the value from GetNextGiftTime.
	/// </summary>
	public void NotifyNextGift(int minutes){
		PushNotificationsControl.Instance.ScheduleNotifyFreeGift(minutes);
	}


}
