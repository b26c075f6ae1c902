using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The equipped clothing, hat and weapon of the player character. Each model list is indexed by
/// the item Index (clothing, hats) or the weapon's myIndex.
/// </summary>
public class PlayerCustomization : MonoBehaviour {

	public int EquippedClothing;
	public int EquippedHat;
	public int EquippedWeapon;

	public List<GameObject> ClothingModels = new List<GameObject>();
	public List<GameObject> HatModels = new List<GameObject>();
	public List<GameObject> WeaponModels = new List<GameObject>();

	/// <summary>
	/// Loads the saved equipment (the inspector values for a new account) and shows it.
	/// </summary>
	public void SetCharacter(){
		EquippedClothing = PlayerPrefs.GetInt("EquippedClothing", EquippedClothing);
		EquippedHat = PlayerPrefs.GetInt("EquippedHat", EquippedHat);
		EquippedWeapon = PlayerPrefs.GetInt("EquippedWeapon", EquippedWeapon);
		ShowEquipped();
	}

	/// <summary>
	/// Shows what is equipped now without reading PlayerPrefs, so a change shows before it is saved.
	/// </summary>
	public void ShowEquipped(){
		ShowOnly(ClothingModels, EquippedClothing);
		ShowOnly(HatModels, EquippedHat);
		ShowOnly(WeaponModels, EquippedWeapon);
	}

	public void Save(){
		PlayerPrefs.SetInt("EquippedClothing", EquippedClothing);
		PlayerPrefs.SetInt("EquippedHat", EquippedHat);
		PlayerPrefs.SetInt("EquippedWeapon", EquippedWeapon);
	}

	void ShowOnly(List<GameObject> models, int index){
		for(int i = 0; i < models.Count; i++){
			models[i].SetActive(i == index);
		}
	}
}
