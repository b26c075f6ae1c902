using UnityEngine;

/// <summary>
/// A spawn or patrol point; enemies walk from one to its next. A null next waypoint ends the patrol.
/// </summary>
public class Waypoint : MonoBehaviour {

	public int radarLevel;
	public Waypoint nextWaypoint;
}
