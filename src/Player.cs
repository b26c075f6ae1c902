using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// The player's weapon, health, armor and cover state. Locks on to the nearest living enemy in range
/// and fires at it while the fire button is held.
/// </summary>
public class Player : MonoBehaviour {

	public enum PlayerState { Aiming, InCover, FiringInCover }

	public PlayerState playerState;
	public Camera mainCam;
	public PlayerCustomization myCustomization;
	public FirstPersonController playerController;
	public AnimationCharacter animationCharacter;
	public Weapon myWeapon;
	public Enemy targetEnemy;
	public Database.CharacterStats stats = new Database.CharacterStats();
	public float armor;
	/// <summary>
	/// Max health is the enemies' weapon damage times their count times this.
	/// </summary>
	public float healthFactor = 5;

	int weaponSlot;
	bool firing;
	bool reloading;
	Weapon reloadWeapon;
	bool dead;
	float nextShot;

	/// <summary>
	/// Equips the equipped weapon if owned, else the first owned one, and resets the rest.
	/// </summary>
	public void SetData(){
		weaponSlot = Mathf.Max(Account.instance.WeaponInventory.IndexOf(myCustomization.EquippedWeapon), 0);
		EquipWeapon();
		ResetData();
	}

	public void ResetData(){
		dead = false;
		firing = false;
		reloading = false;
		nextShot = 0;
		targetEnemy = null;
		ExitCover();
		armor = Account.instance.BodyArmor;
		UIManager.instance.PlayerHealthBar(stats);
		UIManager.instance.PlayerArmorBar(armor, 100);
		if (myWeapon != null){
			ShowAmmo();
		}
	}

	public void SetHealth(Weapon weapon, int enemies){
		stats.MaxHealth = weapon.Damage * enemies * healthFactor;
		stats.Health = stats.MaxHealth;
		UIManager.instance.PlayerHealthBar(stats);
	}

	void Update(){
		if (!GameManager.instance.GameStarted || myWeapon == null){
			return;
		}
		LockOn();
		if (!firing || reloading){
			return;
		}
		if (myWeapon.CurrentClip < myWeapon.AmmoPerShot){
			Reload();
		} else if (Time.time >= nextShot){
			Shoot();
		}
	}

	void LockOn(){
		targetEnemy = null;
		if (Tutorial.instance != null && GameManager.instance.GameIsTutorial && Tutorial.instance.cantLockon){
			return;
		}
		float nearest = myWeapon.Range;
		foreach (Enemy enemy in FindObjectsOfType<Enemy>()){
			float dist = Vector3.Distance(transform.position, enemy.transform.position);
			if (!enemy.Dead && dist <= nearest){
				nearest = dist;
				targetEnemy = enemy;
			}
		}
	}

	void Shoot(){
		nextShot = Time.time + 1f / myWeapon.Speed;
		myWeapon.CurrentClip -= myWeapon.AmmoPerShot;

		if (myWeapon.OneShotAudio){
			myWeapon.audio.PlayOneShot(myWeapon.audio.clip);
		} else {
			myWeapon.audio.Play();
		}
		WeaponModel model = myCustomization.WeaponModels[myWeapon.myIndex].GetComponent<WeaponModel>();
		if (model != null){
			model.FireWeapon();
		}

		if (targetEnemy != null && Random.Range(0, 100) < myWeapon.hitChance){
			targetEnemy.GetDamage(myWeapon.Damage);
		}
		ShowAmmo();
	}

	public void StartFiring(){
		firing = true;
		if (playerState == PlayerState.InCover){
			SetState(PlayerState.FiringInCover);
		}
	}

	public void StopFiring(){
		firing = false;
		if (playerState == PlayerState.FiringInCover){
			SetState(PlayerState.InCover);
		}
	}

	/// <summary>
	/// UIManager.Reload calls ReloadComplete when its fill runs out. Nothing happens with a full clip
	/// or an empty reserve.
	/// </summary>
	public void Reload(){
		if (myWeapon == null || reloading || myWeapon.CurrentClip >= myWeapon.ClipSize){
			return;
		}
		if (!Account.instance.UnlimitedAmmo && Database.instance.Ammo[(int)myWeapon.ammoType] <= 0){
			return;
		}
		reloading = true;
		reloadWeapon = myWeapon;
		UIManager.instance.Reload(myWeapon.ReloadSpeed);
	}

	public void ReloadComplete(){
		// A reload cut off by ResetData ends here.
		if (!reloading){
			return;
		}
		reloading = false;
		// The weapon that started the reload is refilled, even if another one is held now.
		int needed = reloadWeapon.ClipSize - reloadWeapon.CurrentClip;
		if (!Account.instance.UnlimitedAmmo){
			int ammoType = (int)reloadWeapon.ammoType;
			needed = Mathf.Min(needed, Database.instance.Ammo[ammoType]);
			Database.instance.Ammo[ammoType] -= needed;
		}
		reloadWeapon.CurrentClip += needed;
		ShowAmmo();
	}

	public void NextWeapon(){
		if (myWeapon == null){
			return;
		}
		weaponSlot = (weaponSlot + 1) % Account.instance.WeaponInventory.Count;
		EquipWeapon();
	}

	public void PreviousWeapon(){
		if (myWeapon == null){
			return;
		}
		int count = Account.instance.WeaponInventory.Count;
		weaponSlot = (weaponSlot - 1 + count) % count;
		EquipWeapon();
	}

	void EquipWeapon(){
		myWeapon = Database.instance.Weapons[Account.instance.WeaponInventory[weaponSlot]];
		myCustomization.EquippedWeapon = myWeapon.myIndex;
		myCustomization.ShowEquipped();
		UIManager.instance.SetWeaponLabel(myWeapon);
		ShowAmmo();
	}

	void ShowAmmo(){
		UIManager.instance.SetAmmo(myWeapon.CurrentClip, Database.instance.Ammo[(int)myWeapon.ammoType]);
	}

	/// <summary>
	/// Enemy fire: cover lowers the damage, armor absorbs first, and the player dies once at zero.
	/// </summary>
	public void GetDamage(float damage, Transform source){
		if (!GameManager.instance.GameStarted || dead){
			return;
		}
		if (playerState == PlayerState.InCover){
			damage *= GameManager.instance.damageInCover;
		} else if (playerState == PlayerState.FiringInCover){
			damage *= GameManager.instance.damageInHalfCover;
		}

		float absorbed = Mathf.Min(armor, damage);
		armor -= absorbed;
		stats.Health = Mathf.Max(stats.Health - (damage - absorbed), 0);

		UIManager.instance.PlayerHealthBar(stats);
		UIManager.instance.PlayerArmorBar(armor, 100);
		UIManager.instance.GetDamage(transform, source);

		if (stats.Health <= 0){
			dead = true;
			SoundManager.instance.PlayDeath();
			GameManager.instance.PlayerKilled();
		}
	}

	public void SaveArmor(){
		Account.instance.BodyArmor = Mathf.RoundToInt(armor);
	}

	public void EnterCover(){
		SetState(firing ? PlayerState.FiringInCover : PlayerState.InCover);
	}

	public void ExitCover(){
		SetState(PlayerState.Aiming);
		playerController.goingToJump = false;
		UIManager.instance.CoverJumpButton.SetActive(false);
	}

	void SetState(PlayerState state){
		playerState = state;
		playerController.CoverLogic(state);
	}

	public void ResetTarget(){
		targetEnemy = null;
	}

	/// <summary>
	/// Makes the look follow the spawn's facing from the next frame on.
	/// </summary>
	public void AdjustSpawnRotation(Transform spawn){
		playerController.ForceRotation(spawn.eulerAngles);
	}

	/// <summary>
	/// An owned weapon gives a clip of its ammo and is taken; one not owned is left lying.
	/// </summary>
	public void PickupWeapon(Weapon weapon, out bool taken){
		taken = Account.instance.WeaponInventory.Contains(weapon.myIndex);
		if (!taken){
			return;
		}
		Database.instance.Ammo[(int)weapon.ammoType] += weapon.ClipSize;
		SoundManager.instance.PlayLootpickup();
		ShowAmmo();
	}
}
