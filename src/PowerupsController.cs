/*
 * Tracks which powerups the current character owns and what they cost. Ownership is stored in
 * PlayerPrefs as one key per character and powerup, "CHAR_<character>_HASPOWERUP_<powerup>", and
 * only whether the key exists matters. LoadCharacterPowerups rebuilds the in-memory list from
 * those keys. A purchase appends to the list and writes keys under the current character.
 * HasPowerup and CanPurchaseAnyPowerupForCurrentCharacter read the list, and the name, description
 * and icon lookups are plain per-enum switches.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerupsController : MonoBehaviour {

    /// <summary>
    /// Entry names become part of PlayerPrefs keys through ToString, so renaming an entry makes
    /// saved ownership of it unreadable.
    /// </summary>
    public enum POWERUPS
    {
        CHARMER,
        DRAGONBLOOD,
        GREED,
        GREED2,
        KNIGHT,
        LEPRECHAUN,
        LEVITATION,
        LUCKY,
        MEDIC,
        PACIFIST,
        REGENERATION,
        RESISTANCE,
        RUNNER,
        RUNNER2,
        TOUGHNESS,
        UNDEAD,
    }

    private const int COST_POWERUP_1 = 100;
    private const int COST_POWERUP_2 = 200;
    private const int COST_POWERUP_3 = 400;
    private const int COST_POWERUP_4 = 600;
    private const int COST_POWERUP_5 = 1200;

    public Sprite Icon_CHARMER;
    public Sprite Icon_DRAGONBLOOD;
    public Sprite Icon_GREED;
    public Sprite Icon_GREED2;
    public Sprite Icon_KNIGHT;
    public Sprite Icon_LEPRECHAUN;
    public Sprite Icon_LEVITATION;
    public Sprite Icon_LUCKY;
    public Sprite Icon_MEDIC;
    public Sprite Icon_PACIFIST;
    public Sprite Icon_REGENERATION;
    public Sprite Icon_RESISTANCE;
    public Sprite Icon_RUNNER;
    public Sprite Icon_RUNNER2;
    public Sprite Icon_TOUGHNESS;
    public Sprite Icon_UNDEAD;

    public List<POWERUPS> PowerupsForCurrentCharacter;

    public static PowerupsController Instance;

    /// <summary>
    /// Slots 1 to 4 have their own prices; any other value, including 0, negatives and 5 or more,
    /// costs 1200. Example: slot 3 gives 400.
    /// </summary>
    public int GetPowerupCost(int slotNumber)
    {
        switch (slotNumber)
        {
            case 1:
                return COST_POWERUP_1;
            case 2:
                return COST_POWERUP_2;
            case 3:
                return COST_POWERUP_3;
            case 4:
                return COST_POWERUP_4;
            default:
                return COST_POWERUP_5;
        }
    }

    /// <summary>
    /// Expects LoadCharacterPowerups to have created the list. It adds without checking duplicates,
    /// which Contains and the keys tolerate.
    /// </summary>
    public void PurchasePowerupForCharacter(POWERUPS powerup)
    {
        PowerupsForCurrentCharacter.Add(powerup);
        SavePowerups();
    }

    /// <summary>
    /// Replaces the list on each call and fills it in enum order, ignoring any purchases held only
    /// in memory.
    /// </summary>
    public void LoadCharacterPowerups (CharacterControl.CHARACTERS character) {
        PowerupsForCurrentCharacter = new List<POWERUPS>();
        foreach(POWERUPS powerup in System.Enum.GetValues(typeof(POWERUPS))) {
            if(PlayerPrefs.HasKey("CHAR_"+character.ToString()+"_HASPOWERUP_"+powerup.ToString()))
                PowerupsForCurrentCharacter.Add(powerup);
        }
    }
    /// <summary>
    /// Counts straight from PlayerPrefs without touching the list, so it works for any character,
    /// not just the current one.
    /// </summary>
    public int GetPowerupsPurchasedCount(CharacterControl.CHARACTERS character) {
        int count = 0;
        foreach (POWERUPS powerup in System.Enum.GetValues(typeof(POWERUPS))) {
            if (PlayerPrefs.HasKey("CHAR_"+character.ToString()+"_HASPOWERUP_"+powerup.ToString()))
                count ++;
        }
        return count;
    }

    /// <summary>
    /// Writes keys under CurrentCharacter's type, so the list must have been loaded for that same
    /// character. It only sets keys, never removes them, and does not call PlayerPrefs.Save.
    /// </summary>
    void SavePowerups()
    {
        foreach(POWERUPS pu in PowerupsForCurrentCharacter)
        {
            // The stored value 1 is never read; the loaders test only HasKey.
            PlayerPrefs.SetInt("CHAR_" + CharacterControl.Instance.CurrentCharacter.Type.ToString() + "_HASPOWERUP_" + pu.ToString(), 1);
        }

    }

    public bool HasPowerup(POWERUPS powerup)
    {
        return PowerupsForCurrentCharacter.Contains(powerup);
    }

	void Awake()
	{
		if (Instance == null) Instance = this;
	}

    public string GetPowerupName(POWERUPS power) {
        switch(power) {
            case POWERUPS.CHARMER:
                return "charmer";
            case POWERUPS.DRAGONBLOOD:
                return "dragon blood";
            case POWERUPS.GREED:
                return "greed";
            case POWERUPS.GREED2:
                return "greed 2";
            case POWERUPS.KNIGHT:
                return "knight";
            case POWERUPS.LEPRECHAUN:
                return "leprechaun";
            case POWERUPS.LEVITATION:
                return "levitation";
            case POWERUPS.LUCKY:
                return "lucky";
            case POWERUPS.MEDIC:
                return "medic";
            case POWERUPS.PACIFIST:
                return "pacifist";
            case POWERUPS.REGENERATION:
                return "regeneration";
            case POWERUPS.RESISTANCE:
                return "resistance";
            case POWERUPS.RUNNER:
                return "runner";
            case POWERUPS.RUNNER2:
                return "runner 2";
            case POWERUPS.TOUGHNESS:
                return "toughness";
            case POWERUPS.UNDEAD:
                return "undead";
            default:
                // Reached only for an integer cast to POWERUPS outside the defined entries.
                return string.Empty;
        }
    }
    public string GetPowerupDescription(POWERUPS power) {
        switch (power) {
            case POWERUPS.CHARMER:
                return "prolongs good pickups";
            case POWERUPS.DRAGONBLOOD:
                return "not affected by freeze";
            case POWERUPS.GREED:
                return "50% more coins";
            case POWERUPS.GREED2:
                return "100% more coins";
            case POWERUPS.KNIGHT:
                return "equip shield every 70 seconds";
            case POWERUPS.LEPRECHAUN:
                return "gold mushroom power every 70 seconds";
            case POWERUPS.LEVITATION:
                return "not affected by land hazards";
            case POWERUPS.LUCKY:
                return "good pickup rate increased";
            case POWERUPS.MEDIC:
                return "longer invincibility after hit";
            case POWERUPS.PACIFIST:
                return "not affected by boost";
            case POWERUPS.REGENERATION:
                return "life regenerated every 70 seconds";
            case POWERUPS.RESISTANCE:
                return "shortens bad pickups";
            case POWERUPS.RUNNER:
                return "start level at 60 seconds";
            case POWERUPS.RUNNER2:
                return "start level at 120 seconds";
            case POWERUPS.TOUGHNESS:
                return "1 extra life";
            case POWERUPS.UNDEAD:
                return "protection from skulls";
            default:
                return string.Empty;
        }
    }
    public Sprite GetPowerupIcon(POWERUPS power) {
        switch (power) {
            case POWERUPS.CHARMER:
                return Icon_CHARMER;
            case POWERUPS.DRAGONBLOOD:
                return Icon_DRAGONBLOOD;
            case POWERUPS.GREED:
                return Icon_GREED;
            case POWERUPS.GREED2:
                return Icon_GREED2;
            case POWERUPS.KNIGHT:
                return Icon_KNIGHT;
            case POWERUPS.LEPRECHAUN:
                return Icon_LEPRECHAUN;
            case POWERUPS.LEVITATION:
                return Icon_LEVITATION;
            case POWERUPS.LUCKY:
                return Icon_LUCKY;
            case POWERUPS.MEDIC:
                return Icon_MEDIC;
            case POWERUPS.PACIFIST:
                return Icon_PACIFIST;
            case POWERUPS.REGENERATION:
                return Icon_REGENERATION;
            case POWERUPS.RESISTANCE:
                return Icon_RESISTANCE;
            case POWERUPS.RUNNER:
                return Icon_RUNNER;
            case POWERUPS.RUNNER2:
                return Icon_RUNNER2;
            case POWERUPS.TOUGHNESS:
                return Icon_TOUGHNESS;
            case POWERUPS.UNDEAD:
                return Icon_UNDEAD;
            default:
                // Returns null for a value outside the defined entries, so callers setting a
                // sprite get no image.
                return null;
        }
    }

    /// <summary>
    /// Checks the first five entries of the character's AvailablePowerups, pairing index i with
    /// slot i+1's price, and returns true at the first unowned one that is affordable. Example:
    /// index 0 unowned with 150 coins against a cost of 100 gives true. AvailablePowerups needs at
    /// least five entries.
    /// </summary>
    public bool CanPurchaseAnyPowerupForCurrentCharacter() {
        for (int i=0; i < 5; i ++) {
            if (!HasPowerup(CharacterControl.Instance.CurrentCharacter.AvailablePowerups[i])
                && PDSaveManager.Coins >= Instance.GetPowerupCost(i+1)) {
                return true;
            }
        }
        return false;
    }
}
