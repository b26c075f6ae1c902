/*
 * Plays the campaign level whose room holds the spawn wave and checks the wave's timing,
 * placement, cap and shutdown. Burst size and interval come from the wave's curves evaluated at
 * the level index, so the assertions follow whatever the data holds. The room's own enemies come
 * first in currentEnemies, so only entries past them count as wave spawns.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SpawnWaveTests
{
    [Fact]
    public void TheRoomsWaveSpawnsAtItsPointsAtTheLevelsRateUpToTheCapAKillFreesASlotAndQuittingStopsIt()
    {
        Play.Start();
        // Single throws unless exactly one room in the level list has a SpawnWave.
        Room room = LevelManager.instance.Rooms.Select(r => r.myRoom).Single(r => r.SpawnWave != null);
        SpawnWaveModifier wave = room.SpawnWave;
        int level = LevelManager.instance.Campaign.FindIndex(l => l.Rooms[0].myRoom == room);
        Account.instance.CampaignLevel = level;
        MenuManager.instance.HideMenu();
        GameManager.instance.StartGame();
        for (int i = 0; i < 100 && !GameManager.instance.GameStarted; i++) Host.Step(0.02f);
        Play.Trigger(room.GetComponentInChildren<Cover>().gameObject);
        // The burst curve is scaled by 10 and truncated, so a curve value of 0.25 gives 2 enemies.
        // The interval is the reciprocal of frequency, so 2 per second gives 0.5 s.
        int own = room.EnemySpawns.Count, burst = (int)(wave.SpawnBurst.Evaluate(level) * 10);
        float interval = 1 / wave.Frequency.Evaluate(level);
        List<Enemy> Spawned() { return room.currentEnemies.Skip(own).ToList(); }

        // Stepping 0.05 s short of one interval and then 0.1 s past it brackets the first spawn.
        Host.Step(interval - 0.05f);
        Assert.Empty(Spawned());
        Host.Step(0.1f);
        Assert.Equal(burst, Spawned().Count);
        Vector3[] points = wave.GetComponent<SpawnSystem>().SpawnPoints.Select(p => p.transform.position).ToArray();
        Assert.All(Spawned(), e => Assert.Contains(points, p => Vector3.Distance(p, e.transform.position) < 0.5f));
        Assert.All(Spawned(), e => Assert.Same(Database.instance.Weapons[0], e.myWeapon));
        Assert.All(Spawned(), e => Assert.Equal(e.maxHealth, e.Health));

        // Running more than MaxSpawns intervals shows the wave stops at the cap rather than
        // growing.
        Host.Step(interval * (wave.MaxSpawns + 1));
        Assert.Equal(wave.MaxSpawns, Spawned().Count);
        int all = own + wave.MaxSpawns;
        Assert.Equal(all + "/" + all, UIManager.instance.EnemiesLeft.text);

        Enemy killed = Spawned()[0];
        killed.GetDamage(killed.maxHealth);
        Assert.Equal(1, LevelManager.instance.campaignStats.Kills);
        Assert.Equal(all - 1 + "/" + all, UIManager.instance.EnemiesLeft.text);
        // A kill frees one slot, so the next interval spawns one more and the enemies-left total
        // grows to all + 1.
        Host.Step(interval);
        Assert.Equal(wave.MaxSpawns + 1, Spawned().Count);
        Assert.Equal(all + "/" + (all + 1), UIManager.instance.EnemiesLeft.text);

        UIManager.instance.QuitToMenu();
        Host.Step(1.5f);
        // After quitting and stepping 1.5 s, the timer's fire count must stay fixed for three more
        // intervals.
        TimedActionSystem timer = wave.GetComponent<TimedActionSystem>();
        int fired = timer.TotalCount;
        Host.Step(interval * 3);
        Assert.Equal(fired, timer.TotalCount);
        Assert.Equal(0, Host.Errors);
    }
}
