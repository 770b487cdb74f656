/*
 * Holds gameplay counters as static fields and persists them in PlayerPrefs, with one integer key
 * per field named the same as the field. On a first run, detected by the absence of the
 * CoinsPerGame key, Load saves the current values first so that every key exists, then reads all
 * of them back. ResetGameStats clears only the per-game counters and leaves the totals intact.
 * ReportAll calls ReportPerGame and then ReportTotals.
 */
using UnityEngine;
public class EventTracker : MonoBehaviour {
	/// <summary>
	/// Static, so the whole game shares one set of values; they outlast scene loads but start at
	/// zero on each launch until Load runs.
	/// </summary>
	public static int TotalCoinsPickedUp;
	public static int CoinsPerGame;
	public static int PortalsPerGame;  
	public static int MissionsCompleted; 
	public static int BestTime; 
	public static int DodgeMovesTotal; 
	public static int DodgeMovesPerGame;

	public static int HeartsPickedTotal;
	public static int HeartsPickedPerGame;

	public static int HeartsLostPerGame;
	public static int HeartsLostTotal;

	public static int PortalsMissedTotal;
	public static int PortalsUsedTotal;

	public static int CoinsNotPickedPerGame;
	public static int CoinsNotPickedTotal;

	public static int VideosPlayedTotal;
	public static int ContinuesUsed;
	public static int ContinuesPresented;
	public static int VideosPlayedForCoins;

	public static int CharactersWonByPrize;
	public static int WinPrizePresented;
	public static int WinPrizeLost;
	public static int WinPrizeWin;

	public static int VideosPlayedForDoubleCoinFreeGift;
	public static int VideosPlayedForDoubleCoinQuest;
	public static int TotalTimePlayed;
	public static int CharactersPurchased;
	public static int ShareUsed;
	public static int LastPlayedTime;

	/// <summary>
	/// Clears the six per-game counters and keeps every total and other figure. The zeroes reach
	/// storage only on the next Save.
	/// </summary>
	public static void ResetGameStats() {
		CoinsPerGame = 0;
		PortalsPerGame = 0;
		DodgeMovesPerGame = 0;
		HeartsPickedPerGame = 0;
		HeartsLostPerGame = 0;
		CoinsNotPickedPerGame = 0;
	}
	public static void ReportCharacterPlayed(string chr) {
		
	}
	public static void ReportAll() {
		ReportPerGame();
		ReportTotals();
	}
	public static void ReportPerGame() {
		
	}
	public static void ReportTotals() {
		
	}

	/// <summary>
	/// Writes all 29 counters, per-game ones included, under keys equal to their field names. A key
	/// spelled differently here and in Load would always read back as 0.
	/// </summary>
	public static void Save() {
		// SetInt records the value in PlayerPrefs; this method does not itself call
		// PlayerPrefs.Save.
		PlayerPrefs.SetInt("TotalCoinsPickedUp", EventTracker.TotalCoinsPickedUp);
		PlayerPrefs.SetInt("CoinsPerGame", EventTracker.CoinsPerGame);
		PlayerPrefs.SetInt("PortalsPerGame", EventTracker.PortalsPerGame);
		PlayerPrefs.SetInt("MissionsCompleted", EventTracker.MissionsCompleted);
		PlayerPrefs.SetInt("BestTime", EventTracker.BestTime);
		PlayerPrefs.SetInt("DodgeMovesTotal", EventTracker.DodgeMovesTotal);
		PlayerPrefs.SetInt("DodgeMovesPerGame", EventTracker.DodgeMovesPerGame);
		PlayerPrefs.SetInt("HeartsPickedTotal", EventTracker.HeartsPickedTotal);
		PlayerPrefs.SetInt("HeartsPickedPerGame", EventTracker.HeartsPickedPerGame);
		PlayerPrefs.SetInt("HeartsLostPerGame", EventTracker.HeartsLostPerGame);
		PlayerPrefs.SetInt("HeartsLostTotal", EventTracker.HeartsLostTotal);
		PlayerPrefs.SetInt("PortalsMissedTotal", EventTracker.PortalsMissedTotal);
		PlayerPrefs.SetInt("PortalsUsedTotal", EventTracker.PortalsUsedTotal);
		PlayerPrefs.SetInt("CoinsNotPickedPerGame", EventTracker.CoinsNotPickedPerGame);
		PlayerPrefs.SetInt("CoinsNotPickedTotal", EventTracker.CoinsNotPickedTotal);

		PlayerPrefs.SetInt("VideosPlayedTotal", EventTracker.VideosPlayedTotal);
		PlayerPrefs.SetInt("ContinuesUsed", EventTracker.ContinuesUsed);
		PlayerPrefs.SetInt("ContinuesPresented", EventTracker.ContinuesPresented);
		PlayerPrefs.SetInt("VideosPlayedForCoins", EventTracker.VideosPlayedForCoins);

		PlayerPrefs.SetInt("CharactersWonByPrize", EventTracker.CharactersWonByPrize);
		PlayerPrefs.SetInt("WinPrizePresented", EventTracker.WinPrizePresented);
		PlayerPrefs.SetInt("WinPrizeLost", EventTracker.WinPrizeLost);
		PlayerPrefs.SetInt("WinPrizeWin", EventTracker.WinPrizeWin);
	
		PlayerPrefs.SetInt("VideosPlayedForDoubleCoinFreeGift", EventTracker.VideosPlayedForDoubleCoinFreeGift);
		PlayerPrefs.SetInt("VideosPlayedForDoubleCoinQuest", EventTracker.VideosPlayedForDoubleCoinQuest);
		PlayerPrefs.SetInt("TotalTimePlayed", EventTracker.TotalTimePlayed);
		PlayerPrefs.SetInt("CharactersPurchased", EventTracker.CharactersPurchased);
		PlayerPrefs.SetInt("ShareUsed", EventTracker.ShareUsed);
		PlayerPrefs.SetInt("LastPlayedTime", EventTracker.LastPlayedTime);
	}
	public static void Load() {
		// Only CoinsPerGame is checked; if it exists but another key does not, GetInt returns 0
		// for the missing one.
		if(!PlayerPrefs.HasKey("CoinsPerGame")) { 
			// On a first run this stores the in-memory values, which are still the zero defaults
			// unless something set them before Load.
			Save();
		}
		// Overwrites every in-memory counter, so changes made before Load and never saved are
		// lost.
		EventTracker.TotalCoinsPickedUp = PlayerPrefs.GetInt("TotalCoinsPickedUp");
		EventTracker.CoinsPerGame = PlayerPrefs.GetInt("CoinsPerGame");
		EventTracker.PortalsPerGame = PlayerPrefs.GetInt("PortalsPerGame");
		EventTracker.MissionsCompleted = PlayerPrefs.GetInt("MissionsCompleted");
		EventTracker.BestTime = PlayerPrefs.GetInt("BestTime");
		EventTracker.DodgeMovesTotal = PlayerPrefs.GetInt("DodgeMovesTotal");
		EventTracker.DodgeMovesPerGame = PlayerPrefs.GetInt("DodgeMovesPerGame");
		EventTracker.HeartsPickedTotal = PlayerPrefs.GetInt("HeartsPickedTotal");
		EventTracker.HeartsPickedPerGame = PlayerPrefs.GetInt("HeartsPickedPerGame");
		EventTracker.HeartsLostPerGame = PlayerPrefs.GetInt("HeartsLostPerGame");
		EventTracker.HeartsLostTotal = PlayerPrefs.GetInt("HeartsLostTotal");
		EventTracker.PortalsMissedTotal = PlayerPrefs.GetInt("PortalsMissedTotal");
		EventTracker.PortalsUsedTotal = PlayerPrefs.GetInt("PortalsUsedTotal");
		EventTracker.CoinsNotPickedPerGame = PlayerPrefs.GetInt("CoinsNotPickedPerGame");
		EventTracker.CoinsNotPickedTotal = PlayerPrefs.GetInt("CoinsNotPickedTotal");

		EventTracker.VideosPlayedTotal = PlayerPrefs.GetInt("VideosPlayedTotal");
		EventTracker.ContinuesUsed= PlayerPrefs.GetInt("ContinuesUsed");
		EventTracker.ContinuesPresented = PlayerPrefs.GetInt("ContinuesPresented");
		EventTracker.VideosPlayedForCoins = PlayerPrefs.GetInt("VideosPlayedForCoins");

		EventTracker.CharactersWonByPrize = PlayerPrefs.GetInt("CharactersWonByPrize");
		EventTracker.WinPrizePresented = PlayerPrefs.GetInt("WinPrizePresented");
		EventTracker.WinPrizeLost = PlayerPrefs.GetInt("WinPrizeLost");
		EventTracker.WinPrizeWin = PlayerPrefs.GetInt("WinPrizeWin");
	
		EventTracker.VideosPlayedForDoubleCoinFreeGift = PlayerPrefs.GetInt("VideosPlayedForDoubleCoinFreeGift");
		EventTracker.VideosPlayedForDoubleCoinQuest = PlayerPrefs.GetInt("VideosPlayedForDoubleCoinQuest");
		EventTracker.TotalTimePlayed = PlayerPrefs.GetInt("TotalTimePlayed");
		EventTracker.CharactersPurchased = PlayerPrefs.GetInt("CharactersPurchased");
		EventTracker.ShareUsed = PlayerPrefs.GetInt("ShareUsed");
		EventTracker.LastPlayedTime = PlayerPrefs.GetInt("LastPlayedTime");
	}
}
