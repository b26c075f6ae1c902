using UnityEngine;

/// <summary>
/// On the trigger of an ExitRoom objective or the item of a PickUpItem objective.
/// </summary>
public class ObjectiveTrigger : MonoBehaviour {

	void OnTriggerEnter(Collider other){
		if (other.GetComponent<Player>() == null){ return; }
		ObjectiveManager.instance.ObjectReached(gameObject);
		ObjectiveManager.instance.CheckObjective();
	}
}
