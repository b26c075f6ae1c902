/*
 * Launches the standalone test room and checks its setup. Room zero's three enemies stand at their
 * spawn points in order, the player stands at the objective set's spawn, and the game is already
 * started. Walking toward the enemies must then alert them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class TestRoomTests
{
    [Fact]
    public void TestRoomStartsRoomZeroAndEnemiesSpotThePlayerWalkingUp()
    {
        Play.Start(testRoom: true);
        Room room = Object.FindObjectOfType<TestRoom>().roomToPlay;
        Assert.Equal(3, room.currentEnemies.Count);
        for (int i = 0; i < 3; i++)
            Assert.Equal(room.EnemySpawns[i].position, room.currentEnemies[i].transform.position);
        Assert.Equal(room.currentObjectiveSet.PlayerSpawn.position, Play.Player.transform.position);
        Assert.True(GameManager.instance.GameStarted);

        // A second of standing still must not alert anyone.
        Host.Step(1);
        Assert.False(room.EnemiesAlerted);
        Vector3 enemyStart = room.currentEnemies[0].transform.position;
        // Pushing the stick 100 px up from its start walks the player forward along +z. The loop
        // allows up to 5 s for the enemies to spot them.
        UIManager.instance.joystick.OnPointerDown(new PointerEventData { position = Scene.JoystickStart + new Vector3(0, 100, 0) });
        for (int i = 0; i < 50 && !room.EnemiesAlerted; i++) Host.Step(0.1f);
        UIManager.instance.joystick.OnPointerUp(new PointerEventData());

        Assert.True(room.EnemiesAlerted);
        Assert.True(Play.Player.transform.position.z > 5);
        Assert.NotEqual(enemyStart, room.currentEnemies[0].transform.position);
        Assert.True(UIManager.instance.EnemiesAlerted.activeSelf);
        Assert.True(GameManager.instance.GameStarted);
        Assert.Equal(0, Host.Errors);
    }
}
