using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the current room's objective set: objectives are met in order, the last one completes the
/// room; an Undetected set fails on detection and a WithinTime set when its time runs out.
/// </summary>
public class ObjectiveManager : MonoBehaviour {

	public static ObjectiveManager instance;

	public List<ObjectiveEntry> Entries = new List<ObjectiveEntry>();
	public GameObject PauseObjectives;

	[System.NonSerialized]
	public ObjectiveSet.Objective curObjective;

	ObjectiveSet currentSet;
	int curIndex;
	bool reached;
	float timeLeft;

	public void Init(){
		instance = this;
	}

	public void StartObjectiveSet(ObjectiveSet set){
		currentSet = set;
		curIndex = 0;
		curObjective = set.Objectives[0];
		reached = false;
		timeLeft = set.timeLimit;

		// Items picked up on an earlier try lie there again.
		foreach (ObjectiveSet.Objective objective in set.Objectives){
			if (objective.objectiveType == ObjectiveSet.ObjectiveTypes.PickUpItem){
				objective.Item.SetActive(true);
			}
		}
	}

	/// <summary>
	/// One row per objective: done ones checked, the current one highlighted. Rows hidden when no
	/// set was started.
	/// </summary>
	public void ShowObjectives(){
		for (int i = 0; i < Entries.Count; i++){
			bool used = currentSet != null && i < currentSet.Objectives.Count;
			Entries[i].gameObject.SetActive(used);
			if (!used){ continue; }

			Entries[i].SetEntry(i, currentSet.Objectives.Count, currentSet.Objectives[i].text, i == curIndex ? TimeText() : "");
			if (i < curIndex){
				Entries[i].SetCompleted();
			}
			if (i == curIndex){
				Entries[i].SetCurrent();
			}else{
				Entries[i].UnsetCurrent();
			}
		}
	}

	string TimeText(){
		if (currentSet.condition != ObjectiveSet.ConditionTypes.WithinTime){ return ""; }
		return UIManager.instance.ConvertToTime(Mathf.Max(timeLeft, 0));
	}

	/// <summary>
	/// Only the current objective's trigger or item counts; a picked-up item is hidden.
	/// </summary>
	public void ObjectReached(GameObject target){
		if (curObjective == null){ return; }
		if (curObjective.objectiveType == ObjectiveSet.ObjectiveTypes.ExitRoom && curObjective.Trigger == target){
			reached = true;
		}
		if (curObjective.objectiveType == ObjectiveSet.ObjectiveTypes.PickUpItem && curObjective.Item == target){
			reached = true;
			target.SetActive(false);
		}
	}

	/// <summary>
	/// A met objective makes the next one current, which is checked at once; after the last the
	/// campaign continues. Nothing is met once the game has stopped (failed or completed).
	/// </summary>
	public void CheckObjective(){
		if (curObjective == null || !GameManager.instance.GameStarted){ return; }

		bool met;
		if (curObjective.objectiveType == ObjectiveSet.ObjectiveTypes.KillAll){
			// Counted in the current room: the level's kills and targets add up over its rooms.
			met = LevelManager.instance.currentRoom.currentEnemies.TrueForAll(e => e.Dead);
		}else{
			met = reached;
		}
		if (!met){ return; }

		curIndex++;
		reached = false;

		if (curIndex < currentSet.Objectives.Count){
			curObjective = currentSet.Objectives[curIndex];
			ShowObjectives();
			CheckObjective();
		}else{
			curObjective = null;
			ShowObjectives();
			LevelManager.instance.ContinueCampaign();
		}
	}

	public void PlayerDetected(){
		if (currentSet == null || currentSet.condition != ObjectiveSet.ConditionTypes.Undetected || !GameManager.instance.GameStarted){ return; }
		Fail();
	}

	void Update(){
		if (currentSet == null || curObjective == null || currentSet.condition != ObjectiveSet.ConditionTypes.WithinTime || !GameManager.instance.GameStarted){ return; }

		timeLeft -= Time.deltaTime;
		Entries[curIndex].UpdateSubText(TimeText());
		if (timeLeft <= 0){
			Fail();
		}
	}

	// MissionFailed stops the game, so the checks above let this run once per try.
	void Fail(){
		LevelManager.instance.campaignStats.lastCondition = currentSet.condition;
		GameManager.instance.MissionFailed();
	}

	public void ClearObjectives(){
		currentSet = null;
		curObjective = null;
		foreach (ObjectiveEntry entry in Entries){
			entry.gameObject.SetActive(false);
		}
	}

	public void OpenPauseObjectives(){
		PauseObjectives.SetActive(true);
		ShowObjectives();
	}

	public void ClosePauseObjectives(){
		PauseObjectives.SetActive(false);
	}
}
