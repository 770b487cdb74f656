// One test a job of PLAN.md, each through the scene that example/ builds, its frames and its commands.
using System;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static CharacterControl;

/// <summary>
/// Every test runs on a fresh PlayerPrefs file and a fixed random seed set up by GameTest, so one
/// test's saved progress never reaches another.
/// </summary>
public class JobTests : GameTest
{
	[Fact]
	public void Job01_StartShowsTheLastMapItsStarsTheCharacterAndMenuMusic()
	{
		// Saved boots, applies the change, saves and boots again, so the menu below reads this
		// progress as a fresh start would.
		Saved(() =>
		{
			PDSaveManager.isMap2Locked = false;
			PDSaveManager.map2Stars = 2;
			PDSaveManager.topTimeMapCity = 42;
			PDSaveManager.LastBackgroundId = 2;
			PDSaveManager.LastPlayer = CHARACTERS.JERI;
		});
		MainMenuUI menu = Manager.MenuUI;

		// LastBackgroundId 2 is the saved id that this assertion ties to the city map, which is
		// unlocked above so that it can be the starting map.
		Assert.Equal(MapController.MAP_NAME.CITY, Manager.MapController.CurrentMap);
		// With map2Stars at 2, the second star (child 1) carries StarOn and the third (child 2)
		// carries StarOff.
		Assert.Equal(menu.StarOn, menu.Stars.GetChild(1).GetComponent<Image>().sprite);
		Assert.Equal(menu.StarOff, menu.Stars.GetChild(2).GetComponent<Image>().sprite);
		Assert.True(menu.StartButton.gameObject.activeSelf);
		Assert.Equal(CHARACTERS.JERI, CharacterControl.Instance.CurrentCharacter.Type);
		Assert.Equal(SoundController.Instance.snd_music_menu, SoundController.Instance.MusicSource.clip);
		Assert.True(SoundController.Instance.MusicSource.isPlaying);
		Assert.Equal("UID: " + PlayGamesPlatform.Instance.GetUserId(), menu.user_id_text.text);
		Run("call MainMenuUI.TapToStart", "wait 0.5");
		// The HUD's top time shows the city record of 42 saved above, as a whole number.
		Assert.Equal("42", Manager.gameUI.game_ui_top_time.text);

		// A disabled HUD no longer follows the state changes.
		Boot();
		Manager.gameUI.enabled = false;
		Run("call MainMenuUI.TapToStart", "wait 0.5");
		Assert.False(Manager.gameUI.game_ui.activeSelf);
	}

	/// <summary>
	/// No save is made, so every map but the first keeps its default lock.
	/// </summary>
	[Fact]
	public void Job02_ChooseAMapLockedMapsHaveNoStartAndEndlessFollowsTheMaps()
	{
		Boot();
		MainMenuUI menu = Manager.MenuUI;

		// One step right from the first map lands on the city map, still locked here, so the menu
		// swaps the start button for the locked message and a tap leaves the state at Home.
		Run("call MainMenuUI.NextMap", "wait 0.5");
		Assert.Equal(MapController.MAP_NAME.CITY, Manager.MapController.CurrentMap);
		Assert.False(menu.StartButton.gameObject.activeSelf);
		Assert.True(menu.LockedMessage.gameObject.activeSelf);
		Run("call MainMenuUI.TapToStart", "wait 0.5");
		Assert.Equal(PDGameState.Home, Manager.gameState);

		// The first step back returns to the unlocked starting map. The second step goes further
		// back and reaches the endless choice, which sets IsPlayingEndless and shows the menu
		// portal.
		Run("call MainMenuUI.PreviousMap", "wait 0.5");
		Assert.True(menu.StartButton.gameObject.activeSelf);
		Run("call MainMenuUI.PreviousMap", "wait 0.5");
		Assert.True(PDSaveManager.IsPlayingEndless);
		Assert.True(menu.MenuPortal.gameObject.activeSelf);
	}

	[Fact]
	public void Job03_PlayARunFromTutorialToBestTimeStarsAndRestart()
	{
		// A fresh start with no tutorials seen, so tapping start opens the swipe tutorial popup.
		// Three Continue calls are needed before showedTutorialSwipe is saved as 1.
		Boot();
		Run("call MainMenuUI.TapToStart", "wait 1");
		Assert.Equal(PopupUI.MessageType.TUTORIAL_SWIPE, PopupUI.Instance.currentMessage);
		Run("call PopupUI.Continue", "wait 1", "call PopupUI.Continue", "wait 1", "call PopupUI.Continue", "wait 1");
		Assert.Equal(1, PDSaveManager.showedTutorialSwipe);

		Run("swipe up", "wait 0.5");
		// The stub's Vector2 == is exact, so the swipe must leave the square at exactly (2, 1).
		Assert.Equal(new Vector2(2, 1), Game.currentSquare);
		// Waves of three: a draw that repeats a used spawner is dropped without an error.
		Game.levelDifficulty.ChanceTripleSpawn = 99;
		Game.levelDifficulty.TimeBetweenSpawns = 0;
		for (int i = 0; i < 10; i++)
			Run("call EndlessDodge.UpdateSpawn");
		// The gap goes back to 1.5 seconds before the run is played out, so the remaining play
		// does not spawn on every update.
		Game.levelDifficulty.TimeBetweenSpawns = 1.5f;
		PlayToGameOver();

		// Records are kept in whole seconds: a timer of 37.8 is saved as 37, and the leaderboard
		// gets the same value as a long.
		float best = Mathf.Floor(Game.timer);
		Assert.True(Game.adukensSpawned > 0);
		Assert.Equal(0, Game.CharacterCurrentLives);
		Assert.Equal(best, PDSaveManager.topTimeMapSunset);
		Assert.Equal((long)best, PlayGamesPlatform.ReportedScores[Leaderboards.SunsetBest]);
		// Sunset is map 1 here, so the stars won for this timer are saved in map1Stars.
		Assert.Equal(Game.levelDifficulty.GetStarsWon(Game.timer), PDSaveManager.map1Stars);
		Assert.True(Manager.gameUI.game_over_ui.activeSelf);

		// The reference is kept so the test can check that RestartGameButton removes this run's
		// EndlessDodge, which then compares equal to null, while the best time survives.
		EndlessDodge over = Game;
		Run("call EndlessDodge.RestartGameButton", "wait 1");
		Assert.True(over == null);
		Assert.True(Manager.MenuUI.gameObject.activeSelf);
		Assert.Equal(best, PDSaveManager.topTimeMapSunset);

		// An endless run saves the universal best and leaves the arena's own record.
		StartPlaying(() => { PDSaveManager.isMapUniversalLocked = false; PDSaveManager.IsPlayingEndless = true; PDSaveManager.topTimeMapSpace = 500; });
		ShortRun();
		Assert.Equal(3f, PDSaveManager.topTimeMapUniversal);
		Assert.Equal(500f, PDSaveManager.topTimeMapSpace);
	}

	/// <summary>
	/// Each case gives the name of a pick-up field and of the flag it sets on EndlessDodge, both
	/// read by reflection, so a renamed field fails here.
	/// </summary>
	[Theory]
	[InlineData("LandObjectShield", "gotStar")]
	[InlineData("LandObjectGoldShroom", "gotMushroom")]
	[InlineData("LandObjectPoisonShroom", "gotFire")]
	[InlineData("LandObjectCold", "gotCold")]
	[InlineData("LandObjectBoost", "gotBoost")]
	public void Job04_APickUpTurnsItsEffectOnUntilItWearsOff(string pickUp, string effect)
	{
		StartPlaying();
		// Invincibility keeps the 11 seconds of play below from ending the run. The flag must be
		// off after 11 seconds, so each effect lasts less than that.
		CharacterControl.Instance.CurrentCharacter.MakeInvincible();

		StepOn((LandObject)typeof(EndlessDodge).GetField(pickUp).GetValue(Game));
		Assert.True((bool)typeof(EndlessDodge).GetField(effect).GetValue(Game));
		Run("wait 11");
		Assert.False((bool)typeof(EndlessDodge).GetField(effect).GetValue(Game));
		Assert.False(Game.isGameOver);
	}

	[Fact]
	public void Job05_ACityWallRisesBesideThePlayerAndDropsWhenTheyLeave()
	{
		// LastBackgroundId 2 starts on the city map, which has the walls.
		StartPlaying(() => { PDSaveManager.isMap2Locked = false; PDSaveManager.LastBackgroundId = 2; });
		CharacterControl.Instance.CurrentCharacter.MakeInvincible();
		// Single fails unless exactly one wall sits on the left side at position 2, the one beside
		// the square reached by one swipe left.
		CityWall wall = Manager.MapController.CityWalls.Single(w => w.Side == CityWall.SIDE.LEFT && w.Position == 2);

		Run("swipe left", "wait 1");
		Assert.True(wall.IsOn);
		Run("swipe right", "wait 1");
		Assert.False(wall.IsOn);

		// Rain stopped while the clouds darken never starts; a rain's splash shows again after the
		// platform hides and comes back.
		Rain rain = Manager.MapController.rain;
		// The rain is stopped after 1 second, while the clouds are still darkening, and then given
		// 20 seconds. Neither the rain nor its first splash may turn on.
		Run("call Rain.MakeRain", "wait 1", "call Rain.StopRain", "wait 20");
		Assert.False(rain.gameObject.activeSelf);
		Assert.False(rain.Splashes[0].gameObject.activeSelf);
		// After 17 seconds of rain the platform is hidden and shown again. The first splash must
		// be active in the hierarchy and its renderer enabled.
		Run("call Rain.MakeRain", "wait 17", "call MapController.HidePlatform", "wait 0.5", "call MapController.ShowPlatform", "wait 0.5");
		Assert.True(rain.Splashes[0].gameObject.activeInHierarchy && rain.Splashes[0].GetComponent<SpriteRenderer>().enabled);
	}

	[Fact]
	public void Job06_AnEndlessPortalWarpsToAnotherMap()
	{
		StartPlaying(() => { PDSaveManager.isMapUniversalLocked = false; PDSaveManager.IsPlayingEndless = true; });
		CharacterControl.Instance.CurrentCharacter.MakeInvincible();
		MapController.MAP_NAME before = Manager.MapController.CurrentMap;
		int entered = 0;
		// Counts how many times the portal event fires; exactly one is expected.
		EventManager.StartListening("MissionPortalReceived", e => entered++);

		// The endless portal is expected within 16 seconds of play.
		Run("wait 16");
		Assert.True(Game.portal.activeSelf);
		// WaitFor advances frames and real time until at least one projectile exists, so that its
		// removal by the warp can be checked.
		WaitFor(() => Game.dodgers.Count > 0);
		GameObject projectile = Game.dodgers[Game.dodgers.Count - 1];
		// Moving the portal onto the player counts as entering it. After 0.2 seconds the warp has
		// begun, but the map has not changed yet.
		Game.portal.transform.position = CharacterControl.Instance.CurrentCharacter.transform.position;
		Run("wait 0.2");
		Assert.True(Game.isWarping);
		Assert.Equal(before, Manager.MapController.CurrentMap);
		// 0.6 seconds into the warp the tracked projectile is gone. After 4 more seconds the warp
		// is over on another map, with one portal, one event and the achievement recorded.
		Run("wait 0.6");
		Assert.DoesNotContain(projectile, Game.dodgers);
		Run("wait 4");
		Assert.False(Game.isWarping);
		Assert.NotEqual(before, Manager.MapController.CurrentMap);
		Assert.Equal(1, EventTracker.PortalsUsedTotal);
		Assert.Equal(1, entered);
		Assert.Contains(Achievements.TripUnknown, PlayGamesPlatform.UnlockedAchievements);
	}

	[Fact]
	public void Job07_AVideoContinuesTheRunOnceWithOneLife()
	{
		// The first game over offers a continue.
		StartPlaying();
		PlayToGameOver();
		Assert.True(Game.canContinue);

		// A video closed before its end continues nothing.
		MoPub.closeNextVideoEarly = true;
		Run("call EndlessDodge.ShowContinueVideo", "wait 0.5");
		Assert.True(Game.canContinue);
		Assert.Equal(0, Game.CharacterCurrentLives);

		Run("call EndlessDodge.ShowContinueVideo", "wait 0.5");
		Assert.False(Game.canContinue);
		Assert.Equal(1, Game.CharacterCurrentLives);
		// With one life restored, 3.5 seconds of play must pass without a game over.
		Run("wait 3.5");
		Assert.False(Game.isGameOver);

		// The stars of the first game over were paid: no new star, no new coin.
		int stars = Game.levelDifficulty.GetStarsWon(Game.timer), coins = PDSaveManager.Coins;
		PlayToGameOver();
		Assert.False(BannerSystem.Instance.BannerTopContinue.activeSelf);
		Assert.Equal(stars, Game.levelDifficulty.GetStarsWon(Game.timer));
		Assert.Equal(coins, PDSaveManager.Coins);
	}

	[Fact]
	public void Job08_StoreBuysACharacterThenItsPowerupsInSlotOrderAndPlaysWithIt()
	{
		// 2000 coins are enough for the character and both power-ups bought below.
		Saved(() => PDSaveManager.Coins = 2000);
		// Two steps right in the store show a character that the default save has not unlocked
		// yet.
		Run("call PixelDodgeManager.ShowStore", "wait 0.5", "call StoreUINew.NextCharacterRight", "wait 0.5", "call StoreUINew.NextCharacterRight", "wait 0.5");
		DodgerPlayer shown = CharacterControl.Instance.CurrentCharacter;
		Assert.False(CharacterControl.Instance.IsCharacterUNLocked(shown.Type));

		Run("call StoreUINew.PurchaseCharacter", "wait 0.5");
		Assert.True(CharacterControl.Instance.IsCharacterUNLocked(shown.Type));
		Assert.Equal(2000 - shown.Cost, PDSaveManager.Coins);

		// PurchasePowerup takes a 1-based slot, so argument 2 is slots[1]. Buying slot 2 before
		// slot 1 must buy nothing.
		PowerupsController.POWERUPS[] slots = CharacterControl.Instance.CurrentCharacter.AvailablePowerups;
		Run("call StoreUINew.PurchasePowerup 2");
		Assert.False(PowerupsController.Instance.HasPowerup(slots[1]));
		Run("call StoreUINew.PurchasePowerup 1", "call StoreUINew.PurchasePowerup 2");
		Assert.True(PowerupsController.Instance.HasPowerup(slots[0]) && PowerupsController.Instance.HasPowerup(slots[1]));
		// Both power-ups together cost 300 coins on top of the character's Cost.
		Assert.Equal(2000 - shown.Cost - 300, PDSaveManager.Coins);

		Run("call StoreUINew.Play", "wait 0.5");
		Assert.False(Manager.StoreUI.gameObject.activeSelf);
		Assert.True(Manager.MenuUI.gameObject.activeSelf);
		// Play saves the bought character as LastPlayer, which the next start will show.
		Assert.Equal(shown.Type, PDSaveManager.LastPlayer);
	}

	[Fact]
	public void Job09_CoinPacksArePricedButUnpaidTheOfferwallAndRestoreEarnNothing()
	{
		Boot();
		StorePurchaseCoinsUI packs = Manager.PurchaseCoinsUI;
		// Options 1 and 5 both show a price of 0.99.
		Assert.Contains("0.99", packs.TextCostOption1.text);
		Assert.Contains("0.99", packs.TextCostOption5.text);

		Run("call PixelDodgeManager.ShowPurchaseCoinsUI", "wait 1");
		Assert.True(packs.Content.gameObject.activeSelf);
		// Buying option 3, the free-coins wall and restoring purchases must leave coins and
		// totalCoinsPurchased at 0. The restore also closes the settings screen.
		Run("call StorePurchaseCoinsUI.PurchaseOption 3", "wait 1", "call StorePurchaseCoinsUI.FreeCoins", "wait 1");
		Run("call PixelDodgeManager.ShowSettings", "wait 1", "call SettingsButtonRestorePurchase.RestorePurchase", "wait 1");
		Assert.Equal(0, PDSaveManager.Coins);
		Assert.Equal(0, PDSaveManager.totalCoinsPurchased);
		Assert.False(Manager.SettingsUI.gameObject.activeSelf);
	}

	[Fact]
	public void Job10_TheFreeGiftPaysCoinsDoublesByVideoAndSchedulesTheNextOne()
	{
		StartPlaying();
		// The gift banner shows after a short first run.
		ShortRun();
		Assert.True(BannerSystem.Instance.BannerMiddleGift.activeSelf);
		Run("call PixelDodgeManager.ShowFreeGift", "wait 0.5", "call GiftBoxUI.OpenBox", "wait 0.5");
		int coins = PDSaveManager.Coins;
		// One gift pays between 40 and 99 coins and starts a 30-minute wait. The notification must
		// fire 29 to 30 minutes from now, and the banner countdown, with a little real time gone,
		// ends in "29 min".
		Assert.InRange(coins, 40, 99);
		Assert.Equal(1, PDSaveManager.giftsAwarded);
		Assert.False(Manager.isGiftAvailable());
		Assert.InRange((LocalNotifications.Scheduled.Last().FireTime - DateTime.Now).TotalMinutes, 29, 30);
		Assert.True(BannerSystem.Instance.BannerMiddleGiftTime.activeSelf);
		Assert.EndsWith("29 min", BannerSystem.Instance.GiftTimeText.text);

		// The ad hub disabled and enabled again reports the video once; the next video loaded
		// offers no second doubling.
		AdsController.Instance.enabled = false;
		AdsController.Instance.enabled = true;
		Run("call GiftBoxUI.DuplicateGift", "wait 0.5");
		Assert.Equal(2 * coins, PDSaveManager.Coins);
		Assert.True(AdsController.Instance.AdsAvailable);
		Assert.False(Manager.UIGiftBox.doubleGiftButton.activeSelf);
	}

	[Fact]
	public void Job11_APrizeCostsCoinsUnlocksANewCharacterToShareAndPlay()
	{
		// 150 coins cover the first prize, which costs 100 and leaves 50.
		StartPlaying(() => PDSaveManager.Coins = 150);
		ShortRun();
		Run("call PixelDodgeManager.ShowWinPrize", "wait 0.5", "call WinAPrizeUI.OpenPrize", "wait 2.5", "call WinAPrizeUI.ShowPrizedCharacter");
		Assert.Equal(50, PDSaveManager.Coins);
		string name = Manager.UIWinAPrize.CharNameText.text;
		Assert.Equal(1, PDSaveManager.charactersAwarded);

		// The next prize costs 200, so with 50 coins opening it shows the coin-purchase veil and
		// takes nothing.
		Run("call WinAPrizeUI.OpenPrize", "wait 1");
		Assert.Equal(200, Manager.CostWinAPrize);
		Assert.True(Manager.PurchaseCoinsUI.Veil.gameObject.activeSelf);
		Assert.Equal(50, PDSaveManager.Coins);

		Run("call WinAPrizeUI.SharePrize", "wait 0.5");
		Assert.Contains(name, DeviceShare.LastText);
		// StartWithPlayer switches to the prized character by name, and that character must now be
		// unlocked.
		Run("call WinAPrizeUI.StartWithPlayer", "wait 1");
		Assert.Equal(name, CharacterControl.Instance.CurrentCharacter.Name);
		Assert.True(CharacterControl.Instance.IsCharacterUNLocked(CharacterControl.Instance.CurrentCharacter.Type));

		// With every character owned a prize is a repeat; opening the next one hides the back button.
		Saved(() => { PDSaveManager.Coins = 1000; foreach (GameObject c in CharacterControl.Instance.Characters) CharacterControl.Instance.UnlockCharacter(c.GetComponent<DodgerPlayer>().Type); });
		Run("call MainMenuUI.TapToStart", "wait 0.5");
		ShortRun();
		Run("call PixelDodgeManager.ShowWinPrize", "wait 0.5", "call WinAPrizeUI.OpenPrize", "wait 2.5", "call WinAPrizeUI.ShowPrizedCharacter");
		Assert.Equal(2, PDSaveManager.prizedUnlocked);
		Run("call WinAPrizeUI.OpenPrize", "wait 0.5");
		Assert.False(Manager.UIWinAPrize.BtnBack.gameObject.activeSelf);
	}

	[Fact]
	public void Job12_AMissionProgressesInPlayShowsOnItsBannerAndIsCollected()
	{
		// With 19 coins collected toward the coin mission, the chest stepped on below brings it to
		// 20 of 20.
		StartPlaying(() => PDSaveManager.currentMissionGoldCount = 19);
		MissionV2 mission = MissionManager.Instance.CurrentMission;
		Assert.Equal(MissionV2.MISSION_TYPE.COINS, mission.MissionType);
		// Invincibility keeps the run alive until ShortRun ends it, so the chest is counted in
		// this run.
		CharacterControl.Instance.CurrentCharacter.MakeInvincible();
		StepOn(Game.LandObjectChest);
		ShortRun();
		Run("call BannerSystem.ShowMissionTrack");
		Assert.StartsWith("20/20 ", BannerSystem.Instance.MissionText.text);
		Assert.True(BannerSystem.Instance.MissionButtonEnabled.activeSelf);

		// Collecting through the mission gift marks the reward collected, clears the won mission,
		// resets the coin count to 0 and unlocks Explorer.
		Run("call PixelDodgeManager.ShowMissionGift", "wait 0.5", "call GiftBoxUI.OpenBox", "wait 0.5");
		Assert.True(mission.WasRewardCollected);
		Assert.Null(MissionManager.Instance.WonMission);
		Assert.Equal(0, PDSaveManager.currentMissionGoldCount);
		Assert.Contains(Achievements.Explorer, PlayGamesPlatform.UnlockedAchievements);
	}

	[Fact]
	public void Job13_SettingsTogglesAreSavedAndCreditsShowTheUid()
	{
		Boot();
		Run("call PixelDodgeManager.ShowSettings", "wait 0.5");
		// Each of the three toggles flips from its default, and the second Boot below expects
		// mute, sound and help all saved as 1.
		Run("call SettingsButtonMusic.Toggle", "call SettingsButtonSound.Toggle", "call SettingsButtonHelp.Toggle");
		Assert.False(SoundController.Instance.MusicSource.isPlaying);
		Run("call SettingsButtonCredits.ShowCredits", "wait 0.5");
		Assert.Contains(PlayGamesPlatform.Instance.GetUserId(), Manager.SettingsUI.GetComponentInChildren<SettingsButtonCredits>(true).user_id_text.text);
		Run("call SettingsButtonRate.Rate", "wait 0.5");
		// SendEmail's printed output must contain a mailto link.
		Assert.Contains("mailto:", Run("call MainMenuUI.SendEmail"));
		Run("call PixelDodgeManager.HideSettings", "wait 0.5", "call PixelDodgeManager.ShowTestSettings", "wait 0.5");
		Assert.True(Manager.settingsTest.activeSelf);

		// A new start loads the toggles and the rating, and the music stays off from the start.
		Boot();
		Assert.Equal(new[] { 1, 1, 1 }, new[] { PDSaveManager.mute, PDSaveManager.sound, PDSaveManager.help });
		Assert.True(PDSaveManager.isRated);
		Assert.False(SoundController.Instance.MusicSource.isPlaying);
	}

	[Fact]
	public void Job14_FacebookRanksFriendsTimesFromDynamoDbAndUploadsTheNewBest()
	{
		// A unique id keeps the rows in the shared DynamoDB table apart between runs. LogInAs
		// names the two friends me0 and me1, matching the scores put just before.
		string me = "j" + Guid.NewGuid().ToString("N");
		Scores.Put(me + "0", 12);
		Scores.Put(me + "1", 27);
		LogInAs(me, 2);
		Seen();
		Run("call PixelDodgeManager.ShowSettings", "wait 0.5", "call SettingsButtonFacebook.Toggle", "wait 0.5");
		// The first wait covers the friends' scores coming from DynamoDB. The second covers the
		// player's own row, written as 0 on sign-in because there is no best yet.
		WaitFor(() => FacebookController.Instance.FacebookFriends != null && FacebookController.Instance.FacebookFriends.All(f => f.Scores != null));
		WaitFor(() => Scores.Sunset(me) == 0);
		Assert.Equal(new[] { 12, 27 }, FacebookController.Instance.FacebookFriends.Select(f => f.Scores["SUNSET"]));

		Run("call PixelDodgeManager.HideSettings", "wait 0.5", "call MainMenuUI.TapToStart", "wait 0.5");
		// A 5-second run becomes the new sunset best and is uploaded. The banner must then list
		// the player's best, formatted with no decimals, ahead of 12 and 27.
		ShortRun(5);
		float best = PDSaveManager.topTimeMapSunset;
		WaitFor(() => Scores.Sunset(me) == best);
		Run("call FacebookBannerTrack.Connect", "wait 0.5");
		Assert.Equal(new[] { best.ToString("0"), "12", "27" }, BannerSystem.Instance.BannerBottomFacebook.FriendBoxes.Take(3).Select(b => b.GetChild(2).GetComponent<Text>().text));

		// Toggling Facebook off logs out and drops the friends list.
		Run("call PixelDodgeManager.ShowSettings", "wait 0.5", "call SettingsButtonFacebook.Toggle", "wait 0.5");
		Assert.False(Facebook.Unity.FB.IsLoggedIn);
		Assert.Null(FacebookController.Instance.FacebookFriends);

		// Signed in again, scores that come before the player's picture fill the player's box with
		// the default avatar.
		FacebookBannerTrack banner = BannerSystem.Instance.BannerBottomFacebook;
		// The scores event is raised right after login, before the player's picture arrives. The
		// player's box, found by the name LogInAs wrote, must show the default avatar.
		FacebookController.Instance.CallLogin();
		EventManager.TriggerEvent("AWSScoresRetrieved", null);
		Transform mine = banner.FriendBoxes.Single(b => b.GetChild(1).GetComponent<Text>().text == "Pat Doe");
		Assert.Equal(banner.DefaultAvatar, mine.GetChild(0).GetComponent<Image>().sprite);
	}

	[Fact]
	public void Job15_LeaderboardAndAchievementsShowWhatWasReportedAndUnlocked()
	{
		StartPlaying();
		ShortRun();
		// ShowLeaderboard prints each reported board as "id: value", so it contains the sunset
		// best.
		Assert.Contains(Leaderboards.SunsetBest + ": " + PDSaveManager.topTimeMapSunset, Run("call PixelDodgeManager.ShowLeaderboard", "wait 0.5"));

		Run("call EndlessDodge.RestartGame", "wait 0.5", "call PixelDodgeManager.ShowSettings", "wait 0.5", "call SettingsButtonFacebook.Toggle", "wait 0.5");
		// Signing in to Facebook unlocks SocialDodger, which ShowAchievements then prints.
		Assert.Contains(Achievements.SocialDodger, Run("call PixelDodgeManager.HideSettings", "wait 0.5", "call PixelDodgeManager.ShowAchievements", "wait 0.5"));
	}

	[Fact]
	public void Job16_TheScoreIsSharedAfterARun()
	{
		StartPlaying();
		ShortRun();
		Run("call EndlessDodge.Share", "wait 0.5");
		// The shared text uses the floored timer, the same whole seconds as the record.
		Assert.Contains("I survived " + Mathf.Floor(Game.timer) + " seconds on the sunset map", DeviceShare.LastText);
		Assert.Equal(1, EventTracker.ShareUsed);
	}

	[Fact]
	public void Job17_AfterTheFirstRunTheBannersOfferTheGiftAndThePrizeAndUpgradeOpensTheStore()
	{
		StartPlaying(() => PDSaveManager.Coins = 100);
		ShortRun();
		BannerSystem banners = BannerSystem.Instance;
		// After a first run with 100 coins, the first track is empty, the second holds the free
		// gift and the third the prize, and both banners show.
		Assert.Equal(BannerSystem.TRACK_TYPE.NONE, banners.CurrentTrack1);
		Assert.Equal(BannerSystem.TRACK_TYPE.FREE_GIFT, banners.CurrentTrack2);
		Assert.Equal(BannerSystem.TRACK_TYPE.WIN_A_PRIZE, banners.CurrentTrack3);
		Assert.True(banners.BannerMiddleGift.activeSelf && banners.BannerBottomWinAPrice.activeSelf);
		// Asking for the upgrade track and redrawing must leave the upgrade banner hidden in this
		// state.
		Run("call BannerSystem.ShowTrackUpgradeStore", "call BannerSystem.ShowBanners");
		Assert.False(banners.BannerBottomUpgrade.activeSelf);

		Run("call BannerSystem.GoToStore", "wait 1");
		Assert.True(Manager.StoreUI.gameObject.activeSelf);
		Assert.False(Manager.MenuUI.gameObject.activeSelf);
	}

	[Fact]
	public void Job18_ProgressAndTotalsAreLoadedOnTheNextStart()
	{
		StartPlaying();
		ShortRun();
		// BestTime is set before Share and RestartGame, and its return as 42 after Boot shows it
		// was saved with the other totals.
		EventTracker.BestTime = 42;
		Run("call EndlessDodge.Share", "call EndlessDodge.RestartGame", "wait 0.5");
		float best = PDSaveManager.topTimeMapSunset;
		int played = EventTracker.TotalTimePlayed;
		Assert.True(best > 0 && played > 0);

		// Boot starts again on the saved prefs. Each value must come back, including one game
		// played and one share.
		Boot();
		Assert.Equal(best, PDSaveManager.topTimeMapSunset);
		Assert.Equal(1, PDSaveManager.gamesPlayedTotal);
		Assert.Equal(played, EventTracker.TotalTimePlayed);
		Assert.Equal(1, EventTracker.ShareUsed);
		Assert.Equal(42, EventTracker.BestTime);
	}
}
