using UnityEngine;

/// <summary>
/// Patrols its waypoints until it sees the player, then alerts its room and shoots the player.
/// Its room is the Room it was spawned under.
/// </summary>
public class Enemy : MonoBehaviour {

	public Weapon myWeapon;
	public float maxHealth = 100;
	public float Health;
	public bool Dead;
	public int radarIndex;
	public Collider myBox;
	public AnimationCharacter animationCharacter;
	public Transform healthBarPoint;

	[Header("Behaviour")]
	public float walkSpeed = 1.5f;
	public float viewDistance = 15f;
	public float viewAngle = 90f;
	public float dangerDistance = 6f;

	Room room;
	Waypoint target;
	bool alerted;
	bool inDanger;
	float nextShot;

	public void SetData(Waypoint waypoint){
		room = GetComponentInParent<Room>();
		Health = maxHealth;
		Dead = false;
		alerted = false;
		inDanger = false;
		myBox.enabled = true;
		target = waypoint.nextWaypoint;
	}

	public void GiveWeapon(int index){
		myWeapon = Database.instance.Weapons[index];
	}

	public void SetAlerted(){
		alerted = true;
		inDanger = false;
		// The first shot comes one weapon interval after the alert.
		nextShot = Time.time + 1f / myWeapon.Speed;
		animationCharacter.SetWalking(Vector3.zero);
	}

	/// <summary>
	/// Player fire: alerts the room, and the killing hit reports to the room once.
	/// </summary>
	public void GetDamage(float damage){
		if (Dead){
			return;
		}
		if (!room.EnemiesAlerted){
			room.AlertEnemies();
		}
		// Being seen may have failed the mission; then the kill no longer counts.
		if (!GameManager.instance.GameStarted){
			return;
		}
		Health -= damage;
		if (Health <= 0){
			Health = 0;
			Dead = true;
			room.EnemyKilled(this);
		}
	}

	void Update(){
		// An enemy not set up by SetData (no room) stays idle.
		if (!GameManager.instance.GameStarted || Dead || room == null){
			return;
		}
		if (alerted){
			Shoot();
		} else {
			Patrol();
			Watch();
		}
	}

	void Patrol(){
		if (target == null){
			animationCharacter.SetWalking(Vector3.zero);
			return;
		}
		Vector3 toTarget = target.transform.position - transform.position;
		toTarget.y = 0;
		float step = walkSpeed * Time.deltaTime;
		if (toTarget.magnitude <= step){
			transform.position += toTarget;
			target = target.nextWaypoint;
			return;
		}
		transform.rotation = Quaternion.LookRotation(toTarget);
		transform.position += toTarget.normalized * step;
		animationCharacter.SetWalking(Vector3.forward);
	}

	void Watch(){
		Player player = GameManager.instance.player;
		Vector3 toPlayer = player.transform.position - transform.position;
		toPlayer.y = 0;
		float dist = toPlayer.magnitude;

		if (player.playerState == Player.PlayerState.Aiming && dist < viewDistance && Vector3.Angle(transform.forward, toPlayer) < viewAngle / 2){
			room.AlertEnemies();
			return;
		}

		bool danger = dist < dangerDistance;
		if (danger != inDanger){
			inDanger = danger;
			if (danger){
				room.AlertDanger();
			} else {
				room.StopAlertDanger();
			}
		}
	}

	void Shoot(){
		Player player = GameManager.instance.player;
		Vector3 toPlayer = player.transform.position - transform.position;
		toPlayer.y = 0;
		if (toPlayer != Vector3.zero){
			transform.rotation = Quaternion.LookRotation(toPlayer);
		}
		if (Time.time < nextShot){
			return;
		}
		nextShot = Time.time + 1f / myWeapon.Speed;
		if (Random.Range(0, 100) < myWeapon.hitChance){
			player.GetDamage(myWeapon.Damage, transform);
		}
	}
}
