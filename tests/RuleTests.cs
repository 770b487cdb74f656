// The rules, branches and error paths that the jobs rest on, related cases grouped.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using Soomla.Store;
using UnityEngine;
using Xunit;
using static MapController;

public class RuleTests : GameTest
{
	// Each map starts its run some levels up; endless starts where the last map does.
	[Theory]
	[InlineData(MAP_NAME.SUNSET, false, 1, 250, 0, 1.5f)]
	[InlineData(MAP_NAME.CITY, false, 6, 270, 15, 0.99f)]
	[InlineData(MAP_NAME.DESERT, false, 11, 310, 21, 0.98f)]
	[InlineData(MAP_NAME.SPACE, false, 26, 460, 29, 0.95f)]
	[InlineData(MAP_NAME.SUNSET, true, 26, 460, 29, 0.95f)]
	public void LevelDifficultyStartsEachMapAtItsLevel(MAP_NAME map, bool endless, int level, float speed, int dual, float gap)
	{
		Boot();
		Manager.MapController.CurrentMap = map;
		PDSaveManager.IsPlayingEndless = endless;
		LevelDifficulty difficulty = new LevelDifficulty();
		difficulty.Reset();

		Assert.Equal(level, difficulty.DifficultyLevel);
		Assert.Equal(speed, difficulty.MissileSpeed);
		Assert.Equal(dual, difficulty.ChanceDualSpawn);
		Assert.Equal(gap, difficulty.TimeBetweenSpawns, 3);
	}

	[Theory]
	[InlineData(MAP_NAME.SUNSET, false, 14.9f, 0)]
	[InlineData(MAP_NAME.SUNSET, false, 15f, 1)]
	[InlineData(MAP_NAME.SUNSET, false, 59.9f, 2)]
	[InlineData(MAP_NAME.SUNSET, false, 60f, 3)]
	[InlineData(MAP_NAME.CITY, false, 200f, 4)]
	[InlineData(MAP_NAME.CITY, false, 300f, 5)]
	[InlineData(MAP_NAME.DESERT, false, 45f, 2)]
	[InlineData(MAP_NAME.MOUNTAIN, false, 79.9f, 2)]
	[InlineData(MAP_NAME.SPACE, false, 80f, 3)]
	[InlineData(MAP_NAME.SUNSET, true, 44.9f, 0)]
	[InlineData(MAP_NAME.SUNSET, true, 45f, 1)]
	[InlineData(MAP_NAME.SPACE, true, 44.9f, 0)]
	public void StarsNeedMoreSecondsOnLaterMapsAndInEndless(MAP_NAME map, bool endless, float time, int stars)
	{
		Boot();
		Manager.MapController.CurrentMap = map;
		PDSaveManager.IsPlayingEndless = endless;
		Assert.Equal(stars, new LevelDifficulty().GetStarsWon(time));
	}

	// Three stars open the next map once; map 6 opens the endless mode (id 0).
	[Theory]
	[InlineData(MAP_NAME.SUNSET, 2, -1)]
	[InlineData(MAP_NAME.SUNSET, 3, 2)]
	[InlineData(MAP_NAME.MOUNTAIN, 5, 6)]
	[InlineData(MAP_NAME.SPACE, 3, 0)]
	public void ThreeStarsUnlockTheNextMapOnce(MAP_NAME map, int stars, int unlocked)
	{
		Boot();
		Manager.MapController.CurrentMap = map;
		List<int> events = new List<int>();
		EventManager.StartListening("MapUnlocked", e => events.Add(((MapUnlockedEvent)e).id));

		LevelDifficulty difficulty = new LevelDifficulty();
		difficulty.UnlockNextMapIfPossible(stars);
		difficulty.UnlockNextMapIfPossible(stars);
		Assert.Equal(unlocked < 0 ? new int[0] : new[] { unlocked }, events);
		Assert.Equal(unlocked < 0, Manager.MapController.IsMapLocked(GetMapName(GetMapId(map) + 1), unlocked == 0));
	}

	// The wait after a free gift grows with the gifts already given: 30 minutes, 2 hours, then a day.
	[Theory]
	[InlineData(1, 29, false)]
	[InlineData(1, 30, true)]
	[InlineData(2, 119, false)]
	[InlineData(2, 120, true)]
	[InlineData(3, 1439, false)]
	[InlineData(3, 1440, true)]
	[InlineData(0, 1440, true)]
	public void TheFreeGiftIsReadyAfterItsWait(int given, int minutesAgo, bool ready)
	{
		Boot();
		PDSaveManager.giftsAwarded = given;
		PDSaveManager.dateLastFreeGift = DateTime.Now.AddMinutes(-minutesAgo).AddSeconds(ready ? -1 : 1);
		Assert.Equal(ready, Manager.isGiftAvailable());
	}

	// A chest pays five coins; GREED pays every second one twice, GREED2 every one.
	[Theory]
	[InlineData(null, 5)]
	[InlineData(PowerupsController.POWERUPS.GREED, 7)]
	[InlineData(PowerupsController.POWERUPS.GREED2, 10)]
	public void AChestPaysFiveCoinsMoreWithGreed(PowerupsController.POWERUPS? greed, int coins)
	{
		StartPlaying(() => { if (greed.HasValue) PowerupsController.Instance.PurchasePowerupForCharacter(greed.Value); });
		CharacterControl.Instance.CurrentCharacter.MakeInvincible();
		StepOn(Game.LandObjectChest);
		Run("wait 2");
		Assert.Equal(coins, PDSaveManager.Coins);
	}

	// A hit takes one life and makes the player invincible for a while; the skull's fire and the
	// eye's laser take every life; the shield takes the hit.
	[Theory]
	[InlineData(null, "DodgeCollided", 2)]
	[InlineData(null, "AwardSpikes", 2)]
	[InlineData(null, "AwardLaser", 0)]
	[InlineData("AwardSkull", "DodgeCollided", 0)]
	[InlineData("AwardShield", "AwardLaser", 3)]
	[InlineData("AwardShield", "DodgeCollided", 3)]
	public void AHitTakesOneLifeOrAllOfThem(string before, string hit, int lives)
	{
		StartPlaying();
		if (before != null)
			Run("call EndlessDodge." + before);
		Run("call EndlessDodge." + hit);

		Assert.Equal(lives, Game.CharacterCurrentLives);
		Assert.Equal(lives == 0, Game.isGameOver);
		Assert.Equal(lives == 2, CharacterControl.Instance.CurrentCharacter.IsInvincible);
	}

	// Hops stay on the 3x3 grid; on the mountain two edges are blocked both ways.
	[Theory]
	[InlineData(1, "left left", 1, 2)]
	[InlineData(1, "up up", 2, 1)]
	[InlineData(1, "right down down", 3, 3)]
	[InlineData(5, "up left", 2, 1)]
	[InlineData(5, "up right", 3, 1)]
	[InlineData(5, "down right", 2, 3)]
	[InlineData(5, "right down left", 3, 3)]
	public void HopsStayOnTheGridAndMountainEdgesBlock(int map, string swipes, int x, int y)
	{
		StartPlaying(() => { PDSaveManager.LastBackgroundId = map; PDSaveManager.isMap5Locked = false; });
		Assert.Equal(GetMapName(map), Manager.MapController.CurrentMap);
		CharacterControl.Instance.CurrentCharacter.MakeInvincible();
		foreach (string swipe in swipes.Split(' '))
			Run("swipe " + swipe, "wait 0.5");
		Assert.Equal(new Vector2(x, y), Game.currentSquare);
	}

	// Desert spikes come up under a player who stays after a hop; a forest pit kills one who hops
	// onto it; LEVITATION keeps off both.
	[Theory]
	[InlineData(3, false, 2)]
	[InlineData(3, true, 3)]
	[InlineData(4, false, 0)]
	[InlineData(4, true, 3)]
	public void LandHazardsHurtUnlessLevitating(int map, bool levitation, int lives)
	{
		StartPlaying(() =>
		{
			PDSaveManager.LastBackgroundId = map;
			PDSaveManager.isMap3Locked = false;
			PDSaveManager.isMap4Locked = map == 3;
			if (levitation)
				PowerupsController.Instance.PurchasePowerupForCharacter(PowerupsController.POWERUPS.LEVITATION);
		});
		Assert.Equal(GetMapName(map), Manager.MapController.CurrentMap);
		CharacterControl.Instance.CurrentCharacter.MakeInvincible();
		Run("wait 8.5");
		Vector2 pit = map == 4 ? Game.currentSquareForestLavaOpen : new Vector2(1, 2);
		Run("swipe " + (pit.x < 2 ? "left" : "right"), "wait 0.4");
		if (pit.y != 2)
			Run("swipe " + (pit.y < 2 ? "up" : "down"), "wait 0.4");
		Run("wait 2");
		Assert.Equal(lives, Game.CharacterCurrentLives);
	}

	// Powerups bought for the character: an extra life, a head start, a guard against a bad pick-up.
	[Theory]
	[InlineData(PowerupsController.POWERUPS.TOUGHNESS, 4, 0, null, null)]
	[InlineData(PowerupsController.POWERUPS.RUNNER, 3, 60, null, null)]
	[InlineData(PowerupsController.POWERUPS.RUNNER2, 3, 120, null, null)]
	[InlineData(PowerupsController.POWERUPS.UNDEAD, 3, 0, "LandObjectPoisonShroom", "gotFire")]
	[InlineData(PowerupsController.POWERUPS.DRAGONBLOOD, 3, 0, "LandObjectCold", "gotCold")]
	[InlineData(PowerupsController.POWERUPS.PACIFIST, 3, 0, "LandObjectBoost", "gotBoost")]
	public void PowerupsChangeTheRun(PowerupsController.POWERUPS powerup, int lives, int headStart, string pickUp, string effect)
	{
		StartPlaying(() => PowerupsController.Instance.PurchasePowerupForCharacter(powerup));
		Assert.Equal(lives, Game.CharacterTotalLives);
		Assert.InRange(Game.timer, headStart, headStart + 1);
		if (pickUp != null)
		{
			StepOn((LandObject)typeof(EndlessDodge).GetField(pickUp).GetValue(Game));
			Assert.False((bool)typeof(EndlessDodge).GetField(effect).GetValue(Game));
		}
	}

	[Fact]
	public void SavedProgressComesBackOnTheNextStart()
	{
		DateTime gift = new DateTime(2024, 5, 6, 7, 8, 9);
		Saved(() =>
		{
			PDSaveManager.Coins = 1234;
			PDSaveManager.LastPlayer = CharacterControl.CHARACTERS.JERI;
			PDSaveManager.isMap3Locked = false;
			PDSaveManager.map3Stars = 4;
			PDSaveManager.topTimeMapDesert = 12.349f;
			PDSaveManager.dateLastFreeGift = gift;
			PDSaveManager.giftsAwarded = 2;
			PDSaveManager.winAPrizeTimesUsedTotal = 1;
		});
		Assert.Equal(1234, PDSaveManager.Coins);
		Assert.Equal(CharacterControl.CHARACTERS.JERI, PDSaveManager.LastPlayer);
		Assert.False(PDSaveManager.isMap3Locked);
		Assert.True(PDSaveManager.isMap4Locked);
		Assert.Equal(4, PDSaveManager.map3Stars);
		Assert.Equal(12.34f, PDSaveManager.topTimeMapDesert);
		Assert.Equal(gift, PDSaveManager.dateLastFreeGift);
		Assert.Equal(2, PDSaveManager.giftsAwarded);
		Assert.Equal(200, Manager.CostWinAPrize);
	}

	// Saves of an older data version are wiped on start; the current version and fresh saves stay.
	[Theory]
	[InlineData(46, 0)]
	[InlineData(47, 500)]
	[InlineData(null, 500)]
	public void AnOlderDataVersionWipesTheSave(int? version, int coins)
	{
		Saved(() =>
		{
			PDSaveManager.Coins = 500;
			if (version.HasValue)
				PlayerPrefs.SetInt("dataVersion", version.Value);
		});
		Assert.Equal(coins, PDSaveManager.Coins);
		Assert.Equal(version.HasValue ? 47 : 0, PlayerPrefs.GetInt("dataVersion"));
	}

	// A pack bought in the coins popup credits nothing while unpaid, and its coins once the
	// market reports the purchase.
	[Theory]
	[InlineData(1, 250)]
	[InlineData(2, 1000)]
	[InlineData(3, 2500)]
	[InlineData(4, 6000)]
	[InlineData(5, 15000)]
	public void ACoinPackCreditsOnlyAPaidPurchase(int option, int coins)
	{
		Boot();
		Run("call PixelDodgeManager.ShowPurchaseCoinsUI", "wait 1", "call StorePurchaseCoinsUI.PurchaseOption " + option, "wait 1");
		Assert.Equal(0, PDSaveManager.Coins);

		StoreEvents.RaiseMarketPurchase(new PDStoreAsset().GetGoods()[option - 1], "", new Dictionary<string, string>());
		Assert.Equal(coins, PDSaveManager.Coins);
		Assert.Equal(coins, PDSaveManager.totalCoinsPurchased);
		Boot();
		Assert.Equal(coins, PDSaveManager.Coins);
	}

	// Short of coins, a character or a powerup opens the coin packs and buys nothing.
	[Theory]
	[InlineData("call StoreUINew.NextCharacterLeft", "call StoreUINew.PurchaseCharacter")]
	[InlineData("wait 0.1", "call StoreUINew.PurchasePowerup 1")]
	public void ShortOfCoinsTheStoreOpensTheCoinPacks(string choose, string buy)
	{
		Saved(() => PDSaveManager.Coins = 99);
		Run("call PixelDodgeManager.ShowStore", "wait 0.5", choose, "wait 0.5", buy, "wait 1");
		Assert.True(Manager.PurchaseCoinsUI.Veil.gameObject.activeSelf);
		Assert.Equal(99, PDSaveManager.Coins);
		Assert.False(CharacterControl.Instance.IsCharacterUNLocked(CharacterControl.CHARACTERS.RAPTOR));
		Assert.Empty(PowerupsController.Instance.PowerupsForCurrentCharacter);
	}

	// A mission counts only its own events; reaching its goal makes it collectable and the next
	// mission current; collecting resets the count.
	[Fact]
	public void AMissionCompletesOnItsOwnEventsAndIsCollectedOnce()
	{
		Boot();
		MissionManager missions = MissionManager.Instance;
		MissionV2 first = missions.CurrentMission;
		string own = MissionEvent(first.MissionType);
		string other = MissionEvent(first.MissionType == MissionV2.MISSION_TYPE.COINS ? MissionV2.MISSION_TYPE.DODGES : MissionV2.MISSION_TYPE.COINS);

		EventManager.TriggerEvent(other, new PDGameCoinEvent { amount = first.MissionGold });
		EventManager.TriggerEvent(own, new PDGameCoinEvent { amount = first.MissionGold - 1 });
		Assert.False(missions.IsMissionToCollect());
		EventManager.TriggerEvent(own, new PDGameCoinEvent { amount = 1 });
		Assert.True(missions.IsMissionToCollect());
		Assert.Same(first, missions.WonMission);
		Assert.NotSame(first, missions.CurrentMission);

		missions.CollectMission();
		Assert.False(missions.IsMissionToCollect());
		Assert.Equal(0, PDSaveManager.currentMissionGoldCount);
		Assert.Equal(1, PlayerPrefs.GetInt("Mission" + first.MissionId + "_WasRewardCollected"));

		// A count past the goal completes only the current mission.
		MissionV2 second = missions.CurrentMission;
		EventManager.TriggerEvent(MissionEvent(second.MissionType), new PDGameCoinEvent { amount = 2 * second.MissionGold });
		Assert.True(missions.IsMissionToCollect());
		Assert.False(missions.CurrentMission.IsCompleted);

		// The last mission, once collected, is not won again, and events after it are ignored.
		Saved(() => { foreach (MissionV2 m in MissionManager.Instance.AvailableMissions.SkipLast(1)) { m.IsCompleted = m.WasRewardCollected = true; m.SaveMissionData(); } });
		missions = MissionManager.Instance;
		MissionV2 last = missions.CurrentMission;
		EventManager.TriggerEvent(MissionEvent(last.MissionType), new PDGameCoinEvent { amount = last.MissionGold });
		Assert.True(missions.IsMissionToCollect());
		missions.CollectMission();
		EventManager.TriggerEvent(MissionEvent(last.MissionType), new PDGameCoinEvent { amount = last.MissionGold });
		Assert.False(missions.IsMissionToCollect());
	}

	// The friends' banner ranks everyone by time and keeps five around the player: two on each side,
	// shifted at either end.
	[Theory]
	[InlineData(20, "12 27", "12 20 27")]
	[InlineData(0, "5 10 15 20 25 30", "0 5 10 15 20")]
	[InlineData(17, "5 10 15 20 25 30", "10 15 17 20 25")]
	[InlineData(40, "5 10 15 20 25 30", "15 20 25 30 40")]
	public void TheFriendsBannerRanksAroundThePlayer(int mine, string friends, string shown)
	{
		string me = "r" + Guid.NewGuid().ToString("N");
		string[] times = friends.Split(' ');
		for (int i = 0; i < times.Length; i++)
			Scores.Put(me + i, int.Parse(times[i]));
		LogInAs(me, times.Length);
		Seen(() => PDSaveManager.topTimeMapSunset = mine);
		Run("call PixelDodgeManager.ShowSettings", "wait 0.5", "call SettingsButtonFacebook.Toggle", "wait 0.5");
		WaitFor(() => FacebookController.Instance.FacebookFriends != null && FacebookController.Instance.FacebookFriends.All(f => f.Scores != null));
		Run("call PixelDodgeManager.HideSettings", "wait 0.5", "call MainMenuUI.TapToStart", "wait 0.3", "call EndlessDodge.GameOver", "wait 8");
		Run("call FacebookBannerTrack.Connect", "wait 0.5");
		FacebookBannerTrack banner = BannerSystem.Instance.BannerBottomFacebook;
		Assert.Equal(shown, string.Join(" ", banner.FriendBoxes.Where(b => b.gameObject.activeSelf).Select(b => b.GetChild(2).GetComponent<UnityEngine.UI.Text>().text)));
	}

	static string MissionEvent(MissionV2.MISSION_TYPE type)
	{
		switch (type)
		{
			case MissionV2.MISSION_TYPE.COINS: return "MissionCoinReceived";
			case MissionV2.MISSION_TYPE.DODGES: return "MissionDodgeReceived";
			case MissionV2.MISSION_TYPE.HEARTS: return "MissionHeartReceived";
			case MissionV2.MISSION_TYPE.GOLD_MUSHROOM: return "MissionGoldShroomReceived";
			case MissionV2.MISSION_TYPE.PORTALS: return "MissionPortalReceived";
			case MissionV2.MISSION_TYPE.BAD_MUSHROOM: return "MissionBadShroomReceived";
			case MissionV2.MISSION_TYPE.SHIELD: return "MissionShieldReceived";
			case MissionV2.MISSION_TYPE.CHESTS: return "MissionChestReceived";
			default: return "MissionFreezeReceived";
		}
	}
}
