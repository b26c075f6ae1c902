/*
 * Tracks the cover the player is in and moves the player along a CoverJump node path. JumpCover
 * places the path at the player, turned to the player's yaw. Update then walks each segment from a
 * node to its nextNode, and the jump stops at the first node that has no nextNode.
 */
using UnityEngine;

public class CoverManager : MonoBehaviour {

	public static CoverManager instance;
	public Cover currentCover;
	public GameObject CoverJumpPrefab;
	public bool InTransition;

	private CoverJump currentCoverJump;
	private CoverJump.Node currentNode;
	private int jumpIndex;
	private Transform player;

	private Vector3 startPos = Vector3.zero;
	private Vector3 endPos = Vector3.zero;

	private float startTime;
	private float journeyLength;
	/// <summary>
	/// Travel speed in units per second, so a 4-unit segment takes 2 seconds.
	/// </summary>
	private float smooth = 2f;

	private Quaternion targetRotation;
	private float rotateSpeed = 3f;

	public void Init(){
		instance = this;
	}

	public void SetCover(Cover cover){
		currentCover = cover;
		GameManager.instance.player.EnterCover();
	}

	public void RemoveCover(Cover cover){
		currentCover = null;
		GameManager.instance.player.ExitCover();
	}

	public void JumpCover(){
		player = GameManager.instance.player.transform;
		currentCoverJump = CoverJumpPrefab.GetComponent<CoverJump>();
		currentCoverJump.transform.position = player.position;
		GameManager.instance.player.playerController.goingToJump = false;
		UIManager.instance.CoverJumpButton.SetActive(false);
		currentCoverJump.transform.eulerAngles = new Vector3(0,player.eulerAngles.y,0);
		GameManager.instance.player.animationCharacter.JumpCover();
		// Starts at -1 because UpdatePoint increments before it reads, so the first segment begins
		// at node 0.
		jumpIndex = -1;
		currentNode = currentCoverJump.Nodes[0];
		UpdatePoint(currentNode);
		InTransition = true;
	}

	void Update(){
		if (InTransition){
			// Equal endpoints mean there is no distance to cover, so the path advances instead;
			// this also keeps journeyLength away from 0 in MovePlayer.
			if (endPos != startPos){
				MovePlayer();
			} else {
				UpdatePoint(currentNode);
			}
		}
	}

	void MovePlayer(){
		float distCovered = (Time.time - startTime) * smooth;
		float journeyFraction = distCovered / journeyLength;
		player.transform.position = Vector3.Lerp(startPos, endPos, journeyFraction);
		// Lerp clamps its fraction at 1, so the player settles on endPos. Within 0.05 units
		// (0.0025 squared), the next segment begins.
		if ((player.transform.position - endPos).sqrMagnitude < 0.0025f){
			UpdatePoint(currentNode);
		}
		if (player.transform.position != endPos) {    
    		targetRotation = Quaternion.LookRotation(endPos - player.transform.position);
    		// The factor is capped at 1 so that a long frame cannot overshoot the target rotation.
    		float str = Mathf.Min(rotateSpeed * Time.deltaTime, 1);
    		player.transform.rotation = Quaternion.Lerp(player.transform.rotation, targetRotation, str);
		}

	}

	void UpdatePoint(CoverJump.Node startNode){
		jumpIndex++;
		currentNode = currentCoverJump.Nodes[jumpIndex];
		if (currentNode.nextNode == null){
			EndJump();
			return;
		}
		startPos = currentNode.thisNode.transform.position;
		endPos = currentNode.nextNode.transform.position;
		startTime = Time.time;
		journeyLength = Vector3.Distance(startPos,endPos);
	}

	void EndJump(){
		InTransition = false;
	}
}
