/*
 * Holds the player's saved progress and currency in a scene singleton and boots the scene. Awake
 * initializes the Database before calling Load, because rebuilding the weapon inventory reads
 * Database.instance.Weapons. It then calls Init on each manager it finds, works out the highest
 * unlocked campaign entry from LevelManager and opens the menu. Save and Load use the same
 * PlayerPrefs keys, but the weapon inventory and the highest unlocked level are rebuilt rather
 * than stored. Of the methods that change values, only CheckExperience saves.
 */
using UnityEngine;
using System.Collections.Generic;

public class Account : MonoBehaviour {

	/// <summary>
	/// Assigned first in Awake, so the managers initialized below can already reach the account
	/// through it.
	/// </summary>
	public static Account instance;
	public string PackageName;
	public string AdmobID;
	public string UnibillID;
	public string AnalyticsID;
	public string PushNotificationKey;

	public Weapon highestWeapon;
	/// <summary>
	/// A level-up that reaches this level pays 10 hard currency instead of 2.
	/// </summary>
	public int MaxLevel = 20;

	/*
	 * ACCOUNT DATA START
	 */
	public int HighestLevelUnlocked = 0;
	public int CampaignLevel = 0;
	public int PlayerLevel;
	public int Experience = 0;
	
	public int SoftCurrency = 0;
	public int HardCurrency = 0;

	public bool MuteMusic;
	public bool MuteSound;
	public int BodyArmor;
	public int AskForRatingCounter;

	public List<int> WeaponInventory = new List<int>();
	/*
	 * ACCOUNT DATA END
	 */


	[System.NonSerialized]
	public float AimingSensitivity = 2f;
	public bool UnlimitedAmmo = true;

	void Awake(){
		instance = this;
		
		// Each manager is optional and is initialized only if it is in the scene.
		if ((Database)FindObjectOfType(typeof(Database)) != null){
			((Database)FindObjectOfType(typeof(Database))).Init();
		}

		Load();

		if ((UIManager)FindObjectOfType(typeof(UIManager)) != null){
			((UIManager)FindObjectOfType(typeof(UIManager))).Init();									
		}
		if ((GameManager)FindObjectOfType(typeof(GameManager)) != null){
			((GameManager)FindObjectOfType(typeof(GameManager))).Init();									
		} 		
		if ((LevelSelect)FindObjectOfType(typeof(LevelSelect)) != null){
			((LevelSelect)FindObjectOfType(typeof(LevelSelect))).Init();									
		} 		
		if ((CoverManager)FindObjectOfType(typeof(CoverManager)) != null){
			((CoverManager)FindObjectOfType(typeof(CoverManager))).Init();									
		} 		
		if ((SpawnManager)FindObjectOfType(typeof(SpawnManager)) != null){
			((SpawnManager)FindObjectOfType(typeof(SpawnManager))).Init();									
		} 		
		if ((SoundManager)FindObjectOfType(typeof(SoundManager)) != null){
			((SoundManager)FindObjectOfType(typeof(SoundManager))).Init();									
		} 	
		if ((LevelManager)FindObjectOfType(typeof(LevelManager)) != null){
			((LevelManager)FindObjectOfType(typeof(LevelManager))).Init();									
		} 	
		if ((ObjectiveManager)FindObjectOfType(typeof(ObjectiveManager)) != null){
			((ObjectiveManager)FindObjectOfType(typeof(ObjectiveManager))).Init();									
		} 	
		if ((UIManager)FindObjectOfType(typeof(UIManager)) != null){
			((UIManager)FindObjectOfType(typeof(UIManager))).Init();									
		} 	
		if ((MenuManager)FindObjectOfType(typeof(MenuManager)) != null){
			((MenuManager)FindObjectOfType(typeof(MenuManager))).Init();									
		} 	
		if ((WeaponDealer)FindObjectOfType(typeof(WeaponDealer)) != null){
			((WeaponDealer)FindObjectOfType(typeof(WeaponDealer))).Init();									
		} 
		if ((ConfirmPurchase)FindObjectOfType(typeof(ConfirmPurchase)) != null){
			((ConfirmPurchase)FindObjectOfType(typeof(ConfirmPurchase))).Init();									
		}
		if ((CustomizeMenu)FindObjectOfType(typeof(CustomizeMenu)) != null){
			((CustomizeMenu)FindObjectOfType(typeof(CustomizeMenu))).Init();									
		}
		if ((PlayerCustomization)FindObjectOfType(typeof(PlayerCustomization)) != null){
			((PlayerCustomization)FindObjectOfType(typeof(PlayerCustomization))).SetCharacter();
		}
		if ((UnibillManager)FindObjectOfType(typeof(UnibillManager)) != null){
			((UnibillManager)FindObjectOfType(typeof(UnibillManager))).Init();
		}
		if ((FadeManager)FindObjectOfType(typeof(FadeManager)) != null){
			((FadeManager)FindObjectOfType(typeof(FadeManager))).Init();
		}
		// The entry before the first locked one; the last entry when all are unlocked.
		HighestLevelUnlocked = LevelManager.instance.Campaign.Count - 1;
		// Example: with entries 0 and 1 unlocked and entry 2 locked, the loop breaks at i = 2 and
		// stores 1, while a locked entry 0 gives -1. This needs LevelManager.instance, which its
		// Init above sets.
		for (int i=0; i < LevelManager.instance.Campaign.Count; i++){
			if (LevelManager.instance.Campaign[i].Unlocked == false){
				HighestLevelUnlocked = i - 1;
				break;
			}
		}
		
		MenuManager.instance.ShowMenu();
	}

	/// <summary>
	/// Booleans are stored as 0 or 1. Save also writes the player's customization and the Database,
	/// so GameManager.instance.player must exist.
	/// </summary>
	public void Save(){
		PlayerPrefs.SetInt("CampaignLevel", CampaignLevel);
		PlayerPrefs.SetInt("SoftCurrency", SoftCurrency);
		PlayerPrefs.SetInt("HardCurrency", HardCurrency);
		PlayerPrefs.SetInt("PlayerLevel", PlayerLevel);
		PlayerPrefs.SetInt("Experience", Experience);
		PlayerPrefs.SetFloat("AimingSensitivity", AimingSensitivity);
		PlayerPrefs.SetInt("MuteMusic", System.Convert.ToInt32(MuteMusic));
		PlayerPrefs.SetInt("MuteSound", System.Convert.ToInt32(MuteSound));
		PlayerPrefs.SetInt("BodyArmor", BodyArmor);
		PlayerPrefs.SetInt("AskForRatingCounter", AskForRatingCounter);
		GameManager.instance.player.myCustomization.Save();
		Database.instance.Save();
	}

	public void Load(){
		CampaignLevel = PlayerPrefs.GetInt("CampaignLevel", 0);
		SoftCurrency = PlayerPrefs.GetInt("SoftCurrency", 0);
		HardCurrency = PlayerPrefs.GetInt("HardCurrency", 0);
		// A fresh profile starts at level 1 with sensitivity 2, and every other value is 0.
		PlayerLevel = PlayerPrefs.GetInt("PlayerLevel", 1);
		Experience = PlayerPrefs.GetInt("Experience", 0);
		AimingSensitivity = PlayerPrefs.GetFloat("AimingSensitivity", 2f);
		MuteMusic = System.Convert.ToBoolean(PlayerPrefs.GetInt("MuteMusic", 0));
		MuteSound = System.Convert.ToBoolean(PlayerPrefs.GetInt("MuteSound", 0));
		BodyArmor = PlayerPrefs.GetInt("BodyArmor", 0);
		AskForRatingCounter = PlayerPrefs.GetInt("AskForRatingCounter", 0);
		// Load forces this to true, whatever the inspector holds.
		UnlimitedAmmo = true;
		SetWeaponInventory();
	}

	/// <summary>
	/// Fills the list with the Database indices of unlocked weapons, in order. highestWeapon ends
	/// as the last unlocked weapon, and keeps its previous value if none is unlocked.
	/// </summary>
	public void SetWeaponInventory(){
		WeaponInventory.Clear();
		for (int i = 0; i < Database.instance.Weapons.Count; i++){
			if (Database.instance.Weapons[i].Unlocked){
				WeaponInventory.Add(i);
				highestWeapon = Database.instance.Weapons[i];
			}
		}
	}

	/// <summary>
	/// Grants at most one level per call and keeps the surplus: with Experience 250 and target 100,
	/// the level rises once and 150 remains. Going from level 19 to 20 with MaxLevel 20 pays 10.
	/// </summary>
	public void CheckExperience(int target){
		if (Experience >= target){
			PlayerLevel++;
			Experience -= target;
			int rewardHardCurrency = (PlayerLevel == MaxLevel ? 10 : 2);
			HardCurrency += rewardHardCurrency;
			Save();
			MenuManager.instance.ShowLevelUp(PlayerLevel, rewardHardCurrency);
			Database.instance.CheckNewContent();
		}
	}

	public void IncreaseHardCurrency(int Amount){
		HardCurrency += Amount;
	}

	/// <summary>
	/// The balance is not checked here, so callers must make sure the amount is affordable.
	/// </summary>
	public void DecreaseHardCurrency(int Amount){
		HardCurrency -= Amount;
		SoundManager.instance.PlayBuySound();
	}

	public void IncreaseSoftCurrency(int Amount){
		SoftCurrency += Amount;
	}

	public void DecreaseSoftCurrency(int Amount){
		SoftCurrency -= Amount;
		SoundManager.instance.PlayBuySound();
	}

	/// <summary>
	/// Integer division of the argument, not of the stored balance: 10 gives 3 and 2 gives 0.
	/// </summary>
	public int ConvertSoftToHardCurrency(int SoftCurrency){
		return (SoftCurrency / 3);
	}
}
