/*
 * Only registers itself as the static instance when Init is called.
 */
using UnityEngine;

public class LevelSelect : MonoBehaviour {

	public static LevelSelect instance;

	public void Init(){
		instance = this;
	}
}
