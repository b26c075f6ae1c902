/*
 * A minimap that places pooled enemy blips and one objective marker relative to the player. Blips
 * come from blipPool in order, and the index handed back addresses the same Blip in Blips, so the
 * two lists match only until ResetRadar. FixedUpdate redraws once the game has started and turns
 * the radar by the player's yaw. Update scrolls the grid texture with the player's position.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Radar : MonoBehaviour {

	public RectTransform thisRadar;
	/// <summary>
	/// Half the radar width once SetRadar has run; markers are clamped to half of this value.
	/// </summary>
	private	float Radius = 100;
	public float Zoom = 250;
	private int index = 0;
	public Image Exit;
	public bool rotateWithPlayer;
	public AnimationCurve radarDistance;
	public RawImage grid;
	private Transform player;

	public List<Blip> Blips = new List<Blip>();
	public List<Image> blipPool = new List<Image>();

	public class Blip{
		public Transform target;
		public Image image;
		public RectTransform cone;
		public Image blipAlive;
		public Image blipDeath;
	}

	public void SetRadar(){
		Radius = thisRadar.sizeDelta.x/2;
	}

	public void ResetRadar(){
		Blips.Clear();
		index = 0;
		foreach (Image item in blipPool){
			item.gameObject.SetActive(false);
		}
		Exit.gameObject.SetActive(false);
	}

	void Update(){
		// The player is taken in UpdateRadar, which waits for the game to start.
		if (player == null){ return; }
		// One texture repeat per 50 world units, so moving 100 units along x shifts the grid by 2.
		float x = player.position.x/50;
		float y = player.position.z/50;
		grid.uvRect = new Rect(x, y, grid.uvRect.width, grid.uvRect.height);
	}

	/// <summary>
	/// The pool needs a free entry at index. The out value is the handle to pass to EnemyKilled.
	/// </summary>
	public void SetEnemy(Transform enemy, out int _index){
		Blip blip = new Blip();
		blip.target = enemy;
		blip.image = blipPool[index];
		blip.image.gameObject.SetActive(true);
		blip.cone = blip.image.transform.GetChild(0).GetComponent<RectTransform>();
		ResetBlip(blip);
		_index = index;
		index++;
		Blips.Add(blip);
	}

	/// <summary>
	/// A killed enemy keeps a black blip without its view cone.
	/// </summary>
	public void EnemyKilled(int _index){
		Blips[_index].cone.gameObject.SetActive(false);
		Blips[_index].image.color = Color.black;
	}


	public void ResetBlip(Blip blip){
		blip.cone.gameObject.SetActive(true);
		blip.image.color = Color.white;
	}

	void FixedUpdate () {
		if (GameManager.instance == null || GameManager.instance.GameStarted == false){
			return;
		}
		if (gameObject.activeSelf == false){
			return;
		}
		UpdateRadar();	
	}

	public void UpdateRadar(){
		if (player == null){
			player = GameManager.instance.player.transform;
		}

		thisRadar.transform.localEulerAngles = new Vector3(0,0,player.localEulerAngles.y);
		for (int i = 0; i < Blips.Count; i++){
			Blip item = Blips[i];
			item.image.transform.localEulerAngles = new Vector3(0,0,-item.target.eulerAngles.y);
			Vector2 vectorQ = new Vector2(player.position.x,player.position.z);   
 			Vector2 vectorP = new Vector2(item.target.position.x,item.target.position.z);   
		    Vector3 fromTo = vectorP - vectorQ ;   
            
            // The distance is divided by Zoom and clamped to Radius/2. With Zoom 250 and a radar
            // 200 wide, an enemy 5000 units away sits 20 units out, and anything beyond 12500
            // stays at 50.
            float dist = fromTo.magnitude/Zoom;
            fromTo.Normalize();
            fromTo *= (dist > Radius/2 ? Radius/2 : dist);
			item.image.transform.localPosition = fromTo;  
		}

		// When there is no current objective, the marker keeps its last state.
		if (LevelManager.instance == null || LevelManager.instance.currentRoom == null || LevelManager.instance.currentRoom.currentObjectiveSet == null || ObjectiveManager.instance.curObjective == null){ return; }
			Transform obj = null;
		if (ObjectiveManager.instance.curObjective.objectiveType == ObjectiveSet.ObjectiveTypes.ExitRoom){ 
			obj = ObjectiveManager.instance.curObjective.Trigger.transform;
		}
		if (ObjectiveManager.instance.curObjective.objectiveType == ObjectiveSet.ObjectiveTypes.PickUpItem){ 
			obj = ObjectiveManager.instance.curObjective.Item.transform;
		}

		// Only ExitRoom and PickUpItem objectives give a position, and for any other objective the
		// marker is hidden.
		if (obj == null){ 
			Exit.gameObject.SetActive(false);
			return;
		}
		Exit.gameObject.SetActive(true);
		Vector2 vectorQ2 = new Vector2(player.position.x,player.position.z);   
		Vector2 vectorP2 = new Vector2(obj.position.x,obj.position.z);   
		Vector3 fromTo2 = vectorP2 - vectorQ2 ;   
		        
		float dist2 = fromTo2.magnitude/Zoom;
		fromTo2.Normalize();
		fromTo2 *= (dist2 > Radius/2 ? Radius/2 : dist2);
		Exit.transform.localPosition = fromTo2;  

	}
}
