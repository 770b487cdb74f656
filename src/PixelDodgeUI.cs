/*
 * Drives the in-game and game-over HUD from events broadcast through EventManager. The timer,
 * record time, coin total, heart row and monitor stars update as events arrive, and state changes
 * swap the title, game and game-over panels. On game over the panel appears, star animators are
 * triggered and achievements are checked. Half a second later ShowCoinsEarnedByStars opens the
 * chest for the star count and awards coins, and after a delay that grows with the award
 * ShowGameOverMessages hides the chests and may open a popup. AwardedGameOverCoins carries over
 * between game overs until SetUpUI resets it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PixelDodgeUI : MonoBehaviour
{
	public GameObject game_ui;
	public GameObject game_over_ui;
	public GameObject main_title_ui;

	public Text game_ui_timer;
	public Text game_ui_top_time;
	public Text game_ui_coins;

	/// <summary>
	/// One Heart per life slot; RefreshLives hides slots past CharacterTotalLives, so the array
	/// length caps how many lives can be shown.
	/// </summary>
	public Heart[] characterLives;

	/// <summary>
	/// RefreshGameoverStars sets triggers on entries 0 to 4, so this array needs at least five
	/// animators.
	/// </summary>
	public Animator[] stars;

	/// <summary>
	/// Each icon needs a child at index 0 holding the particle effect that RefreshMonitorStars
	/// shows briefly when the icon lights up.
	/// </summary>
	public Transform[] MonitorStars;

	/// <summary>
	/// Coins already paid by ShowCoinsEarnedByStars since the last SetUpUI, subtracted so a later
	/// game over pays only the difference.
	/// </summary>
	int AwardedGameOverCoins = 0;

	// COFRE

	public Transform StarCofre1;
	public Transform StarCofre2;
	public Transform StarCofre3;
	public Transform StarCofre4;
	public Transform StarCofre5;

	public Text StarCofre1Multiplier;
	public Text StarCofre2Multiplier;
	public Text StarCofre3Multiplier;
	public Text StarCofre4Multiplier;
	public Text StarCofre5Multiplier;

	/// <summary>
	/// OnDisable removes the same nine name/handler pairs, so an event added here needs its
	/// StopListening added there too.
	/// </summary>
	void OnEnable ()
	{
		EventManager.StartListening("PDTimeChange",HandleTimeChange);
		EventManager.StartListening("PDCoinReceived",HandleCoinReceived);
		EventManager.StartListening("PDHeartReceived",HandleHeartReceived);
		EventManager.StartListening("PDHeartLost",HandleHeartLost);
		EventManager.StartListening("PDUIChangeState",HandleStateChanged);
		EventManager.StartListening("PDGameOver",HandleGameOver);
		EventManager.StartListening("PDGameStarted",HandleGameStarted);
		EventManager.StartListening("PDGameContinued",HandleGameContinued);
		EventManager.StartListening("MapUnlocked",OnMapUnlocked);
	}
	
	void OnDisable ()
	{
		EventManager.StopListening("PDTimeChange",HandleTimeChange);
		EventManager.StopListening("PDCoinReceived",HandleCoinReceived);
		EventManager.StopListening("PDHeartReceived",HandleHeartReceived);
		EventManager.StopListening("PDHeartLost",HandleHeartLost);
		EventManager.StopListening("PDUIChangeState",HandleStateChanged);
		EventManager.StopListening("PDGameOver",HandleGameOver);
		EventManager.StopListening("PDGameStarted",HandleGameStarted);
		EventManager.StopListening("PDGameContinued",HandleGameContinued);
		EventManager.StopListening("MapUnlocked",OnMapUnlocked);
		
	}

	/// <summary>
	/// Clearing AwardedGameOverCoins here lets the next game over pay the full star reward again.
	/// </summary>
	public void SetUpUI()
	{
		SetTopTime();
		RefreshLives();
		RefreshCoins();
		RefreshMonitorStars();

		game_ui_timer.text = "0";

		AwardedGameOverCoins = 0;
	}

	/// <summary>
	/// wonStars comes from the level difficulty applied to the current timer. Only icons that
	/// switch from hidden to shown get the particle burst and sound, so calling this on every timer
	/// tick does not replay them.
	/// </summary>
	void RefreshMonitorStars()
	{
		int wonStars = EndlessDodge.Instance.levelDifficulty.GetStarsWon(EndlessDodge.Instance.timer);

		for(int i=0; i<MonitorStars.Length; i++)
		{
			if(i < wonStars)
			{
				if(!MonitorStars[i].gameObject.activeSelf)
				{
					MonitorStars[i].gameObject.SetActive(true);

					MonitorStars[i].GetChild(0).gameObject.SetActive(true);
					StartCoroutine(DisableStarParticles(MonitorStars[i].GetChild(0), 5f));

					SoundController.Instance.PlayEffect(SoundController.Instance.snd_gameplay_won_star, 1f);
				}
			}
			else
			{
				if(MonitorStars[i].gameObject.activeSelf)
				{
					MonitorStars[i].gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Opens the chest for the current star count, pays the coins not yet awarded and schedules the
	/// follow-up messages; with zero stars it goes straight to the messages.
	/// </summary>
	void ShowCoinsEarnedByStars()
	{
		Vector3 coinStartPosition = Vector3.zero;
		int wonStars = EndlessDodge.Instance.CurrentlyWonStars;

		Transform cofreChosen = StarCofre3;

		// Coins per star: 2 on a map not listed below, rising from 4 on CITY to 12 on SPACE, and
		// 15 whenever endless mode is on, regardless of map.
		int baseMultiplier = 2;
		switch (PixelDodgeManager.Instance.MapController.CurrentMap) {
		case MapController.MAP_NAME.CITY:
			baseMultiplier = 4;
			break;
		case MapController.MAP_NAME.DESERT:
			baseMultiplier = 6;
			break;
		case MapController.MAP_NAME.FOREST:
			baseMultiplier = 8;
			break;
		case MapController.MAP_NAME.MOUNTAIN:
			baseMultiplier = 10;
			break;
		case MapController.MAP_NAME.SPACE:
			baseMultiplier = 12;
			break;
		default:
			break;
		}

		if (PDSaveManager.IsPlayingEndless) {
			baseMultiplier = 15;
		}

		StarCofre1Multiplier.text = "x"+baseMultiplier.ToString();
		StarCofre2Multiplier.text = "x"+baseMultiplier.ToString();
		StarCofre3Multiplier.text = "x"+baseMultiplier.ToString();
		StarCofre4Multiplier.text = "x"+baseMultiplier.ToString();
		StarCofre5Multiplier.text = "x"+baseMultiplier.ToString();

		// Chests sit 201 units apart, so 1 to 5 stars give x = -402, -201, 0, 201, 402 at y =
		// -490; a count outside 1 to 5 keeps StarCofre3 and a zero start position.
		switch(wonStars)
		{
		case 1:
			coinStartPosition = new Vector3(-402f, -490f, 0f);
			cofreChosen = StarCofre1;
			break;
		case 2:
			coinStartPosition = new Vector3(-201f, -490f, 0f);
			cofreChosen = StarCofre2;
			break;
		case 3:
			coinStartPosition = new Vector3(0f, -490f, 0f);
			cofreChosen = StarCofre3;
			break;
		case 4:
			coinStartPosition = new Vector3(201f, -490f, 0f);
			cofreChosen = StarCofre4;
			break;
		case 5:
			coinStartPosition = new Vector3(402f, -490f, 0f);
			cofreChosen = StarCofre5;
			break;
		}


		if(wonStars >= 1)
		{
			// ANIMA O COFRE ABERTO :D :D :D

			cofreChosen.gameObject.SetActive(true);

			// Example: 3 stars on DESERT gives 3 × 6 = 18 coins; if a continued round ends again
			// with 4 stars, 24 − 18 = 6 more are paid and AwardedGameOverCoins becomes 24.
			int totalCoinsToReceive = wonStars * baseMultiplier;
			totalCoinsToReceive -= AwardedGameOverCoins;

			if (totalCoinsToReceive > 0)
				EndlessDodge.Instance.AwardGameOverStarCoin(coinStartPosition, totalCoinsToReceive);

			AwardedGameOverCoins += totalCoinsToReceive;

			// Waits 0.1 s per coin plus 1.5 s, e.g. 3.3 s for 18 coins and 1.5 s when nothing was
			// owed. The method is named by string, so renaming ShowGameOverMessages breaks this
			// call.
			Invoke("ShowGameOverMessages", totalCoinsToReceive*0.1f + 1.5f);
		}
		else
		{
			ShowGameOverMessages();
		}
	}

	IEnumerator DisableStarParticles(Transform particle, float delayTime)
	{
		yield return new WaitForSeconds(delayTime);

		particle.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// A slot is hidden past CharacterTotalLives, filled below CharacterCurrentLives and empty
	/// otherwise; with gotFire, filled slots pass true as the second argument and only slot 0
	/// passes true as the first. Example: total 3, current 2, no fire gives (true,false),
	/// (true,false), (false,false), with any further slots hidden.
	/// </summary>
	public void RefreshLives()
	{
		for(int i=0;i<characterLives.Length;i++)
		{
			if(i+1 > EndlessDodge.Instance.CharacterTotalLives)
			{
				characterLives[i].gameObject.SetActive(false);
			}
			else
			{
				characterLives[i].gameObject.SetActive(true);
			
				if(i < EndlessDodge.Instance.CharacterCurrentLives)
				{
					if(EndlessDodge.Instance.gotFire)
					{
						if(i==0)
						{
							characterLives[i].changeHeart(true,true);
						}
						else
						{
							characterLives[i].changeHeart(false,true);
						}
					}	
					else
					{
						characterLives[i].changeHeart(true,false);
					}
				}
				else
				{
					characterLives[i].changeHeart(false,false);
				}
			}
		}
	}
	
	void HandleGameStarted(GameEventArg evt)
	{
		ResetLevelStars();
	}
	
	void HandleGameContinued(GameEventArg evt)
	{
		ResetLevelStars();
	}

	/// <summary>
	/// The coin payout is deferred by 0.5 s through a string method name, while the star animators
	/// are triggered at once.
	/// </summary>
	void HandleGameOver(GameEventArg evt)
	{
		game_over_ui.SetActive(true);
		BannerSystem.Instance.ShowBanners();
		
		RefreshGameoverStars();

		Invoke("ShowCoinsEarnedByStars", 0.5f);

		int wonStars = EndlessDodge.Instance.CurrentlyWonStars;

		if(wonStars >= 3)
		{
			PlayServices.Instance.UnlockAchievement(Achievements.ThreeMaries);
		}

		// Each map achievement needs all six saved map star counts to reach its threshold: 3, 4
		// and then 5 stars.
		if(PDSaveManager.map1Stars >= 3
		   && PDSaveManager.map2Stars >= 3
		   && PDSaveManager.map3Stars >= 3
		   && PDSaveManager.map4Stars >= 3
		   && PDSaveManager.map5Stars >= 3
		   && PDSaveManager.map6Stars >= 3)
		{
			PlayServices.Instance.UnlockAchievement(Achievements.Runner);
		}

		if(PDSaveManager.map1Stars >= 4
		   && PDSaveManager.map2Stars >= 4
		   && PDSaveManager.map3Stars >= 4
		   && PDSaveManager.map4Stars >= 4
		   && PDSaveManager.map5Stars >= 4
		   && PDSaveManager.map6Stars >= 4)
		{
			PlayServices.Instance.UnlockAchievement(Achievements.MasterDodger);
		}

		if(PDSaveManager.map1Stars >= 5
		   && PDSaveManager.map2Stars >= 5
		   && PDSaveManager.map3Stars >= 5
		   && PDSaveManager.map4Stars >= 5
		   && PDSaveManager.map5Stars >= 5
		   && PDSaveManager.map6Stars >= 5)
		{
			PlayServices.Instance.UnlockAchievement(Achievements.LegendaryDodger);
		}

	}

	/// <summary>
	/// Star i gets "turnon" when CurrentlyWonStars is greater than i and "turnoff" otherwise, e.g.
	/// 2 stars turns on indexes 0 and 1 and turns off 2 to 4.
	/// </summary>
	public void RefreshGameoverStars()
	{
		if(EndlessDodge.Instance.CurrentlyWonStars > 0)
		{
			stars[0].SetTrigger("turnon");
		}
		else
		{
			stars[0].SetTrigger("turnoff");
		}

		if(EndlessDodge.Instance.CurrentlyWonStars > 1)
		{
			stars[1].SetTrigger("turnon");
		}
		else
		{
			stars[1].SetTrigger("turnoff");
		}

		if(EndlessDodge.Instance.CurrentlyWonStars > 2)
		{
			stars[2].SetTrigger("turnon");
		}
		else
		{
			stars[2].SetTrigger("turnoff");
		}

		if(EndlessDodge.Instance.CurrentlyWonStars > 3)
		{
			stars[3].SetTrigger("turnon");
		}
		else
		{
			stars[3].SetTrigger("turnoff");
		}

		if(EndlessDodge.Instance.CurrentlyWonStars > 4)
		{
			stars[4].SetTrigger("turnon");
		}
		else
		{
			stars[4].SetTrigger("turnoff");
		}
	}


	/// <summary>
	/// Shows at most one popup: the stars tutorial under 3 stars while showedTutorialStars is still
	/// zero, or the unlocked-map message at 3 to 5 stars when a MapUnlocked event is pending.
	/// Resetting the id after showing stops the same unlock from being announced twice.
	/// </summary>
	public void ShowGameOverMessages()
	{
		StarCofre1.gameObject.SetActive(false);
		StarCofre2.gameObject.SetActive(false);
		StarCofre3.gameObject.SetActive(false);
		StarCofre4.gameObject.SetActive(false);
		StarCofre5.gameObject.SetActive(false);

		if(EndlessDodge.Instance.CurrentlyWonStars < 3)
		{
			// Show first time tracker

			if(PDSaveManager.showedTutorialStars < 1)
			{
				PopupUI.Instance.ShowMessage(PopupUI.MessageType.TUTORIAL_STARS, PopupUI.MessageType.NO_MESSAGE);
			}
		}
		else if(EndlessDodge.Instance.CurrentlyWonStars == 3 && mapJustGotUnlockedId >= 0)
		{
			PopupUI.Instance.ShowMessage(PopupUI.MessageType.MESSAGE_UNLOCKED_MAP, PopupUI.MessageType.NO_MESSAGE);
			mapJustGotUnlockedId = -1;
		}
		else if(EndlessDodge.Instance.CurrentlyWonStars == 4)
		{
			if(mapJustGotUnlockedId >= 0)
			{
				PopupUI.Instance.ShowMessage(PopupUI.MessageType.MESSAGE_UNLOCKED_MAP, PopupUI.MessageType.NO_MESSAGE);
				mapJustGotUnlockedId = -1;
			}
		}
		else if(EndlessDodge.Instance.CurrentlyWonStars == 5 && mapJustGotUnlockedId >= 0)
		{
			PopupUI.Instance.ShowMessage(PopupUI.MessageType.MESSAGE_UNLOCKED_MAP, PopupUI.MessageType.NO_MESSAGE);
			mapJustGotUnlockedId = -1;
		}

	}

	/// <summary>
	/// Id from the last MapUnlocked event, or -1 when no unlock is waiting to be announced.
	/// </summary>
	int mapJustGotUnlockedId = -1;

	void OnMapUnlocked(GameEventArg evt)
	{
		MapUnlockedEvent thisEvent = evt as MapUnlockedEvent;

		mapJustGotUnlockedId = thisEvent.id;
	}

	public void ResetLevelStars()
	{

	}
	
	/// <summary>
	/// States other than InGame and Home leave every panel as it is, and the game-over panel is
	/// hidden only on Home.
	/// </summary>
	void HandleStateChanged(GameEventArg evt)
	{
		PDGameState state = (evt as PDGameStateChangedEvent).state;
		
		if(state == PDGameState.InGame)
		{
			main_title_ui.SetActive(false);
			
			game_ui.SetActive(true);
		}
		else if(state == PDGameState.Home)
		{
			game_ui.SetActive(false);
			game_over_ui.SetActive(false);
			main_title_ui.SetActive(true);
		}
	}
	
	void SetTopTime()
	{
		game_ui_top_time.text = PixelDodgeManager.Instance.MapController.GetTopTime().ToString("0");
	}
	
	/// <summary>
	/// Once the live time passes the stored top time, the record label follows it. The monitor
	/// stars are rechecked on every tick.
	/// </summary>
	void HandleTimeChange(GameEventArg evt)
	{
		float time = (evt as PDGameTimeEvent).time;
		
		game_ui_timer.text = Mathf.Floor(time).ToString("0");
		
		if(time > PixelDodgeManager.Instance.MapController.GetTopTime())
		{
			game_ui_top_time.text = Mathf.Floor(time).ToString("0");
		}

		RefreshMonitorStars();
	}
	
	/// <summary>
	/// TotalCoinsPickedUp is a running total across events. Each threshold is strictly greater, so
	/// exactly 300 coins does not unlock the first, and the unlock calls repeat on every later coin
	/// past a threshold.
	/// </summary>
	void HandleCoinReceived(GameEventArg evt)
	{
		PDGameCoinEvent coinEvent = evt as PDGameCoinEvent;

		EventTracker.TotalCoinsPickedUp += coinEvent.amount;

		if(EventTracker.TotalCoinsPickedUp > 300)
		{
			PlayServices.Instance.UnlockAchievement(Achievements.MoneyInThePocket);
		}
		
		if(EventTracker.TotalCoinsPickedUp > 1000)
		{
			PlayServices.Instance.UnlockAchievement(Achievements.GoldRush);
		}
		
		if(EventTracker.TotalCoinsPickedUp > 5000)
		{
			PlayServices.Instance.UnlockAchievement(Achievements.RichieRich);
		}
		
		if(EventTracker.TotalCoinsPickedUp > 10000)
		{
			PlayServices.Instance.UnlockAchievement(Achievements.Magnate);
		}

		RefreshCoins();
	}
	
	void HandleHeartReceived(GameEventArg evt)
	{
		RefreshLives();
	}
	
	void HandleHeartLost(GameEventArg evt)
	{
		RefreshLives();
	}
	
	void Start()
	{
		RefreshCoins();
	}
	
	/// <summary>
	/// Shows the saved coin balance rather than the coins picked up in the current round.
	/// </summary>
	public void RefreshCoins()
	{
		game_ui_coins.text = PDSaveManager.Coins.ToString();
	}
}
