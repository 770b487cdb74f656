/*
 * Keeps the player's progress, settings and counters in public static fields that other code reads
 * and changes directly, and copies them to and from Unity PlayerPrefs. LoadData overwrites every
 * field from storage; on a fresh install it first stamps both dates and calls SaveData, so the
 * field initializers become the stored defaults. SaveData writes every field and then flushes with
 * PlayerPrefs.Save, so in-memory changes last only once it runs. Booleans are stored as 1/0 ints,
 * dates as tick strings and top times as whole hundredths. SaveStarsIfMoreStars raises a map's
 * best star count in memory only.
 */
using System;
using static CharacterControl;
using UnityEngine;

public class PDSaveManager
{
    public static int Coins;
    /// <summary>
    /// This initializer reaches storage only through the first-run SaveData; after that, loads take
    /// whatever was stored.
    /// </summary>
    public static int LastBackgroundId = 1;
    public static bool IsPlayingEndless;
    public static CHARACTERS LastPlayer;
    public static DateTime dateLastSessionStart;
    public static DateTime dateLastFreeGift;
    public static int giftsAwarded;
    /// <summary>
    /// Starts enabled because the first-run save writes 1 before LoadData reads the key back.
    /// </summary>
    public static int notificationEnabled = 1;
    public static int mute;
    public static int sound;
    public static int help;
    public static int loopsToMaps;
    public static int handicapLevel;
    /// <summary>
    /// Maps 2 to 6 and the universal map start locked, and the first-run save stores them as 1; map
    /// 1 has no lock flag.
    /// </summary>
    public static bool isMap2Locked = true;
    public static bool isMap3Locked = true;
    public static bool isMap4Locked = true;
    public static bool isMap5Locked = true;
    public static bool isMap6Locked = true;
    public static bool isMapUniversalLocked = true;
    public static int map1Stars = 0;
    public static int map2Stars = 0;
    public static int map3Stars = 0;
    public static int map4Stars = 0;
    public static int map5Stars = 0;
    public static int map6Stars = 0;
    public static int mapUniversalStars = 0;
    /// <summary>
    /// Best times are kept as floats in memory but stored as int hundredths, so only two decimal
    /// places survive a save and load.
    /// </summary>
    public static float topTimeMapSunset = 0;
    public static float topTimeMapCity = 0;
    public static float topTimeMapDesert = 0;
    public static float topTimeMapForest = 0;
    public static float topTimeMapMountain = 0;
    public static float topTimeMapSpace = 0;
    public static float topTimeMapUniversal = 0;
    public static int showedTutorialSwipe;
    public static int showedTutorialCity;
    public static int showedTutorialDesert;
    public static int showedTutorialForest;
    public static int showedTutorialMountain;
    public static int showedTutorialSpace;
    public static int showedTutorialUniversal;
    public static int showedTutorialStars;
    public static bool isRated;
    public static int gamesPlayedTotal;
    public static int charactersAwarded;
    public static int prizedUnlocked;
    public static int prizedCoinsTotal;
    public static int totalCoinsPurchased;
    public static int totalExpendedInPowerups;
    public static int totalExpendedInCharactersDirectly;
    public static int totalExpendedInGumballMachine;
    public static int currentMissionGoldCount;
    public static int winAPrizeTimesUsedTotal;
    public static int deflectedFireballs;
    public static int iceAndNoHits;

    /// <summary>
    /// Overwrites every static field with the stored value, so any unsaved in-memory change is
    /// lost; call it before other code reads the fields.
    /// </summary>
    public static void LoadData()
    {
		// First run special code
		if (!PlayerPrefs.HasKey("dateLastSessionStart"))
		{
			dateLastSessionStart = UnbiasedTime.Instance.Now();
			dateLastFreeGift = UnbiasedTime.Instance.Now();
            // PlayerPrefs.GetInt returns 0 for a missing key, so without this seeding save the
            // maps would load unlocked and LastBackgroundId and notificationEnabled would load as
            // 0.
            SaveData();
		}
		else
		{
			// Dates come back from the tick strings SaveData writes; Convert.ToInt64 throws if a
			// stored string is not a number.
			dateLastSessionStart = new DateTime(Convert.ToInt64(PlayerPrefs.GetString("dateLastSessionStart")));
			dateLastFreeGift = new DateTime(Convert.ToInt64(PlayerPrefs.GetString("dateLastFreeGift")));
		}
		
        Coins = PlayerPrefs.GetInt("Coins");
        LastBackgroundId = PlayerPrefs.GetInt("LastBackgroundId");

        // The first-run save already writes LastPlayer, holding the enum's zero value, so JERRY is
        // used only when the date key exists without this one; Enum.Parse ignores case but throws
        // on a name that is not a member.
        if (PlayerPrefs.HasKey("LastPlayer"))
        {
            LastPlayer = (CHARACTERS)Enum.Parse(typeof(CHARACTERS), PlayerPrefs.GetString("LastPlayer"), true);
        }
        else
        {
            LastPlayer = CHARACTERS.JERRY;
        }

        notificationEnabled = PlayerPrefs.GetInt("notificationEnabled");
        prizedUnlocked = PlayerPrefs.GetInt("prizedUnlocked");
        loopsToMaps = PlayerPrefs.GetInt("loopsToMaps");
        handicapLevel = PlayerPrefs.GetInt("handicapLevel");
        map1Stars = PlayerPrefs.GetInt("map1Stars");
        map2Stars = PlayerPrefs.GetInt("map2Stars");
        map3Stars = PlayerPrefs.GetInt("map3Stars");
        map4Stars = PlayerPrefs.GetInt("map4Stars");
        map5Stars = PlayerPrefs.GetInt("map5Stars");
        map6Stars = PlayerPrefs.GetInt("map6Stars");
        mapUniversalStars = PlayerPrefs.GetInt("mapUniversalStars");

        // Only a stored 1 reads as locked; any other value, including a missing key, unlocks the
        // map.
        isMap2Locked = PlayerPrefs.GetInt("isMap2Locked") == 1;
        isMap3Locked = PlayerPrefs.GetInt("isMap3Locked") == 1;
        isMap4Locked = PlayerPrefs.GetInt("isMap4Locked") == 1;
        isMap5Locked = PlayerPrefs.GetInt("isMap5Locked") == 1;
        isMap6Locked = PlayerPrefs.GetInt("isMap6Locked") == 1;
        isMapUniversalLocked = PlayerPrefs.GetInt("isMapUniversalLocked") == 1;

        IsPlayingEndless = PlayerPrefs.GetInt("IsPlayingEndless") == 1;
        isRated = PlayerPrefs.GetInt("isRated") == 1;

        // Dividing by 100f undoes the scaling in SaveData: a stored 1234 loads as 12.34.
        topTimeMapSunset = PlayerPrefs.GetInt("topTimeMapSunset") / 100f;
        topTimeMapCity = PlayerPrefs.GetInt("topTimeMapCity") / 100f;
        topTimeMapDesert = PlayerPrefs.GetInt("topTimeMapDesert") / 100f;
        topTimeMapForest = PlayerPrefs.GetInt("topTimeMapForest") / 100f;
        topTimeMapMountain = PlayerPrefs.GetInt("topTimeMapMountain") / 100f;
        topTimeMapSpace = PlayerPrefs.GetInt("topTimeMapSpace") / 100f;
        topTimeMapUniversal = PlayerPrefs.GetInt("topTimeMapUniversal") / 100f;

        showedTutorialCity = PlayerPrefs.GetInt("showedTutorialCity");
        showedTutorialDesert = PlayerPrefs.GetInt("showedTutorialDesert");
        showedTutorialForest = PlayerPrefs.GetInt("showedTutorialForest");
        showedTutorialMountain = PlayerPrefs.GetInt("showedTutorialMountain");
        showedTutorialSpace = PlayerPrefs.GetInt("showedTutorialSpace");
        showedTutorialSwipe = PlayerPrefs.GetInt("showedTutorialSwipe");
        showedTutorialUniversal = PlayerPrefs.GetInt("showedTutorialUniversal");
        showedTutorialStars = PlayerPrefs.GetInt("showedTutorialStars");
        currentMissionGoldCount = PlayerPrefs.GetInt("currentMissionGoldCount");

        gamesPlayedTotal = PlayerPrefs.GetInt("gamesPlayedTotal");
        charactersAwarded = PlayerPrefs.GetInt("charactersAwarded");
        prizedCoinsTotal = PlayerPrefs.GetInt("prizedCoinsTotal");
        // The keys "Mute" and "GiftsAwarded" differ in case from their fields; they must match
        // SaveData exactly, or a renamed key leaves earlier saves unread.
        mute = PlayerPrefs.GetInt("Mute");
        sound = PlayerPrefs.GetInt("sound");
        help = PlayerPrefs.GetInt("help");
        giftsAwarded = PlayerPrefs.GetInt("GiftsAwarded");
        totalCoinsPurchased = PlayerPrefs.GetInt("totalCoinsPurchased");
        totalExpendedInCharactersDirectly = PlayerPrefs.GetInt("totalExpendedInCharactersDirectly");
        totalExpendedInPowerups = PlayerPrefs.GetInt("totalExpendedInPowerups");

        totalExpendedInGumballMachine = PlayerPrefs.GetInt("totalExpendedInGumballMachine");
    
        winAPrizeTimesUsedTotal = PlayerPrefs.GetInt("winAPrizeTimesUsedTotal");
        
        iceAndNoHits = PlayerPrefs.GetInt("iceAndNoHits");
        deflectedFireballs = PlayerPrefs.GetInt("deflectedFireballs");
    }



    /// <summary>
    /// Writes every field under fixed keys, replacing whatever those keys held before.
    /// </summary>
    public static void SaveData()
    {
        PlayerPrefs.SetInt("Coins", Coins);
        PlayerPrefs.SetInt("LastBackgroundId", LastBackgroundId);

        PlayerPrefs.SetInt("IsPlayingEndless", IsPlayingEndless ? 1 : 0);
        // The enum member's name is stored, so renaming a member makes Enum.Parse in LoadData
        // throw on older saves.
        PlayerPrefs.SetString("LastPlayer", LastPlayer.ToString());
        // PlayerPrefs has no long or date type, so ticks go in as strings; the DateTime kind is
        // not stored and comes back Unspecified.
        PlayerPrefs.SetString("dateLastSessionStart", dateLastSessionStart.Ticks.ToString());
        PlayerPrefs.SetString("dateLastFreeGift", dateLastFreeGift.Ticks.ToString());

        PlayerPrefs.SetInt("GiftsAwarded", giftsAwarded);

        PlayerPrefs.SetInt("Mute", mute);
        PlayerPrefs.SetInt("sound", sound);
        PlayerPrefs.SetInt("help", help);
        PlayerPrefs.SetInt("notificationEnabled", notificationEnabled);
        PlayerPrefs.SetInt("prizedUnlocked", prizedUnlocked);
        PlayerPrefs.SetInt("loopsToMaps", loopsToMaps);
        PlayerPrefs.SetInt("handicapLevel", handicapLevel);

        PlayerPrefs.SetInt("isMap2Locked", isMap2Locked ? 1 : 0);
        PlayerPrefs.SetInt("isMap3Locked", isMap3Locked ? 1 : 0);
        PlayerPrefs.SetInt("isMap4Locked", isMap4Locked ? 1 : 0);
        PlayerPrefs.SetInt("isMap5Locked", isMap5Locked ? 1 : 0);
        PlayerPrefs.SetInt("isMap6Locked", isMap6Locked ? 1 : 0);
        PlayerPrefs.SetInt("isMapUniversalLocked", isMapUniversalLocked ? 1 : 0);

        PlayerPrefs.SetInt("map1Stars", map1Stars);
        PlayerPrefs.SetInt("map2Stars", map2Stars);
        PlayerPrefs.SetInt("map3Stars", map3Stars);
        PlayerPrefs.SetInt("map4Stars", map4Stars);
        PlayerPrefs.SetInt("map5Stars", map5Stars);
        PlayerPrefs.SetInt("map6Stars", map6Stars);
        PlayerPrefs.SetInt("mapUniversalStars", mapUniversalStars);

        // The cast truncates rather than rounds: 12.345 becomes 1234.5, is stored as 1234 and
        // reloads as 12.34.
        PlayerPrefs.SetInt("topTimeMapSunset", (int)(topTimeMapSunset*100));
        PlayerPrefs.SetInt("topTimeMapCity", (int)(topTimeMapCity*100));
        PlayerPrefs.SetInt("topTimeMapDesert", (int)(topTimeMapDesert*100));
        PlayerPrefs.SetInt("topTimeMapForest", (int)(topTimeMapForest*100));
        PlayerPrefs.SetInt("topTimeMapMountain", (int)(topTimeMapMountain*100));
        PlayerPrefs.SetInt("topTimeMapSpace", (int)(topTimeMapSpace*100));
        PlayerPrefs.SetInt("topTimeMapUniversal", (int)(topTimeMapUniversal*100));

        PlayerPrefs.SetInt("showedTutorialCity", showedTutorialCity);
        PlayerPrefs.SetInt("showedTutorialDesert", showedTutorialDesert);
        PlayerPrefs.SetInt("showedTutorialForest", showedTutorialForest);
        PlayerPrefs.SetInt("showedTutorialMountain", showedTutorialMountain);
        PlayerPrefs.SetInt("showedTutorialSpace", showedTutorialSpace);
        PlayerPrefs.SetInt("showedTutorialSwipe", showedTutorialSwipe);
        PlayerPrefs.SetInt("showedTutorialUniversal", showedTutorialUniversal);
        PlayerPrefs.SetInt("showedTutorialStars", showedTutorialStars);

        PlayerPrefs.SetInt("isRated", isRated ? 1 : 0);

        PlayerPrefs.SetInt("gamesPlayedTotal", gamesPlayedTotal);
        PlayerPrefs.SetInt("charactersAwarded", charactersAwarded);
        PlayerPrefs.SetInt("prizedCoinsTotal", prizedCoinsTotal);
        PlayerPrefs.SetInt("currentMissionGoldCount", currentMissionGoldCount);

        PlayerPrefs.SetInt("totalCoinsPurchased", totalCoinsPurchased);
        PlayerPrefs.SetInt("totalExpendedInCharactersDirectly", totalExpendedInCharactersDirectly);
        PlayerPrefs.SetInt("totalExpendedInPowerups", totalExpendedInPowerups);
        
        PlayerPrefs.SetInt("winAPrizeTimesUsedTotal", winAPrizeTimesUsedTotal);
        PlayerPrefs.SetInt("totalExpendedInGumballMachine", totalExpendedInGumballMachine);

        PlayerPrefs.SetInt("deflectedFireballs", deflectedFireballs);
        PlayerPrefs.SetInt("iceAndNoHits", iceAndNoHits);

        // Commits the values to disk right away instead of waiting for Unity to write them on
        // exit.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Keeps the higher of the stored and new star counts for the given map; it does not call
    /// SaveData, so the caller must save for the result to last.
    /// </summary>
    public static void SaveStarsIfMoreStars(int stars, int map_id)
    {
        switch (map_id)
        {
            case 1:
                // With map3Stars at 3, passing 2 for map 3 leaves it at 3, while passing 5 raises
                // it to 5.
                map1Stars = stars > map1Stars ? stars : map1Stars;
                break;
            case 2:
                map2Stars = stars > map2Stars ? stars : map2Stars;
                break;
            case 3:
                map3Stars = stars > map3Stars ? stars : map3Stars;
                break;
            case 4:
                map4Stars = stars > map4Stars ? stars : map4Stars;
                break;
            case 5:
                map5Stars = stars > map5Stars ? stars : map5Stars;
                break;
            case 6:
                map6Stars = stars > map6Stars ? stars : map6Stars;
                break;
            // Any id outside 1 to 6, such as 0 or 7, updates the universal map's record.
            default:
                mapUniversalStars = stars > mapUniversalStars ? stars : mapUniversalStars;
                break;
        }
    }
}
