/*
 * Supplies the fixed identifier strings that the Google Play Games calls use when unlocking
 * achievements and posting scores. Achievements holds one read-only ID per achievement.
 * Leaderboards holds one ID per map plus a shared endless-mode board. GetLeaderboardIdByMapName
 * chooses among them, and PlayServices.ReportScore calls it with the current map and the endless
 * flag.
 */
using UnityEngine;

/// <summary>
/// Each getter returns a constant string literal, and callers pass it unchanged as the achievement
/// ID. PlayServices.UnlockAchievement reports it with progress 100, which unlocks it outright.
/// </summary>
public static class Achievements
{
    public static string TripUnknown { get { return "YOUR_ACHIEVEMENT_ID_TRIP_UNKNOWN"; } }
    public static string PortalTraveler { get { return "YOUR_ACHIEVEMENT_ID_PORTAL_TRAVELER"; } }
    public static string Jumper { get { return "YOUR_ACHIEVEMENT_ID_JUMPER"; } }
    public static string XDimension { get { return "YOUR_ACHIEVEMENT_ID_X_DIMENSION"; } }
    public static string The3Musketeers { get { return "YOUR_ACHIEVEMENT_ID_THE_3_MUSKETEERS"; } }
    public static string NiceSet { get { return "YOUR_ACHIEVEMENT_ID_NICE_SET"; } }
    public static string GreatTeam { get { return "YOUR_ACHIEVEMENT_ID_GREAT_TEAM"; } }
    public static string TheCollector { get { return "YOUR_ACHIEVEMENT_ID_THE_COLLECTOR"; } }
    public static string MoneyInThePocket { get { return "YOUR_ACHIEVEMENT_ID_MONEY_IN_THE_POCKET"; } }
    public static string GoldRush { get { return "YOUR_ACHIEVEMENT_ID_GOLD_RUSH"; } }
    public static string RichieRich { get { return "YOUR_ACHIEVEMENT_ID_RICHIE_RICH"; } }
    public static string Magnate { get { return "YOUR_ACHIEVEMENT_ID_MAGNATE"; } }
    public static string SocialDodger { get { return "YOUR_ACHIEVEMENT_ID_SOCIAL_DODGER"; } }
    public static string Documentalist { get { return "YOUR_ACHIEVEMENT_ID_DOCUMENTALIST"; } }
    public static string Explorer { get { return "YOUR_ACHIEVEMENT_ID_EXPLORER"; } }
    public static string Experienced { get { return "YOUR_ACHIEVEMENT_ID_EXPERIENCED"; } }
    public static string Wise { get { return "YOUR_ACHIEVEMENT_ID_WISE"; } }
    public static string Conqueror { get { return "YOUR_ACHIEVEMENT_ID_CONQUEROR"; } }
    public static string ThreeMaries { get { return "YOUR_ACHIEVEMENT_ID_THREE_MARIES"; } }
    public static string Runner { get { return "YOUR_ACHIEVEMENT_ID_RUNNER"; } }
    public static string MasterDodger { get { return "YOUR_ACHIEVEMENT_ID_MASTER_DODGER"; } }
    public static string LegendaryDodger { get { return "YOUR_ACHIEVEMENT_ID_LEGENDARY_DODGER"; } }
    /// <summary>
    /// The property name and the ID text spell the word differently, so code must refer to the
    /// property exactly as it is spelled here.
    /// </summary>
    public static string FrecuentFlyer { get { return "YOUR_ACHIEVEMENT_ID_FREQUENT_FLYER"; } }
    public static string Globetrotter { get { return "YOUR_ACHIEVEMENT_ID_GLOBETROTTER"; } }
    public static string Deflector { get { return "YOUR_ACHIEVEMENT_ID_DEFLECTOR"; } }
    public static string Protector { get { return "YOUR_ACHIEVEMENT_ID_PROTECTOR"; } }
    public static string ComeToDaddy { get { return "YOUR_ACHIEVEMENT_ID_COME_TO_DADDY"; } }
    public static string IceKing { get { return "YOUR_ACHIEVEMENT_ID_ICE_KING"; } }
    public static string ElectricGlitch { get { return "YOUR_ACHIEVEMENT_ID_ELECTRIC_GLITCH"; } }
    public static string EpicCharacter { get { return "YOUR_ACHIEVEMENT_ID_EPIC_CHARACTER"; } }
    public static string EpicParty { get { return "YOUR_ACHIEVEMENT_ID_EPIC_PARTY"; } }
}

/// <summary>
/// These IDs are read through GetLeaderboardIdByMapName rather than directly, so adding a map needs
/// both a new property and a new case below.
/// </summary>
public static class Leaderboards
{
    public static string UniversalDodger { get { return "YOUR_LEADERBOARD_ID_UNIVERSAL_DODGER"; } }
    public static string SunsetBest { get { return "YOUR_LEADERBOARD_ID_SUNSET_BEST"; } }
    public static string CityBest { get { return "YOUR_LEADERBOARD_ID_CITY_BEST"; } }
    public static string DesertBest { get { return "YOUR_LEADERBOARD_ID_DESERT_BEST"; } }
    public static string ForestBest { get { return "YOUR_LEADERBOARD_ID_FOREST_BEST"; } }
    public static string MountainBest { get { return "YOUR_LEADERBOARD_ID_MOUNTAIN_BEST"; } }
    public static string SpaceBest { get { return "YOUR_LEADERBOARD_ID_SPACE_BEST"; } }

    /// <summary>
    /// The universal flag wins over the map. With isPlayingUniversal true, even map CITY returns
    /// UniversalDodger. With false, each of the six named maps gets its own board.
    /// </summary>
    public static string GetLeaderboardIdByMapName(MapController.MAP_NAME map, bool isPlayingUniversal) {
        if (isPlayingUniversal)
            return UniversalDodger;
        
        switch (map) {
            case MapController.MAP_NAME.SUNSET:
                return SunsetBest;
            case MapController.MAP_NAME.CITY:
                return CityBest;
            case MapController.MAP_NAME.DESERT:
                return DesertBest;
            case MapController.MAP_NAME.FOREST:
                return ForestBest;
            case MapController.MAP_NAME.MOUNTAIN:
                return MountainBest;
            case MapController.MAP_NAME.SPACE:
                return SpaceBest;
            // Any MAP_NAME value without its own case posts to the shared endless board instead of
            // failing, so a newly added map silently lands there until a case is written for it.
            default:
                return UniversalDodger;
        }
    }
}
