/*
 * Holds one mission's type, goal and id. It saves the completed and collected flags in PlayerPrefs
 * under keys built from MissionId, and builds a localized progress label. Missions that share a
 * MissionId share their saved flags.
 */
using UnityEngine;

public class MissionV2 : MonoBehaviour {
	public enum MISSION_TYPE {
		COINS = 0,
		DODGES = 1,
		HEARTS = 2,
		GOLD_MUSHROOM = 3,
		PORTALS = 4,
		BAD_MUSHROOM = 5,
		SHIELD = 6,
		CHESTS = 7,
		FREEZES = 8
	};

	public MISSION_TYPE MissionType;
	public int MissionGold;
	public int MissionId;
	public bool IsCompleted;
	public bool WasRewardCollected;

	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// On first load both keys are written as 0, and the in-memory flags keep their inspector
	/// values. From then on the stored values replace them. Only the _IsCompleted key is tested for
	/// existence.
	/// </summary>
	public void LoadMissionData () {
		if (PlayerPrefs.HasKey ("Mission" + MissionId + "_IsCompleted")) {
			IsCompleted = (PlayerPrefs.GetInt ("Mission" + MissionId + "_IsCompleted") == 1);
			WasRewardCollected = (PlayerPrefs.GetInt ("Mission" + MissionId + "_WasRewardCollected") == 1);
		} else {
			PlayerPrefs.SetInt ("Mission" + MissionId + "_IsCompleted", 0);
			PlayerPrefs.SetInt ("Mission" + MissionId + "_WasRewardCollected", 0);
		}
	}

	/// <summary>
	/// Writes each flag as 1 or 0. Nothing in this method calls PlayerPrefs.Save.
	/// </summary>
	public void SaveMissionData () {
		PlayerPrefs.SetInt ("Mission" + MissionId + "_IsCompleted", (IsCompleted) ? 1 : 0);
		PlayerPrefs.SetInt ("Mission" + MissionId + "_WasRewardCollected", (WasRewardCollected) ? 1 : 0);
	}

	public string GetStatusText () {
		string missionGoldText = "";
		// A mission type with no case leaves the label text empty.
		switch (this.MissionType) {
		case MISSION_TYPE.BAD_MUSHROOM:
			missionGoldText = MyboxLocaleController.Instance.Translate ("bad shrooms");
			break;
		case MISSION_TYPE.CHESTS:
			missionGoldText = MyboxLocaleController.Instance.Translate ("chests");
			break;
		case MISSION_TYPE.COINS:
			missionGoldText = MyboxLocaleController.Instance.Translate ("coins");
			break;
		case MISSION_TYPE.DODGES:
			missionGoldText = MyboxLocaleController.Instance.Translate ("dodges");
			break;
		case MISSION_TYPE.GOLD_MUSHROOM:
			missionGoldText = MyboxLocaleController.Instance.Translate ("gold shrooms");
			break;
		case MISSION_TYPE.HEARTS:
			missionGoldText = MyboxLocaleController.Instance.Translate ("hearts");
			break;
		case MISSION_TYPE.PORTALS:
			missionGoldText = MyboxLocaleController.Instance.Translate ("portals");
			break;
		case MISSION_TYPE.SHIELD:
			missionGoldText = MyboxLocaleController.Instance.Translate ("shields");
			break;
		case MISSION_TYPE.FREEZES:
			missionGoldText = MyboxLocaleController.Instance.Translate ("colds");
			break;
		}

		// A completed mission shows its goal as its progress. An incomplete one shows the shared
		// counter, for example 12/50 coins.
		int currentValue = 0;
		if (IsCompleted) {
			currentValue = MissionGold;
		} else {
			currentValue = PDSaveManager.currentMissionGoldCount;
		}

		return currentValue + "/" + MissionGold + " " + missionGoldText;
	}
}
