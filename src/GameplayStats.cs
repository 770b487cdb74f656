/*
 * Counts per-game stats from named EventManager events and reports them to Tenjin and Tapjoy.
 * Handlers are added in OnEnable and removed in OnDisable with the same method groups, so stats
 * are gathered only while the component is enabled. A game start raises the saved games-played
 * total, clears the counters and sends both analytics events. Game over sends a death event with
 * the time and shields used, then clears the counters again. Coin events add to
 * EventTracker.CoinsPerGame and to a per-source tally.
 */
using UnityEngine;
using TapjoyUnity;

public class GameplayStats : MonoBehaviour {

    void OnEnable()
    {
        EventManager.StartListening("PDTimeChange", HandleTimeChange);
        EventManager.StartListening("PDCoinReceived", HandleCoinReceived);
        EventManager.StartListening("ShieldReceived", HandleShieldReceived);
        EventManager.StartListening("PDGameOver", HandleGameOver);
        EventManager.StartListening("PDGameStarted", HandleGameStarted);
        EventManager.StartListening("PDGameContinued", HandleGameContinued);
        EventManager.StartListening("MapUnlocked", OnMapUnlocked);
    }

    void OnDisable()
    {
        EventManager.StopListening("PDTimeChange", HandleTimeChange);
        EventManager.StopListening("PDCoinReceived", HandleCoinReceived);
        EventManager.StopListening("ShieldReceived", HandleShieldReceived);
        EventManager.StopListening("PDGameOver", HandleGameOver);
        EventManager.StopListening("PDGameStarted", HandleGameStarted);
        EventManager.StopListening("PDGameContinued", HandleGameContinued);
        EventManager.StopListening("MapUnlocked", OnMapUnlocked);
    }


    /// <summary>
    /// Per-game tallies, zeroed on both game start and game over.
    /// </summary>
    int CoinsWonFromCofres;
    int CoinsWonFromGoldMushroom;
    int ShieldsUsed;


    private void OnMapUnlocked(GameEventArg evt)
    {
        MapUnlockedEvent mapUnlockedEvent = evt as MapUnlockedEvent;


    }

    private void HandleShieldReceived(GameEventArg evt)
    {
        ShieldsUsed++;
    }

    private void HandleGameStarted(GameEventArg evt)
    {
        PDSaveManager.gamesPlayedTotal++;

        // Reset stats
        CoinsWonFromCofres = 0;
        CoinsWonFromGoldMushroom = 0;
        ShieldsUsed = 0;

        Tenjin instance = Tenjin.getInstance(PixelDodgeManager.TENJIN_API_KEY);
        // The total is raised before sending, so the first game reports 1.
        instance.SendEvent("Total games played", PDSaveManager.gamesPlayedTotal.ToString());

        Tapjoy.TrackEvent("gameplay", "game started", CharacterControl.Instance.CurrentCharacter.Type.ToString(), PixelDodgeManager.Instance.MapController.CurrentMap.ToString(), "games played so far", PDSaveManager.gamesPlayedTotal);
    }

    private void HandleGameContinued(GameEventArg evt)
    {
        
    }

    private void HandleGameOver(GameEventArg evt)
    {
        // The timer is rounded to whole seconds for the report; for example, 42.6 becomes 43.
        Tapjoy.TrackEvent("gameplay", "death", CharacterControl.Instance.CurrentCharacter.Type.ToString(), PixelDodgeManager.Instance.MapController.CurrentMap.ToString(), "games played so far", PDSaveManager.gamesPlayedTotal, "time score", (long)Mathf.Round(EndlessDodge.Instance.timer), "shields used", ShieldsUsed);

        CoinsWonFromCofres = 0;
        CoinsWonFromGoldMushroom = 0;
        ShieldsUsed = 0;
    }

    private void HandleTimeChange(GameEventArg evt)
    {
        
    }

    private void HandleCoinReceived(GameEventArg evt)
    {
        // Any event sent under PDCoinReceived must be a PDGameCoinEvent; with another type the
        // cast gives null and the next line throws.
        PDGameCoinEvent coinEvent = evt as PDGameCoinEvent;

        EventTracker.CoinsPerGame += coinEvent.amount;

        // Source names are matched exactly and case-sensitively; an unknown source still counts
        // toward CoinsPerGame but adds to neither tally.
        if (coinEvent.source == "COFRE")
        {

            CoinsWonFromCofres += coinEvent.amount;
        }
        else if (coinEvent.source == "MUSHROOM")
        {
            CoinsWonFromGoldMushroom += coinEvent.amount;
        }
        else if (coinEvent.source == "STARS")
        {
            
        }
    }
}
