/*
 * Spawns the chosen character prefab as a child, replacing the previous one. It records the choice
 * as the last player and loads that character's powerups. Unlock state lives in PlayerPrefs;
 * unlocking recounts the unlocked characters and grants achievements at thresholds.
 */
using UnityEngine;

public class CharacterControl : MonoBehaviour {

    /// <summary>
    /// Set only by the first Awake.
    /// </summary>
    public static CharacterControl Instance;

    public DodgerPlayer CurrentCharacter;
	public enum CHARACTERS{JERRY, ZOMBIE, CAT, BOMB, LINK, TERMINATOR, COW, GHOST, FAIRY, JERI, WIZARD, NINJA, RAPTOR};
	public GameObject[] Characters;

    #region Unity lifecycle
    void Awake()
    {
        if (Instance == null)
            Instance = this;
    }

    /// <summary>
    /// Destroys the current character first. The new one is instantiated at the origin, then
    /// StepAtPosition places it.
    /// </summary>
    public GameObject InstanciateCharacterPrefab(CHARACTERS character, Vector3 position)
    {

        if (CurrentCharacter != null)
        {
            Destroy(CurrentCharacter.gameObject);
            
        }
        GameObject objPlayer = (GameObject)Instantiate(GetCharacterPrefab(character), Vector3.zero, Quaternion.identity);
        objPlayer.transform.parent = this.transform;
        CurrentCharacter = objPlayer.GetComponent<DodgerPlayer>();
        CurrentCharacter.StepAtPosition(position);
        PDSaveManager.LastPlayer = character;
        PowerupsController.Instance.LoadCharacterPowerups(character);
        return objPlayer; 
    }
    #endregion

    #region Util

    /// <summary>
    /// Returns the first prefab whose DodgerPlayer.Type matches, or null if none matches.
    /// </summary>
    private GameObject GetCharacterPrefab(CHARACTERS characterType)
    {
        foreach (GameObject ch in this.Characters)
        {
            if (ch.GetComponent<DodgerPlayer>().Type == characterType)
            {
                return ch;
            }
        }
        return null;
    }

    /// <summary>
    /// Counts over the prefab array, not the enum, so this is true when every listed prefab is
    /// unlocked.
    /// </summary>
    public bool HasAllCharacters()
    {
        int unlockedCount = 0;
        foreach (GameObject ch in this.Characters)
        {
            if (IsCharacterUNLocked(ch.GetComponent<DodgerPlayer>().Type)) unlockedCount++;
        }
        return unlockedCount== this.Characters.Length;
    }


	public bool IsCharacterUNLocked(CHARACTERS charType)
	{
		// JERRY and JERI count as unlocked without any stored key.
		if(charType == CHARACTERS.JERRY || charType == CHARACTERS.JERI)return true;

		// Only whether the key exists matters, for example "HAS_CHARACTER_CAT"; the stored value
		// is not read.
		return PlayerPrefs.HasKey("HAS_CHARACTER_" + charType );
	}

	public void UnlockCharacter(CHARACTERS charType)
	{
        PlayerPrefs.SetInt("HAS_CHARACTER_" + charType, 1);
        CheckUnlockedCharacterAchievement();
	}

    /// <summary>
    /// Thresholds are cumulative, and the two default characters count. For example, 10 unlocked
    /// grants the first three achievements.
    /// </summary>
    public void CheckUnlockedCharacterAchievement()
    {
        int unlockedCount = 0;
        foreach(GameObject ch in Instance.Characters)
        {
            if (IsCharacterUNLocked(ch.GetComponent<DodgerPlayer>().Type)) unlockedCount++;
        }

        if(unlockedCount >= 3)
            PlayServices.Instance.UnlockAchievement(Achievements.The3Musketeers);
        if(unlockedCount >= 5)
            PlayServices.Instance.UnlockAchievement(Achievements.NiceSet);
        if(unlockedCount >= 10)
            PlayServices.Instance.UnlockAchievement(Achievements.GreatTeam);
        if(unlockedCount >= 12)
            PlayServices.Instance.UnlockAchievement(Achievements.TheCollector);
    }

    public void HideCharacter()
    {
        this.CurrentCharacter.gameObject.SetActive(false);
    }

    public void ShowCharacter()
    {
        this.CurrentCharacter.gameObject.SetActive(true);
    }

    #endregion
}
