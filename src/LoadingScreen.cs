using UnityEngine;
using System.Collections;

/// <summary>
/// A fake loading screen shown for a moment on unscaled time (callers set the time scale to 0).
/// </summary>
public class LoadingScreen : MonoBehaviour {

	public static LoadingScreen Instance;

	// The child holding the tip and the loading animation, inactive at start.
	public GameObject LoadingScreenObject;
	public float LoadingTime = 1f;

	void Awake(){
		Instance = this;
	}

	public void LoadFake(System.Action done){
		StartCoroutine(Load(done));
	}

	IEnumerator Load(System.Action done){
		LoadingScreenObject.SetActive(true);
		yield return new WaitForSecondsRealtime(LoadingTime);
		LoadingScreenObject.SetActive(false);
		done();
	}
}
