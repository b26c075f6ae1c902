/*
 * Shows the mesh for its weapon and, on trigger contact, offers that weapon to the player,
 * destroying itself if told to.
 */
using UnityEngine;

public class Loot : MonoBehaviour {

	Weapon myWeapon;
	public GameObject[] WeaponMeshes = new GameObject[13];

	public void SetLoot(Weapon weapon){
		myWeapon = weapon;
		// Integer division, so weapon indices 4 and 5 both show mesh 2.
		int index = weapon.myIndex/2;
		WeaponMeshes[index].SetActive(true);
	}

	void OnTriggerEnter(){
		PickupWeapon();
	}

	void PickupWeapon(){
		bool destroyWeapon = false;
		GameManager.instance.player.PickupWeapon(myWeapon, out destroyWeapon);
		if (destroyWeapon){
			Destroy (this.gameObject);
		}
	}
}
