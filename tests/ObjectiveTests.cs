/*
 * Plays objective sets through trigger messages. An item must be picked up before the exit counts.
 * Finishing a timed level pays its base reward and experience, and unlocks and saves the next
 * level. KillAll advances only after every enemy in the room dies. Detection or a timer running
 * out ends the game and shows the reason.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ObjectiveTests
{
    [Fact]
    public void ItemThenExitWithinTimeCompletesTheLevelRewardsAndSaves()
    {
        Play.Start();
        Room room = Play.StartLevel(s => s.condition == ObjectiveSet.ConditionTypes.WithinTime && s.Objectives[0].Item != null);
        int level = Account.instance.CampaignLevel;
        LevelManager.CampaignLevel played = LevelManager.instance.Campaign[level];
        ObjectiveSet set = room.ObjectiveSets[0];
        ObjectiveEntry row = ObjectiveManager.instance.Entries[0];
        Assert.Equal("0:59", row.SubText.text);
        GameObject item = set.Objectives[0].Item, exit = set.Objectives[1].Trigger;
        // Triggering the exit before the item must leave the item as the current objective, so
        // objectives are met in order.
        Play.Trigger(exit);
        Assert.Same(set.Objectives[0], ObjectiveManager.instance.curObjective);
        // The picked item is deactivated and its row checked off, and then the exit becomes
        // current.
        Play.Trigger(item);
        Assert.False(item.activeSelf);
        Assert.True(row.CheckFull.activeSelf);
        Assert.Same(set.Objectives[1], ObjectiveManager.instance.curObjective);
        Play.Trigger(exit);
        // Starts at 1 because the first room was met by hand above.
        for (int r = 1; r < played.Rooms.Count; r++) Play.ClearRoom();
        Host.Step(0.5f);
        Assert.True(UIManager.instance.EndScreen.Victory.activeSelf);
        // The balances must equal the level's BaseReward and BaseXP, in Account and in
        // PlayerPrefs, with the next level unlocked and saved as current.
        Assert.Equal(played.BaseReward, Account.instance.SoftCurrency);
        Assert.Equal(played.BaseXP, Account.instance.Experience);
        Assert.True(LevelManager.instance.Campaign[level + 1].Unlocked);
        Assert.Equal(1, PlayerPrefs.GetInt("Campaign" + (level + 1) + "Unlocked"));
        Assert.Equal(level + 1, PlayerPrefs.GetInt("CampaignLevel"));
        Assert.Equal(played.BaseReward, PlayerPrefs.GetInt("SoftCurrency"));
        Assert.Equal(played.BaseXP, PlayerPrefs.GetInt("Experience"));
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void KillAllIsMetOnlyWhenTheRoomsEnemiesAreDeadWhatEarlierRoomsLeftAlive()
    {
        Play.Start();
        // Picks the first level whose second room opens with KillAll, and clears the first room to
        // reach it.
        Play.StartLevel(LevelManager.instance.Campaign.FindIndex(l => l.Rooms.Count > 1 && l.Rooms[1].myRoom.ObjectiveSets[0].Objectives[0].objectiveType == ObjectiveSet.ObjectiveTypes.KillAll));
        Play.ClearRoom();
        Room room = LevelManager.instance.currentRoom;
        ObjectiveSet.Objective killAll = room.ObjectiveSets[0].Objectives[0];
        // Before each kill the objective must still be KillAll; only after the last enemy dies
        // does the second objective become current.
        foreach (Enemy enemy in room.currentEnemies)
        {
            Assert.Same(killAll, ObjectiveManager.instance.curObjective);
            enemy.GetDamage(enemy.maxHealth);
        }
        Assert.Same(room.ObjectiveSets[0].Objectives[1], ObjectiveManager.instance.curObjective);
    }

    [Fact]
    public void UndetectedSetFailsOnDetectionAndWithinTimeSetWhenTimeRunsOut()
    {
        Play.Start();
        // Alerting the enemies of an Undetected set must end the game without any time being
        // stepped.
        Play.StartLevel(s => s.condition == ObjectiveSet.ConditionTypes.Undetected).AlertEnemies();
        Assert.False(GameManager.instance.GameStarted);
        Assert.True(UIManager.instance.EndScreen.Defeat.activeSelf);
        Assert.Equal("YOU WERE DETECTED", UIManager.instance.EndScreen.FailReason.text);

        Play.Start();
        ObjectiveSet timed = LevelManager.instance.Campaign.Select(l => l.Rooms[0].myRoom.ObjectiveSets[0]).First(s => s.condition == ObjectiveSet.ConditionTypes.WithinTime);
        // With the limit cut to 1, the game is still running right after StartLevel and must be
        // over 0.6 s later with OUT OF TIME.
        timed.timeLimit = 1;
        Play.StartLevel(s => s == timed);
        Assert.True(GameManager.instance.GameStarted);
        Host.Step(0.6f);
        Assert.False(GameManager.instance.GameStarted);
        Assert.Equal("OUT OF TIME", UIManager.instance.EndScreen.FailReason.text);
    }
}
