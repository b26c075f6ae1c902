using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Weapons, customization items and the experience table. Unlocks, new-content flags and upgrade
/// levels are saved in PlayerPrefs; the inspector values are the defaults of a new account.
/// </summary>
public class Database : MonoBehaviour {

	public static Database instance;

	public enum WeaponType {
		Pistol,
		Rifle,
		Shotgun,
		Machinegun,
		Bazooka
	}

	public enum AmmoType {
		Pistol,
		Rifle,
		Shotgun,
		Machinegun,
		Rocket
	}

	[Serializable]
	public class CharacterStats {
		public float MaxHealth;
		public float Health;
	}

	public List<Weapon> Weapons = new List<Weapon>();
	public List<CustomizeItem> Clothing = new List<CustomizeItem>();
	public List<CustomizeItem> Hats = new List<CustomizeItem>();
	public List<CustomizeItem> Glasses = new List<CustomizeItem>();
	// Experience needed to leave each level, read at PlayerLevel - 1.
	public List<int> ExperienceList = new List<int>();
	// Ammo reserve, indexed by (int)AmmoType.
	public List<int> Ammo = new List<int>();
	List<int> savedAmmo = new List<int>();

	public void Init(){
		instance = this;

		for(int i = 0; i < Weapons.Count; i++){
			Weapon weapon = Weapons[i];
			weapon.Unlocked = LoadBool("Weapon" + i + "Unlocked", weapon.Unlocked);
			weapon.NewContent = LoadBool("Weapon" + i + "NewContent", weapon.NewContent);
			weapon.DamageUpgrade = PlayerPrefs.GetInt("Weapon" + i + "DamageUpgrade", weapon.DamageUpgrade);
			weapon.ClipSizeUpgrade = PlayerPrefs.GetInt("Weapon" + i + "ClipSizeUpgrade", weapon.ClipSizeUpgrade);
			weapon.SpeedUpgrade = PlayerPrefs.GetInt("Weapon" + i + "SpeedUpgrade", weapon.SpeedUpgrade);
			weapon.ReloadTimeUpgrade = PlayerPrefs.GetInt("Weapon" + i + "ReloadTimeUpgrade", weapon.ReloadTimeUpgrade);
		}
		LoadItems("Clothing", Clothing);
		LoadItems("Hats", Hats);
		LoadItems("Glasses", Glasses);

		ApplyUpgrades();
		SaveAmmo();
		ResetAmmo();
	}

	public void Save(){
		for(int i = 0; i < Weapons.Count; i++){
			Weapon weapon = Weapons[i];
			PlayerPrefs.SetInt("Weapon" + i + "Unlocked", Convert.ToInt32(weapon.Unlocked));
			PlayerPrefs.SetInt("Weapon" + i + "NewContent", Convert.ToInt32(weapon.NewContent));
			PlayerPrefs.SetInt("Weapon" + i + "DamageUpgrade", weapon.DamageUpgrade);
			PlayerPrefs.SetInt("Weapon" + i + "ClipSizeUpgrade", weapon.ClipSizeUpgrade);
			PlayerPrefs.SetInt("Weapon" + i + "SpeedUpgrade", weapon.SpeedUpgrade);
			PlayerPrefs.SetInt("Weapon" + i + "ReloadTimeUpgrade", weapon.ReloadTimeUpgrade);
		}
		SaveItems("Clothing", Clothing);
		SaveItems("Hats", Hats);
		SaveItems("Glasses", Glasses);

		// The upgrade buttons raise a level and then save, so the stats follow here.
		ApplyUpgrades();
	}

	/// <summary>
	/// Each upgrade level moves a stat a quarter of the way from its Start to its End value.
	/// </summary>
	void ApplyUpgrades(){
		foreach(Weapon weapon in Weapons){
			weapon.Damage = Mathf.Lerp(weapon.DamageStart, weapon.DamageEnd, weapon.DamageUpgrade / 4f);
			weapon.ClipSize = Mathf.RoundToInt(Mathf.Lerp(weapon.ClipSizeStart, weapon.ClipSizeEnd, weapon.ClipSizeUpgrade / 4f));
			weapon.Speed = Mathf.Lerp(weapon.SpeedStart, weapon.SpeedEnd, weapon.SpeedUpgrade / 4f);
			weapon.ReloadSpeed = Mathf.Lerp(weapon.ReloadTimeStart, weapon.ReloadTimeEnd, weapon.ReloadTimeUpgrade / 4f);
		}
	}

	public void SaveAmmo(){
		savedAmmo = new List<int>(Ammo);
	}

	/// <summary>
	/// Gives back the reserve kept by the last SaveAmmo and fills every clip.
	/// </summary>
	public void ResetAmmo(){
		Ammo.Clear();
		Ammo.AddRange(savedAmmo);

		foreach(Weapon weapon in Weapons){
			weapon.CurrentClip = weapon.ClipSize;
		}
	}

	/// <summary>
	/// After a level-up, the locked weapons that the new level makes buyable are marked as new.
	/// </summary>
	public void CheckNewContent(){
		foreach(Weapon weapon in Weapons){
			if(!weapon.Unlocked && weapon.LevelRequirement == Account.instance.PlayerLevel){
				weapon.NewContent = true;
			}
		}
		Save();
	}

	void LoadItems(string key, List<CustomizeItem> items){
		for(int i = 0; i < items.Count; i++){
			items[i].Unlocked = LoadBool(key + i + "Unlocked", items[i].Unlocked);
		}
	}

	void SaveItems(string key, List<CustomizeItem> items){
		for(int i = 0; i < items.Count; i++){
			PlayerPrefs.SetInt(key + i + "Unlocked", Convert.ToInt32(items[i].Unlocked));
		}
	}

	bool LoadBool(string key, bool defaultValue){
		return Convert.ToBoolean(PlayerPrefs.GetInt(key, Convert.ToInt32(defaultValue)));
	}
}
