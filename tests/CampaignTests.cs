/*
 * Drives whole campaign levels through the game's managers and checks what the player sees. The
 * first test starts the game from the menu and checks the loading screen, enemy placement, radar
 * blips, health, objective rows, music and the player's spawn. It runs once for a level whose
 * first objective set has a custom path and once for a level whose set has none. The second test
 * takes a two-room level, clears each room in turn, and checks the hand-over to the second room
 * and the victory payout.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CampaignTests
{
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CampaignStartLoadsTheFirstRoomAndPlacesThePlayer(bool customPath)
    {
        Play.Start();
        LevelManager levels = LevelManager.instance;
        // Picks the first level whose first room's first objective set has a custom path or lacks
        // one, as this test case asks.
        int level = levels.Campaign.FindIndex(l => (l.Rooms[0].myRoom.ObjectiveSets[0].CustomPath != null) == customPath);
        Account.instance.CampaignLevel = level;
        Room room = levels.Campaign[level].Rooms[0].myRoom;
        ObjectiveSet set = room.ObjectiveSets[0];
        // Gives the spawn a known facing so that the last check can see the player turned to 90
        // degrees about y.
        set.PlayerSpawn.eulerAngles = new Vector3(0, 90, 0);
        MenuManager.instance.HideMenu();
        Assert.Contains("banner shown", Play.Printed(GameManager.instance.StartGame));
        GameObject loading = LoadingScreen.Instance.LoadingScreenObject;
        Assert.True(loading.activeSelf);
        // Stepping just past one second lets the loading screen close; text printed during the
        // step is captured to check the logged event and the screen switch.
        string hits = Play.Printed(() => Host.Step(1.02f));
        Assert.False(loading.activeSelf);
        Assert.Contains("event Play Campaign / Room " + level, hits);
        Assert.Contains("screen Game", hits);

        // Enemies stand on the custom path's spawns when the set has one, otherwise on the room's
        // own spawns, in the same order.
        List<Transform> spawns = customPath ? set.CustomPath.EnemySpawns : room.EnemySpawns;
        Assert.Equal(spawns.Select(s => s.position), room.currentEnemies.Select(e => e.transform.position));
        UIManager ui = UIManager.instance;
        // Spawns with radarLevel 0 show on the first radar and the rest on the second.
        int near = spawns.Count(s => s.GetComponent<Waypoint>().radarLevel == 0);
        Assert.Equal(near, ui.firstRadar.Blips.Count);
        Assert.Equal(spawns.Count - near, ui.secondRadar.Blips.Count);
        Assert.True(ui.firstRadar.Blips[0].image.gameObject.activeSelf);
        // Max health is the first weapon's damage times the number of spawns times the player's
        // healthFactor, and it starts full.
        Assert.Equal(Database.instance.Weapons[0].Damage * spawns.Count * Play.Player.healthFactor, ui.PlayerHealth.maxValue);
        Assert.Equal(ui.PlayerHealth.maxValue, ui.PlayerHealth.value);
        ObjectiveEntry row = ObjectiveManager.instance.Entries[0];
        Assert.Equal(set.Objectives[0].text, row.Label.text);
        Assert.Equal("1/" + set.Objectives.Count, row.curObjectiveText.text);
        Assert.False(ObjectiveManager.instance.Entries[set.Objectives.Count].gameObject.activeSelf);
        Assert.True(SoundManager.instance.SneakMusic.isPlaying);
        Assert.False(SoundManager.instance.MenuMusic.isPlaying);

        // The player's position and facing are checked after one more step.
        Host.Step(0.1f);
        Assert.Equal(set.PlayerSpawn.position, Play.Player.transform.position);
        Assert.Equal(90, Play.Player.transform.eulerAngles.y, 1);
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void TheFirstRoomsEndStartsTheSecondAndTheSecondsEndCompletesTheLevel()
    {
        Play.Start();
        LevelManager levels = LevelManager.instance;
        int level = levels.Campaign.FindIndex(l => l.Rooms.Count == 2);
        LevelManager.CampaignLevel played = levels.Campaign[level];
        Play.StartLevel(level);
        Play.ClearRoom();
        Room second = played.Rooms[1].myRoom;
        Assert.Same(second, levels.currentRoom);
        Assert.False(played.Rooms[0].myRoom.gameObject.activeSelf);
        Assert.False(UIManager.instance.EndScreen.gameObject.activeSelf);
        Assert.Same(second.ObjectiveSets[0].Objectives[0], ObjectiveManager.instance.curObjective);
        Assert.Equal(second.ObjectiveSets[0].Objectives[0].text, ObjectiveManager.instance.Entries[0].Label.text);
        Assert.Equal(second.EnemySpawns.Select(s => s.position), second.currentEnemies.Select(e => e.transform.position));
        // The second room starts with all three of its enemies left.
        Assert.Equal("3/3", UIManager.instance.EnemiesLeft.text);
        Host.Step(0.1f);
        Assert.Equal(second.ObjectiveSets[0].PlayerSpawn.position, Play.Player.transform.position);

        Play.ClearRoom();
        // Half a second after the second clear, the end screen shows victory.
        Host.Step(0.5f);
        Assert.True(UIManager.instance.EndScreen.Victory.activeSelf);
        // Soft currency must equal exactly the level's base reward, and the campaign level moves
        // on by one.
        Assert.Equal(played.BaseReward, Account.instance.SoftCurrency);
        Assert.Equal(level + 1, Account.instance.CampaignLevel);
        Assert.Equal(0, Host.Errors);
    }
}
