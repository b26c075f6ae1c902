/*
 * Steps through the tutorial screens in TutorialState order and pauses the game while each one is
 * shown. ShowNewTutorial, called by triggers or on the third enemy kill, applies the stage's logic
 * and then advances the state. CloseTutorial therefore hides the screen one below the current
 * state and resumes time.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tutorial : MonoBehaviour {

	public static Tutorial instance;

	/// <summary>
	/// Values start at 0, so each state casts to its screen's index in TutorialScreens.
	/// </summary>
	public enum TutorialState {
		LearnWalk = 0,
		LearnStealth,
		LearnCover,
		LearnShoot,
		LearnJump,
		LearnSpeed,
		LearnExit
	}

	public TutorialState tutorialState;

	public Cover cover;
	public bool cantLockon = true;
	public List<GameObject> TutorialScreens = new List<GameObject>();
	private int deathCounter;

	public GameObject Exit;

	public void Awake(){
		instance = this;
	}

	public void ResetTutorial(){
		TutorialTrigger[] triggerList = (TutorialTrigger[])FindObjectsOfType(typeof(TutorialTrigger));
		foreach (TutorialTrigger trigger in triggerList){
			trigger.ResetTrigger();
		}	
		tutorialState = TutorialState.LearnWalk;
		deathCounter = 0;
		cantLockon = true;
		cover.Jumpable = false;
		Exit.SetActive(false);
	}

	public void EnemyKilled(){
		deathCounter++;
		// Equality fires only on the third kill, until ResetTutorial clears the count.
		if (deathCounter == 3){
			ShowNewTutorial();
		}
	}

	public void ShowNewTutorial(){
		TutorialScreens[(int)tutorialState].SetActive(true);
		SetTutorialLogic();
		tutorialState = tutorialState + 1;
		Time.timeScale = 0;
	}

	/// <summary>
	/// Stages not listed here, such as LearnStealth, change no game logic.
	/// </summary>
	private void SetTutorialLogic(){
		if (tutorialState == TutorialState.LearnWalk){
			UIManager.instance.FireButton.SetActive(false);
		} else if (tutorialState == TutorialState.LearnShoot){
			UIManager.instance.FireButton.SetActive(true);
			cantLockon = false;
		} else if (tutorialState == TutorialState.LearnJump){
			cover.Jumpable = true;
		} else if (tutorialState == TutorialState.LearnExit){
			Exit.SetActive(true);
		}
	}

	public void CloseTutorial(){
		TutorialScreens[(int)tutorialState - 1].SetActive(false);
		Time.timeScale = 1;
	}
}
