using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One way to play a room: where the player starts, an optional enemy path, a condition and the
/// objectives to meet in order.
/// </summary>
[Serializable]
public class ObjectiveSet {

	// None comes first, so a defeat without a set condition reads "OBJECTIVES FAILED".
	public enum ConditionTypes {
		None,
		Undetected,
		WithinTime
	}

	public enum ObjectiveTypes {
		KillAll,
		ExitRoom,
		PickUpItem
	}

	[Serializable]
	public class Objective {
		public string text;
		public ObjectiveTypes objectiveType;
		public GameObject Trigger;
		public GameObject Item;
	}

	public Transform PlayerSpawn;
	public EnemyPath CustomPath;
	public ConditionTypes condition;
	public float timeLimit;
	public List<Objective> Objectives = new List<Objective>();
}
