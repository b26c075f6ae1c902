using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This Script is required on Enemy spawn points to populate the level with enemies.
/// </summary>
[RequireComponent(typeof(TimedActionSystem))]
public class SpawnSystem : MonoBehaviour
{

    public delegate void SpawnTrigger(GameObject obj, Waypoint wp);

    public event SpawnTrigger OnSpawnTrigger; /// <summary>
    /// event for OnSpawn trigger of an object
    /// </summary>

    private TimedActionSystem ts; /// <summary>
    /// how often to spawn
    /// </summary>


    public GameObject[] SpawnObjects; /// <summary>
    /// what to spawn
    /// </summary>


    public Waypoint[] SpawnPoints; /// <summary>
    /// where to spawn
    /// </summary>

    public GameObject Parent; /// <summary>
    /// where to store spawned objects
    /// </summary>

    private List<GameObject> spawned;    //just to get a store of objects to kill on reset

    private int spawnPointcount;

    // Awake, not Start: the room resets its wave as soon as it is activated, before Start would run.
    void Awake()
    {
        spawned = new List<GameObject>();//store any spawned objects so we can deactivate them later

        ts = GetComponent<TimedActionSystem>();//add a time system for when we spawn
        //setup spawn action by default
        ts.OnAction += OnSpawn;
    }
    private void OnEnemyKill(GameObject g)
    {
        spawned.Remove(g);
    }
    private void OnDisable()
    {
        ts.OnAction -= OnSpawn; //deactive if requested
    }

    void OnDestroy()
    {
        ts.OnAction -= OnSpawn;
    }

    public void Reset()
    {
        // Removing before adding keeps repeated Reset calls from subscribing this handler more
        // than once.
        LevelManager.instance.currentRoom.OnEnemyKill -= OnEnemyKill;
        LevelManager.instance.currentRoom.OnEnemyKill += OnEnemyKill;

        spawnPointcount = 0;
        //reset existing spawned objects
        if (spawned != null)
        {
            // Kills reported through OnEnemyKill are already out of the list, so only enemies
            // still alive are destroyed here.
            foreach (GameObject g in spawned)
            {
                Destroy(g);
            }
        }
        spawned.Clear();
        if (ts == null)
        {
            ts = GetComponent<TimedActionSystem>();//add a time system for when we spawn
        }

        ts.Reset();
    }

	public void ClearTimedTrigger(){
		ts.OnAction -= OnSpawn; //deactive if requested	
	}

    private void OnSpawn()
    {
        if (ts == null)
        {
            ts = GetComponent<TimedActionSystem>();//add a time system for when we spawn
        }
        if (SpawnObjects == null || SpawnPoints == null)
        {
            return;//If no objects or Spawn positions are set don't spawn
        }
        // The integer Random.Range excludes its upper bound, so both indices stay inside their
        // arrays.
        int spawnObjID = Random.Range(0, SpawnObjects.Length);//decide what to spawn
        int spawnIndex = Random.Range(0, SpawnPoints.Length);//decide where to spawn
        //Instantiate the object
        GameObject g = (GameObject)Instantiate(SpawnObjects[spawnObjID]);
        //setup parent if set
        if (Parent != null)
        {
            g.transform.SetParent(Parent.transform);
        }
        Waypoint wp = SpawnPoints[spawnIndex];
        g.transform.position = wp.transform.position;                 //move object to position

        //invoke object spawn behaviours
        if (OnSpawnTrigger != null)
        {
            // Subscribers receive the object after it has been parented and placed at the
            // waypoint.
            OnSpawnTrigger.Invoke(g, wp);
        }
        // Tracked so that Reset can destroy whatever is still alive.
        spawned.Add(g);
    }
    /// <summary>
    /// trigger a spawn call
    /// </summary>
    public void Spawn(int amount)
    {
        // An amount of zero or less spawns nothing.
        for (int i = 0; i < amount; i++)
        {
            OnSpawn();
        }
    }
}
