/*
 * Lights one of four screen-edge indicators for the side a hit came from. FixedUpdate fades each
 * lit indicator over two seconds and hides it once its alpha reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageDirectionHandler : MonoBehaviour {

	[System.Serializable]
	public class DamageDirection{
		public bool isActive = false;
		public Image image;
		public float startTime = 0;
	}

	public DamageDirection damageForward;
	public DamageDirection damageLeft;
	public DamageDirection damageBack;
	public DamageDirection damageRight;

	void FixedUpdate(){
		if (damageForward.isActive){
			directionLogic(damageForward);
		}
		if (damageLeft.isActive){
			directionLogic(damageLeft);
		}
		if (damageBack.isActive){
			directionLogic(damageBack);
		}
		if (damageRight.isActive){
			directionLogic(damageRight);
		}
	}

	void directionLogic(DamageDirection item){
		// Alpha falls linearly from 1, so one second after the hit it is 0.5.
		float alpha = 1 - (Time.time - item.startTime)/2f;
		if (alpha <= 0){
			RemoveDamageDirection(item);
		}
		item.image.color = new Color(item.image.color.r, item.image.color.g, item.image.color.b, alpha);
	}

	void SetDamageDirection(DamageDirection item){
		item.startTime = Time.time;
		item.image.gameObject.SetActive(true);
		item.isActive = true;
	}

	void RemoveDamageDirection(DamageDirection item){
		item.image.gameObject.SetActive(false);
		item.isActive = false;
	}

	void ShowDamageDirection(Transform player, Transform source){
		// Points from the source to the player in the player's local frame, so a source straight
		// ahead gives a negative z.
		Vector3 offset = player.InverseTransformDirection(player.position - source.position);
		float forwardOffset = Vector3.Dot(Vector3.forward, offset);
		float dist = Vector3.Distance(source.position, player.position);
		
		// Forward covers sources within 60 degrees of straight ahead. Example: a source 10 units
		// away at 45 degrees gives z of about -7.07, which is below -5. Back is the mirror case.
		if(forwardOffset < -dist/2){
			SetDamageDirection(damageForward);
		}
		// Positive x means the player is right of the source, so the source is on the left.
		if (forwardOffset > -dist/2 && forwardOffset < dist/2 && offset.x > 0){
			SetDamageDirection(damageLeft);
		}
		if (forwardOffset > dist/2){
			SetDamageDirection(damageBack);
		}
		if (forwardOffset > -dist/2 && forwardOffset < dist/2 && offset.x < 0){
			SetDamageDirection(damageRight);
		}
	}

	public void GetDamage(Transform player, Transform source){
		ShowDamageDirection(player, source);
	}
}
