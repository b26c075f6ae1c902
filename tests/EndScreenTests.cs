/*
 * Plays campaign levels to their end screens. First comes a victory with its video reward and then
 * the next level, followed by a defeat, a retry and a quit to level selection. Last is the final
 * level, which marks the game completed. Each test runs in one scene, so what one end leaves
 * behind carries into the next step.
 */
using UnityEngine;
using Xunit;

public class EndScreenTests
{
    static EndScreen End { get { return UIManager.instance.EndScreen; } }

    /// <summary>
    /// Holds fire until the room's enemies are alerted, at most 50 steps of 0.1 s, then releases
    /// it. It waits up to 30 s, in 0.5 s steps, for the game to stop, plus one step for the end
    /// screen.
    /// </summary>
    static void AlertTheRoomAndWaitForTheEnd()
    {
        UIManager.instance.PressFire();
        for (int i = 0; i < 50 && !LevelManager.instance.currentRoom.EnemiesAlerted; i++) Host.Step(0.1f);
        UIManager.instance.ReleaseFire();
        for (int i = 0; i < 60 && GameManager.instance.GameStarted; i++) Host.Step(0.5f);
        Host.Step(0.5f);
    }

    [Fact]
    public void VictoryPaysVideoOnceThenNextLevelRetryAndQuitToLevelSelect()
    {
        Play.Start();
        // The first objective of the chosen level is a plain trigger, so one trigger message wins
        // the level.
        Room room = Play.StartLevel(s => s.condition == ObjectiveSet.ConditionTypes.None && s.Objectives[0].Trigger != null);
        int level = Account.instance.CampaignLevel;
        Play.Trigger(room.currentObjectiveSet.Objectives[0].Trigger);
        Host.Step(0.5f);
        Assert.True(End.gameObject.activeSelf);
        Assert.True(End.Victory.activeSelf);
        Assert.Equal("500", End.SoftReward.text);
        int soft = Account.instance.SoftCurrency;

        End.ShowRewardVideo();
        // The balance must rise once by the level's VideoReward over the amount held before, and
        // the offer must then be hidden.
        Assert.Equal(soft + LevelManager.instance.Campaign[level].VideoReward, Account.instance.SoftCurrency);
        Assert.False(End.VideoReward.activeSelf);

        GameManager.instance.NextCampaign();
        Host.Step(0.5f);
        Assert.Same(LevelManager.instance.Campaign[level + 1], LevelManager.instance.currentCampaignLevel);
        Assert.False(End.gameObject.activeSelf);
        Assert.True(GameManager.instance.GameStarted);

        // Alerting the room is expected to end in a defeat with no soft reward, which still offers
        // the video.
        AlertTheRoomAndWaitForTheEnd();
        Assert.True(End.Defeat.activeSelf);
        Assert.Equal("0", End.SoftReward.text);
        Assert.True(End.VideoReward.activeSelf);
        // ResetGame(false) replays the same level: it stays at level + 1 and the room's enemies
        // are no longer alerted.
        GameManager.instance.ResetGame(false);
        Host.Step(1.5f);
        Assert.False(End.gameObject.activeSelf);
        Assert.Same(LevelManager.instance.Campaign[level + 1], LevelManager.instance.currentCampaignLevel);
        Assert.False(LevelManager.instance.currentRoom.EnemiesAlerted);
        Assert.True(GameManager.instance.GameStarted);

        AlertTheRoomAndWaitForTheEnd();
        GameManager.instance.QuitFromDeath();
        Host.Step(1.5f);
        Assert.True(MenuManager.instance.LevelSelectionMenu.activeSelf);
        Assert.False(GameManager.instance.GameStarted);
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void LastLevelCompletesTheGameAndTheMenuShowsIt()
    {
        Play.Start();
        // Clearing every room of the last campaign level must mark the game completed both in
        // memory and in PlayerPrefs.
        int last = LevelManager.instance.Campaign.Count - 1;
        Play.StartLevel(last);
        for (int r = 0; r < LevelManager.instance.Campaign[last].Rooms.Count; r++) Play.ClearRoom();
        Host.Step(0.5f);
        Assert.True(End.Victory.activeSelf);
        Assert.True(LevelManager.instance.GameCompleted);
        Assert.Equal(1, PlayerPrefs.GetInt("GameCompleted"));

        GameManager.instance.QuitFromDeath();
        Host.Step(1.5f);
        Assert.True(MenuManager.instance.GameCompletedScreen.activeSelf);
        // The campaign level stays at the last index, and that level can still be started again.
        Assert.Equal(last, Account.instance.CampaignLevel);
        Play.StartLevel(last);
        Assert.True(GameManager.instance.GameStarted);
        Assert.Same(LevelManager.instance.Campaign[last], LevelManager.instance.currentCampaignLevel);
        Assert.Equal(0, Host.Errors);
    }
}
