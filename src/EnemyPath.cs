using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawn points an objective set uses instead of its room's own.
/// </summary>
public class EnemyPath : MonoBehaviour {

	public List<Transform> EnemySpawns = new List<Transform>();
}
