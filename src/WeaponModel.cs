/*
 * Shows the muzzle object for 0.075 seconds per shot through a coroutine; without a muzzle, firing
 * does nothing.
 */
using UnityEngine;
using System.Collections;

public class WeaponModel : MonoBehaviour {

	public Transform Muzzle;
	public ParticleSystem FireEffect;

	public void FireWeapon(){
		if (Muzzle == null){
			return;
		}
		StartCoroutine("fire");
	}

	IEnumerator fire(){
		Muzzle.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.075f);
		Muzzle.gameObject.SetActive(false);
		yield return 0;
	}

}
