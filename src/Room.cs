/*
 * Runs one playable room. EnterRoom shows the chosen objective set's player spawn and starts its
 * objectives, then ResetRoom clears and respawns enemies, arms them, places the player and starts
 * the optional spawn wave. AddEnemy places each enemy and registers it with the kill counter, the
 * radar and campaignStats. EnemyKilled lowers the count, may drop loot, records the kill for the
 * end screen and notifies objectives, the tutorial and OnEnemyKill listeners.
 */
using System.Collections.Generic;
using UnityEngine;

public class Room : MonoBehaviour
{
    [System.NonSerialized]
    public ObjectiveSet currentObjectiveSet;

    public List<ObjectiveSet> ObjectiveSets = new List<ObjectiveSet>();

    public List<Transform> EnemySpawns = new List<Transform>();
    public Transform EnemySpawnParent;
    public Transform container;

    public List<Enemy> currentEnemies = new List<Enemy>();

    // The room's timed spawn wave, if it has one.
    public SpawnWaveModifier SpawnWave;

    /// <summary>
    /// Set by AlertEnemies and cleared by ResetRoom; LevelManager reads it when the room ends to
    /// decide whether it counts as stealthed.
    /// </summary>
    public bool EnemiesAlerted;

    /// <summary>
    /// Seconds this room adds to the level's target completion time in SetCampaign.
    /// </summary>
    public float CompletionTimeReward = 0;

    /// <summary>
    /// Enemies alive now; shown against MaxEnemies, the number spawned since the last reset.
    /// </summary>
    int EnemiesInRoom;

    int MaxEnemies;

    public delegate void EnemyKilledCallback(GameObject g = null);
    public event EnemyKilledCallback OnEnemyKill;

    /// <summary>
    /// Only the objective set at data.ObjectiveSet gets its player spawn shown and becomes current;
    /// if no set has that index, currentObjectiveSet keeps its previous value. Objectives start
    /// before ResetRoom spawns the enemies.
    /// </summary>
    public void EnterRoom(LevelManager.RoomData data)
    {
        for (int i = 0; i < ObjectiveSets.Count; i++)
        {
            if (i == data.ObjectiveSet)
            {
                //This is to avoid a ****** null exception that I can't find
                if (ObjectiveSets[i].PlayerSpawn != null)
                    ObjectiveSets[i].PlayerSpawn.gameObject.SetActive(true);

                currentObjectiveSet = ObjectiveSets[i];
            }
            else
            {
                if (ObjectiveSets[i].PlayerSpawn != null)
                    ObjectiveSets[i].PlayerSpawn.gameObject.SetActive(false);
            }
        }

        ObjectiveManager.instance.StartObjectiveSet(currentObjectiveSet);
        ResetRoom();
    }

    public void AlertDanger()
    {
        UIManager.instance.AlertDanger();
    }

    public void StopAlertDanger()
    {
        UIManager.instance.StopAlertDanger();
    }

    /// <summary>
    /// Alerts every current enemy, swaps the danger warning for the alerted banner and switches to
    /// the action music.
    /// </summary>
    public void AlertEnemies()
    {
        EnemiesAlerted = true;

        foreach (Enemy enemy in currentEnemies)
        {
            enemy.SetAlerted();
        }

        StopAlertDanger();

        ObjectiveManager.instance.PlayerDetected();

        SoundManager.instance.PlayAction();
        UIManager.instance.EnemiesAlerted.SetActive(true);
    }

    /// <summary>
    /// The drop roll passes when Random.value is below the enemy weapon's DropChance; e.g. 0.25
    /// drops about one time in four. The kill is credited to the weapon the player holds.
    /// </summary>
    public void EnemyKilled(Enemy enemy)
    {
        float dropChance = enemy.myWeapon.DropChance;

        if (Random.value < dropChance)
            ((GameObject)Instantiate(LevelManager.instance.LootPrefab, enemy.transform.position, Quaternion.identity)).GetComponent<Loot>().SetLoot(enemy.myWeapon);

        EnemiesInRoom--;

        UIManager.instance.UpdateEnemiesLeft(EnemiesInRoom, MaxEnemies);
        UIManager.instance.currentRadar.EnemyKilled(enemy.radarIndex);

        //Set data for end screen
        string wepUsed = GameManager.instance.player.myWeapon.Name;
        if (LevelManager.instance.campaignStats.KillsPerWeapon.ContainsKey(wepUsed))
        {
            LevelManager.instance.campaignStats.KillsPerWeapon[wepUsed] = LevelManager.instance.campaignStats.KillsPerWeapon[wepUsed] + 1;
        }
        else
        {
            LevelManager.instance.campaignStats.KillsPerWeapon.Add(wepUsed, 1);
        }

        LevelManager.instance.campaignStats.Kills++;
        //End of set data for end screen

        ObjectiveManager.instance.CheckObjective();

        // The enemy stays in currentEnemies; only RemoveEnemy or a room reset takes it out.
        enemy.Dead = true;

        enemy.myBox.enabled = false;

        if (GameManager.instance.player.targetEnemy == enemy)
            GameManager.instance.player.ResetTarget();

        enemy.animationCharacter.Death();
            
        if (OnEnemyKill != null)
            OnEnemyKill(enemy.gameObject);

        if (GameManager.instance.GameIsTutorial)
        {
            Tutorial.instance.EnemyKilled();
        }
    }

    public void RemoveEnemy(Enemy enemy)
    {
        currentEnemies.Remove(enemy);
        Destroy(enemy.gameObject);
    }

    /// <summary>
    /// Every enemy gets weapon 0, and the player's health is set from database weapon 0 and the
    /// number of enemies.
    /// </summary>
    public void SetRoomDifficulty()
    {
        for (int i = 0; i < currentEnemies.Count; i++)
        {
            currentEnemies[i].GiveWeapon(0);
        }

        int weaponIndex = 0;
        
        GameManager.instance.player.SetHealth(Database.instance.Weapons[weaponIndex], currentEnemies.Count);
    }

    /// <summary>
    /// Rebuilds the room from scratch: removes old enemies, spawns one per spawn point, then places
    /// the player and starts the room's wave, if it has one.
    /// </summary>
    public void ResetRoom()
    {
        UIManager.instance.firstRadar.ResetRadar();
        UIManager.instance.secondRadar.ResetRadar();

        EnemiesInRoom = 0;

        // Iterates over a copy because RemoveEnemy removes entries from currentEnemies.
        List<Enemy> killList = new List<Enemy>(currentEnemies);
        foreach (Enemy enemy in killList)
        {
            RemoveEnemy(enemy);
        }

        List<Transform> EnemySpawnList;

        // A custom path on the objective set replaces the room's default spawn points.
        if (currentObjectiveSet.CustomPath != null)
        {
            EnemySpawnList = new List<Transform>(currentObjectiveSet.CustomPath.EnemySpawns);
        }
        else
        {
            EnemySpawnList = new List<Transform>(EnemySpawns);
        }

        for (int i = 0; i < EnemySpawnList.Count; i++)
        {
            GameObject enemyObject = null;

            SpawnManager.instance.SpawnEnemy(out enemyObject);

            AddEnemy(enemyObject, EnemySpawnList[i].GetComponent<Waypoint>());
        }

        SetRoomDifficulty();

        EnemiesAlerted = false;
     
        // Starts as the number spawned by this reset; SpawnWaveEnemy raises it later.
        MaxEnemies = EnemiesInRoom;

        UIManager.instance.UpdateEnemiesLeft(EnemiesInRoom, MaxEnemies);

        GameManager.instance.player.transform.position = currentObjectiveSet.PlayerSpawn.position;

        GameManager.instance.player.transform.localEulerAngles = currentObjectiveSet.PlayerSpawn.localEulerAngles;
        GameManager.instance.player.AdjustSpawnRotation(currentObjectiveSet.PlayerSpawn);

        //Choose the radar to update first
        UIManager.instance.SetCurrentRadar(currentObjectiveSet.PlayerSpawn.GetComponent<PlayerSpawn>().radarLevel);

        UIManager.instance.EnemiesAlerted.SetActive(false);
        Time.timeScale = 1;

        UIManager.instance.ResetUI();
        SoundManager.instance.PlaySneak();
        ObjectiveManager.instance.ShowObjectives();

        GameManager.instance.GameStarted = true;

        if (SpawnWave != null)
        {
            SpawnWave.ClearTriggers();
            SpawnWave.Reset();
            SpawnWave.Init(LevelManager.instance.campaignDifficulty);
            SpawnSystem spawner = SpawnWave.GetComponent<SpawnSystem>();
            // Removing before adding keeps a single subscription however many times the room
            // resets.
            spawner.OnSpawnTrigger -= SpawnWaveEnemy;
            spawner.OnSpawnTrigger += SpawnWaveEnemy;
            SpawnWave.GetComponent<TimedActionSystem>().Run();
        }
    }

    /// <summary>
    /// Places an enemy at its waypoint in this room and counts it: patrol, kill target and radar blip.
    /// </summary>
    void AddEnemy(GameObject enemyObject, Waypoint waypoint)
    {
        enemyObject.transform.position = waypoint.transform.position;
        enemyObject.transform.parent = container;
        enemyObject.transform.rotation = waypoint.transform.rotation;

        Enemy enemy = enemyObject.GetComponent<Enemy>();
        currentEnemies.Add(enemy);
        enemy.SetData(waypoint);

        EnemiesInRoom++;

        // Each reset spawns and counts again, so TargetKills grows with every reset of the room.
        if (LevelManager.instance != null)
        {
            LevelManager.instance.campaignStats.TargetKills++;
        }

        int index;

        // Radar level 0 goes to the first radar and any other value to the second; the returned
        // index lets EnemyKilled clear the right blip.
        if (waypoint.radarLevel == 0)
            UIManager.instance.firstRadar.SetEnemy(enemyObject.transform, out index);
        else
            UIManager.instance.secondRadar.SetEnemy(enemyObject.transform, out index);

        enemy.radarIndex = index;
    }

    // A wave enemy is armed like the room's own; the counter shows those left of all spawned so far.
    void SpawnWaveEnemy(GameObject enemyObject, Waypoint waypoint)
    {
        AddEnemy(enemyObject, waypoint);
        enemyObject.GetComponent<Enemy>().GiveWeapon(0);
        MaxEnemies++;
        UIManager.instance.UpdateEnemiesLeft(EnemiesInRoom, MaxEnemies);
    }

    /// <summary>
    /// Stops the wave's timed actions; does nothing for a room without a wave.
    /// </summary>
    public void StopWave()
    {
        if (SpawnWave != null)
            SpawnWave.GetComponent<TimedActionSystem>().Stop();
    }
}
