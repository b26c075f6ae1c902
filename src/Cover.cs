using UnityEngine;

/// <summary>
/// A cover trigger: the player entering it takes cover, leaving it stands up.
/// </summary>
public class Cover : MonoBehaviour {

	public enum Axis { X, Y }

	public Axis myAxis;
	public bool positiveAxis;
	public Vector3 myDir;
	public bool Jumpable;

	void OnTriggerEnter(Collider other){
		if (other.GetComponent<Player>() != null){
			CoverManager.instance.SetCover(this);
		}
	}

	void OnTriggerExit(Collider other){
		if (other.GetComponent<Player>() != null){
			CoverManager.instance.RemoveCover(this);
		}
	}
}
