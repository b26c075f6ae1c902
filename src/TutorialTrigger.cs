/*
 * Shows the next tutorial screen on the first trigger entry after each reset.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour {

	private bool triggered;

	public void ResetTrigger(){
		triggered = false;
	}

	void OnTriggerEnter(){
		if (triggered){ return; }
		Tutorial.instance.ShowNewTutorial();
		triggered = true;
	}
}
