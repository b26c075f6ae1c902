/*
 * Creates enemies by instantiating the first prefab in EnemiesPool at the world origin with no
 * rotation.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnManager : MonoBehaviour{

	public static SpawnManager instance;
	public List<GameObject> EnemiesPool = new List<GameObject>();

	public void Init(){
		instance = this;
	}
		
	public void SpawnEnemy(out GameObject enemy){
		enemy = (GameObject)Instantiate(EnemiesPool[0],Vector3.zero,Quaternion.identity);
	}
}
