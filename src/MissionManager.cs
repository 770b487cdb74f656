/*
 * Tracks progress toward one mission at a time among the MissionV2 components on this object and
 * its children, in the order GetComponentsInChildren returns them. Start loads each mission's
 * saved flags. It picks the first incomplete mission as CurrentMission and a completed but
 * uncollected one as WonMission. Event handlers add amounts to the shared
 * PDSaveManager.currentMissionGoldCount when the event matches the current mission's type.
 * IsMissionToCollect then checks the goal, marks the mission completed and moves on to the next
 * incomplete one. CollectMission clears the won mission, saves every flag and unlocks achievements
 * by completed count.
 */
using UnityEngine;

public class MissionManager : MonoBehaviour {
	/// <summary>
	/// Only the first instance to wake sets this. Later instances leave it unchanged but still
	/// gather their own missions.
	/// </summary>
	public static MissionManager Instance;
	public MissionV2 CurrentMission;
	public MissionV2 WonMission;
	public MissionV2[] AvailableMissions;

	void Awake() {
		if (Instance == null) {
			Instance = this;
		}

		// Missions are gathered in Awake so that Start can load them. Array order decides which
		// incomplete mission becomes current.
		AvailableMissions = transform.GetComponentsInChildren<MissionV2> ();
	}

	/// <summary>
	/// Each StartListening call here has a matching StopListening call in OnDisable with the same
	/// name and handler, so the two lists must change together.
	/// </summary>
	void OnEnable() {
		EventManager.StartListening ("MissionCoinReceived", MissionCoinReceived);
		EventManager.StartListening ("MissionHeartReceived", MissionHeartReceived);
		EventManager.StartListening ("MissionShieldReceived", MissionShieldReceived);
		EventManager.StartListening ("MissionChestReceived", MissionChestReceived);
		EventManager.StartListening ("MissionBadShroomReceived", MissionBadShroomReceived);
		EventManager.StartListening ("MissionGoldShroomReceived", MissionGoldShroomReceived);
		EventManager.StartListening ("MissionFreezeReceived", MissionFreezeReceived);
		EventManager.StartListening ("MissionDodgeReceived", MissionDodgeReceived);
		EventManager.StartListening ("MissionPortalReceived", MissionPortalReceived);
	}

	void OnDisable() {
		EventManager.StopListening ("MissionCoinReceived", MissionCoinReceived);
		EventManager.StopListening ("MissionHeartReceived", MissionHeartReceived);
		EventManager.StopListening ("MissionShieldReceived", MissionShieldReceived);
		EventManager.StopListening ("MissionChestReceived", MissionChestReceived);
		EventManager.StopListening ("MissionBadShroomReceived", MissionBadShroomReceived);
		EventManager.StopListening ("MissionGoldShroomReceived", MissionGoldShroomReceived);
		EventManager.StopListening ("MissionFreezeReceived", MissionFreezeReceived);
		EventManager.StopListening ("MissionDodgeReceived", MissionDodgeReceived);
		EventManager.StopListening ("MissionPortalReceived", MissionPortalReceived);
	}

	// Use this for initialization
	void Start () {
		foreach (MissionV2 msnGold in AvailableMissions) {
			msnGold.LoadMissionData ();

			// The first incomplete mission in array order is chosen, because CurrentMission is
			// only set while it is still null.
			if (CurrentMission == null && !msnGold.IsCompleted) {
				CurrentMission = msnGold;
			}

			// There is no null check here, so the last completed and uncollected mission in array
			// order ends up as WonMission.
			if (msnGold.IsCompleted && !msnGold.WasRewardCollected) {
				WonMission = msnGold;
			}
		}

		// CurrentMission stays null when every mission is completed.
		if (CurrentMission != null) {
			Debug.Log ("MISSION: " + CurrentMission.MissionType + " " + CurrentMission.MissionGold);
		}
	}

	/// <summary>
	/// Returns false only when no incomplete mission remains and no won mission is waiting to be
	/// collected.
	/// </summary>
	public bool IsMissionAvailableToShow () {
		return (CurrentMission != null || WonMission != null);
	}

	/// <summary>
	/// The completion check runs first, so a goal reached through events since the last call
	/// becomes WonMission here.
	/// </summary>
	public bool IsMissionToCollect () {
		CheckMissionCompleted ();
		return (WonMission != null);
	}

	/// <summary>
	/// WonMission must be set, as IsMissionToCollect reports, because it is dereferenced without a
	/// check. Zeroing the shared counter restarts progress for the current mission.
	/// </summary>
	public void CollectMission () {
		WonMission.WasRewardCollected = true;
		WonMission = null;

		PDSaveManager.currentMissionGoldCount = 0;
		SaveMissionData ();

		// Counts completed missions, whether collected or not. For example, 3 completed missions
		// unlock Explorer and Experienced. The unlock calls repeat on every collection.
		int quantityOfMissionsCompleted = 0;
		
		foreach (MissionV2 msnGold in AvailableMissions) {
			if (msnGold.IsCompleted) {
				quantityOfMissionsCompleted++;
			}
		}
		
		if (quantityOfMissionsCompleted >= 1) { PlayServices.Instance.UnlockAchievement(Achievements.Explorer); }
		if (quantityOfMissionsCompleted >= 3) { PlayServices.Instance.UnlockAchievement(Achievements.Experienced); }
		if (quantityOfMissionsCompleted >= 10) { PlayServices.Instance.UnlockAchievement(Achievements.Wise); }
		if (quantityOfMissionsCompleted >= 20) { PlayServices.Instance.UnlockAchievement(Achievements.Conqueror); }
	}

	void SaveMissionData () {
		foreach (MissionV2 msnGold in AvailableMissions) {
			msnGold.SaveMissionData();
		}
	}

	void CheckMissionCompleted () {
		// When the last mission completes, no incomplete one is left, so CurrentMission becomes
		// null. The counter restarts for the next mission, and the completion is saved at once.
		if (CurrentMission != null && PDSaveManager.currentMissionGoldCount >= CurrentMission.MissionGold) {
			// Example: with MissionGold 50 and a counter of 52, the mission completes and the
			// reset drops the 2 extra.
			CurrentMission.IsCompleted = true;
			PDSaveManager.currentMissionGoldCount = 0;
			SaveMissionData ();

			// An earlier uncollected win is not overwritten, so this mission then stays completed
			// without being held as WonMission.
			if (WonMission == null) {
				WonMission = CurrentMission;
			}

			CurrentMission = null;
			// Picks the first incomplete mission in array order, or leaves CurrentMission null if
			// none is left.
			foreach (MissionV2 msnGold in AvailableMissions) {
				if (msnGold.IsCompleted == false) {
					CurrentMission = msnGold;
					break;
				}
			}
		}
	}

	void MissionCoinReceived (GameEventArg e) {
		// Every handler expects a PDGameCoinEvent and adds its amount only when there is a current
		// mission and its type matches.
		PDGameCoinEvent evt = e as PDGameCoinEvent;
		if (CurrentMission != null && CurrentMission.MissionType == MissionV2.MISSION_TYPE.COINS) {
			// The counter is shared by every mission type, so only an event for the current
			// mission's type may add to it.
			PDSaveManager.currentMissionGoldCount += evt.amount;
		}
	}

	void MissionPortalReceived (GameEventArg e) {
		PDGameCoinEvent evt = e as PDGameCoinEvent;
		if (CurrentMission != null && CurrentMission.MissionType == MissionV2.MISSION_TYPE.PORTALS) {
			PDSaveManager.currentMissionGoldCount += evt.amount;
		}
	}

	void MissionHeartReceived (GameEventArg e) {
		PDGameCoinEvent evt = e as PDGameCoinEvent;
		if (CurrentMission != null && CurrentMission.MissionType == MissionV2.MISSION_TYPE.HEARTS) {
			PDSaveManager.currentMissionGoldCount += evt.amount;
		}
	}
	
	void MissionShieldReceived (GameEventArg e) {
		PDGameCoinEvent evt = e as PDGameCoinEvent;
		if (CurrentMission != null && CurrentMission.MissionType == MissionV2.MISSION_TYPE.SHIELD) {
			PDSaveManager.currentMissionGoldCount += evt.amount;
		}
	}
	
	void MissionChestReceived (GameEventArg e) {
		PDGameCoinEvent evt = e as PDGameCoinEvent;
		if (CurrentMission != null && CurrentMission.MissionType == MissionV2.MISSION_TYPE.CHESTS) {
			PDSaveManager.currentMissionGoldCount += evt.amount;
		}
	}
	
	void MissionBadShroomReceived (GameEventArg e) {
		PDGameCoinEvent evt = e as PDGameCoinEvent;
		if (CurrentMission != null && CurrentMission.MissionType == MissionV2.MISSION_TYPE.BAD_MUSHROOM) {
			PDSaveManager.currentMissionGoldCount += evt.amount;
		}
	}
	
	void MissionGoldShroomReceived (GameEventArg e) {
		PDGameCoinEvent evt = e as PDGameCoinEvent;
		if (CurrentMission != null && CurrentMission.MissionType == MissionV2.MISSION_TYPE.GOLD_MUSHROOM) {
			PDSaveManager.currentMissionGoldCount += evt.amount;
		}
	}
	
	void MissionFreezeReceived (GameEventArg e) {
		PDGameCoinEvent evt = e as PDGameCoinEvent;
		if (CurrentMission != null && CurrentMission.MissionType == MissionV2.MISSION_TYPE.FREEZES) {
			PDSaveManager.currentMissionGoldCount += evt.amount;
		}
	}
	
	void MissionDodgeReceived (GameEventArg e) {
		PDGameCoinEvent evt = e as PDGameCoinEvent;
		if (CurrentMission != null && CurrentMission.MissionType == MissionV2.MISSION_TYPE.DODGES) {
			PDSaveManager.currentMissionGoldCount += evt.amount;
		}
	}
}
