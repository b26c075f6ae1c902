/*
 * Starts one room directly, for testing. It initializes the core managers, which must all be in
 * the scene, then picks the room's first objective set, resets the room and marks the game as
 * started.
 */
using UnityEngine;

public class TestRoom : MonoBehaviour {

	public Room roomToPlay;

	// Use this for initialization
	void Awake () {

		((GameManager)FindObjectOfType(typeof(GameManager))).Init();
		((UIManager)FindObjectOfType(typeof(UIManager))).Init();
		((SoundManager)FindObjectOfType(typeof(SoundManager))).Init();
		((SpawnManager)FindObjectOfType(typeof(SpawnManager))).Init();
		((Database)FindObjectOfType(typeof(Database))).Init();
		((CoverManager)FindObjectOfType(typeof(CoverManager))).Init();
		((ObjectiveManager)FindObjectOfType(typeof(ObjectiveManager))).Init();

		// Without an objective set, the room is neither reset nor started.
		if (roomToPlay.ObjectiveSets.Count == 0){
			Debug.LogError("At least set 1 spawn/exit variation");
			return;
		}
		roomToPlay.currentObjectiveSet = roomToPlay.ObjectiveSets[0];
		roomToPlay.ResetRoom();
	
		GameManager.instance.GameStarted = true;
	}
	
	private void SetRoom(){

	}
}
