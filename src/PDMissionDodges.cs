/*
 * Implements PDMissionTemplate for a dodge-count goal. Progress is receivedValue for this run,
 * plus storedValue when the mission spans runs. The mission completes once that sum reaches
 * requiredLines.
 */
using UnityEngine;

public class PDMissionDodges : PDMissionTemplate {
	
	public string description;
	public int requiredLines;
	public bool inOneRun;
	public MissionGameType gameType;
	
	public int receivedValue;
	public int storedValue;
	bool isCompleted;
	
	public string rewardItem;
	public int rewardAmount;
	public bool rewarded;

	public override bool wasRewarded() {
		return rewarded;
	}
	
	public override string MissionItem() {
		return rewardItem;
	}
	
	public override int MissionItemValue() {
		return rewardAmount;
	}
	
	public override void SetCompletion(bool complete) {
		isCompleted = complete;
	}
	
	public override bool IsComplete() {
		return isCompleted;
	}
	
	public override void SetStoredValue(int value) {
		storedValue = value;
	}
	
	/// <summary>
	/// For example, stored 20 and received 3 returns 23 when the mission spans runs. A one-run
	/// mission returns 0, so there is nothing to carry over.
	/// </summary>
	public override int MissionData() {
		if (!inOneRun)
			return storedValue + receivedValue;
		return 0;
	}

	public override bool isOneRun() {
		return inOneRun;
	}

	public override string MissionDescription() {
		return description;
	}
	
	/// <summary>
	/// Reaching the goal sets isCompleted, and nothing in this class clears it except
	/// SetCompletion. A one-run mission ignores storedValue when checking the goal.
	/// </summary>
	public override void UpdateMission(int value) {
		receivedValue += value;
		if (inOneRun && receivedValue >= requiredLines) {
			isCompleted = true;
		}
		if (!inOneRun && storedValue + receivedValue >= requiredLines) {
			isCompleted = true;
		}
	}
	
	/// <summary>
	/// Incomplete missions show stored plus received over the goal. Complete ones show the goal
	/// twice, hiding any overshoot.
	/// </summary>
	public override string MissionStatus() {
		string status;
		
		if (!isCompleted) status = (storedValue + receivedValue) + "/" + requiredLines;
		else status = requiredLines + "/" + requiredLines;
		
		return status;
	}
}
