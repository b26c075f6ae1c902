using UnityEngine;

/// <summary>
/// Modifier to allow behaviour changes of the Spawnsystem per level
/// </summary>
[RequireComponent(typeof(TimedActionSystem))]
[RequireComponent(typeof(SpawnSystem))]public class SpawnWaveModifier : MonoBehaviour {

	private SpawnSystem ss;//access to the main system
	private TimedActionSystem ts;//for configuration 
	public AnimationCurve Frequency;/// <summary>
	/// allows the rate of spawning to vary by level
	/// </summary>
	public AnimationCurve SpawnBurst;/// <summary>
	/// allows the amount released per trigger to vary by level
	/// </summary>
	private int spawnBurstAmount = 1; //amount per burst

	public int MaxSpawns = -1; /// <summary>
	/// if set to zero or less means unlimited,can be configured to set the maximum amount of spawns in a spawn point in total
	/// not taking into account kills vs spawns
	/// usefull for stopping sudden border spam
	/// </summary>

	private int currentSpawn;/// <summary>
	/// how many spawns since last reset, done this way due to locked gameplay where reset is called on a wave by wave basis
	/// also quicker than subscribing to events as we don't care who dies 
	/// </summary>

	/// <summary>
	/// public access to the rate of the time action system for configuration
	/// </summary>
	public float Rate { get { return ts.SpawnRate; } set { ts.SpawnRate = value;} }
	
	// Awake, not Start: the room resets and inits the wave as soon as it is activated.
	void Awake () 
	{
		ss = GetComponent<SpawnSystem> ();
		ts = GetComponent<TimedActionSystem> ();

	}

	// Start, after every Awake on this object: SpawnSystem's Awake adds the default handler first.
	void Start ()
	{
		// Drops the default one-per-tick spawn so that ticks only go through this modifier's burst
		// and cap logic.
		ss.ClearTimedTrigger ();
	}

	//called periodically per wave to set the rate of spawning dependant on the modifier
	public void Init(float level)
	{
		// Each Init adds handlers again, so call ClearTriggers before the next Init or spawns and
		// kill counts will stack.
		ts.OnAction += OnSpawn;//register the spawn to the actions
		Rate = Frequency.Evaluate(level);//get the rate
		// The curve value is scaled by ten and truncated, e.g. 0.35 gives 3 per burst.
		spawnBurstAmount = (int)(SpawnBurst.Evaluate(level) * 10f);//determine how many to release per burst
		LevelManager.instance.currentRoom.OnEnemyKill += OnEnemyKill;
	}

	public void ClearTriggers()
	{
		ts.OnAction -= OnSpawn;//unregister the spawn from the actions
		LevelManager.instance.currentRoom.OnEnemyKill -= OnEnemyKill;

	}

    private void OnEnemyKill(GameObject g)
    {
        // Each kill frees a slot under MaxSpawns, so the cap limits enemies alive since Reset
        // rather than the total spawned.
        currentSpawn--;
    }
	//this is invoked on each spawn trigger from the TimedActionSystem
	private void OnSpawn()
	{
		//calculate if we are allowed to spawn anymore
		int spawnAmount = MaxSpawns<=0?spawnBurstAmount:Mathf.Min (spawnBurstAmount, MaxSpawns - currentSpawn);
		// With MaxSpawns 10, currentSpawn 8 and a burst of 3, only 2 are spawned and the count
		// reaches 10.
		currentSpawn+=spawnAmount;
		//spawn the amount determinted
		ss.Spawn(spawnAmount);//this will cause creation of objects at appropriate positions
	}

	public void Reset()
	{
		// The counter restarts while SpawnSystem destroys the survivors, which keeps both in step.
		currentSpawn = 0;
		ss.Reset ();
	}
}
