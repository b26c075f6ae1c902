using System.Linq;
using UnityEngine;
using Xunit;

public class SpawnWaveTests
{
    [Fact]
    public void WaveFiresAtItsRateOnceRunSpawnsAtWaypointsUpToTheCapWhichAKillFreesAndResetClears()
    {
        Play.Start();
        Play.StartLevel(s => true);
        GameObject wave = GameObject.Find("SpawnWave");
        TimedActionSystem timer = wave.GetComponent<TimedActionSystem>();
        SpawnWaveModifier modifier = wave.GetComponent<SpawnWaveModifier>();
        Vector3[] points = wave.GetComponent<SpawnSystem>().SpawnPoints.Select(p => p.transform.position).ToArray();

        modifier.Init(10);
        Assert.Equal(2, modifier.Rate);
        Host.Step(1);
        Assert.Equal(0, timer.TotalCount);

        timer.Run();
        Host.Step(0.4f);
        Assert.Equal(0, timer.TotalCount);
        Host.Step(0.2f);
        Assert.Equal(1, timer.TotalCount);
        Enemy[] spawned = wave.GetComponentsInChildren<Enemy>();
        Assert.Equal(3, spawned.Length);
        Assert.All(spawned, e => Assert.Contains(e.transform.position, points));

        Host.Step(1);
        Assert.Equal(3, timer.TotalCount);
        Assert.Equal(5, wave.GetComponentsInChildren<Enemy>().Length);

        UIManager.instance.PressFire();
        for (int i = 0; i < 100 && LevelManager.instance.campaignStats.Kills == 0; i++) Host.Step(0.1f);
        UIManager.instance.ReleaseFire();
        Host.Step(0.5f);
        Assert.Equal(6, wave.GetComponentsInChildren<Enemy>().Length);

        modifier.Reset();
        Host.Step(0.1f);
        Assert.Empty(wave.GetComponentsInChildren<Enemy>());
        Assert.Equal(0, Host.Errors);
    }
}
