using UnityEngine;

/// <summary>
/// Drives the character's Animator: walking speed, the cover jump and death.
/// </summary>
public class AnimationCharacter : MonoBehaviour {

	public Animator animator;

	public void SetWalking(Vector3 speed){
		animator.SetFloat("Forward", speed.z);
		animator.SetFloat("Turn", speed.x);
	}

	public void JumpCover(){
		animator.SetTrigger("JumpCover");
	}

	public void Death(){
		animator.SetBool("Dead", true);
	}
}
