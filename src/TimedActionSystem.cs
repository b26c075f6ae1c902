using UnityEngine;
using System;

/// <summary>
/// Generic Class for any and all Timed Actions
/// assign a function to run every x amount of seconds, where x is based on a rate
/// </summary>
[DisallowMultipleComponent]
public class TimedActionSystem : MonoBehaviour
{
	//handles all spawning behaviour
	public event Action OnAction;          /// <summary>this event should be registered to during start 
	                                
	/// <summary>
	/// invoked when the timed action begins running
	/// </summary>
	public event Action OnRun;
	/// <summary>
	/// action to be performed when requested to stop
	/// </summary>
	public event Action OnStop;


	private float rate;         /// <summary>
	/// how often to spawn
	/// </summary>
	private float actionTime;
	private float currentTime;
	/// <summary>
	/// Nothing fires until Run is called.
	/// </summary>
	private bool paused = true; /// <summary>
	/// set to false in start, to prevent action before we are ready
	/// </summary>

	/// <summary>
	/// rate of spawning
	/// </summary>
	public float SpawnRate
	{
		get { return rate; }
		// A rate of 2 gives an interval of 0.5s. A rate of zero gives an infinite interval, so the
		// action never fires.
		set { rate = value; actionTime = 1 / rate; }//precalc
	}
    /// <summary>
    /// our total count
    /// </summary>
    public int TotalCount{ get; private set; }

	public void Reset()
	{
		// Only restarts the current interval. It does not unpause the timer or remove handlers.
		currentTime = 0;
	}
	public void ClearActions()
	{
		OnAction = null;
	}

	public void Run()
	{
		paused = false;
		if (OnRun != null)
		{
			OnRun();
		}
	}

	public void Stop()
	{
		paused = true;
		if (OnStop != null)
		{
			OnStop();
		}
	}

	private void Update()
	{
		if (paused)
			return;
		currentTime += Time.deltaTime;
		if (currentTime >= actionTime)
		{
			// Subtracting keeps the leftover time so the average interval holds. At most one
			// action fires per frame.
			currentTime -= actionTime;
			if (OnAction != null)
			{
				OnAction();
			}
            TotalCount++;
		}
	}
}
