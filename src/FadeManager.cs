using UnityEngine;
using DG.Tweening;

/// <summary>
/// Cross-fades two screens on unscaled time, so it also runs while the game is paused.
/// </summary>
public class FadeManager : MonoBehaviour {

	public static FadeManager instance;

	public bool inTransition;
	public float duration = 0.3f;

	CanvasGroup fadeFrom;
	CanvasGroup fadeTo;
	Tween fadeTween;
	float progress;

	public void Init(){
		instance = this;
	}

	/// <summary>
	/// `to` is activated at once and fades in; `from` fades out and is deactivated at the end.
	/// Either may be null. A fade still running is finished first.
	/// </summary>
	public void DoFade(CanvasGroup from, CanvasGroup to){
		EndFade();

		fadeFrom = from;
		fadeTo = to;
		inTransition = true;

		if(to != null){
			to.alpha = 0;
			to.gameObject.SetActive(true);
		}

		progress = 0;
		fadeTween = DOTween.To(() => progress, SetProgress, 1f, duration).SetUpdate(true).OnComplete(EndFade);
	}

	/// <summary>
	/// True for an active screen that is not on its way out.
	/// </summary>
	public bool IsShowing(GameObject screen){
		return screen.activeSelf && (fadeFrom == null || fadeFrom.gameObject != screen);
	}

	void SetProgress(float value){
		progress = value;
		if(fadeFrom != null){
			fadeFrom.alpha = 1 - value;
		}
		if(fadeTo != null){
			fadeTo.alpha = value;
		}
	}

	void EndFade(){
		if(!inTransition){
			return;
		}
		fadeTween.Kill();

		// The alpha goes back to 1 so a screen later shown with SetActive is visible.
		if(fadeFrom != null){
			fadeFrom.gameObject.SetActive(false);
			fadeFrom.alpha = 1;
		}
		if(fadeTo != null){
			fadeTo.alpha = 1;
		}

		fadeFrom = null;
		fadeTo = null;
		inTransition = false;
	}
}
