/*
 * Walks the tutorial's trigger chain, with a retry partway through. It checks that each screen
 * opens on its trigger and that the fire button, cover jumping and exit unlock in order.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
    /// <summary>
    /// Fires the numbered trigger, checks that its screen opens, then checks that CloseTutorial
    /// hides it. Trigger and screen numbers shift after screen 4, which opens on the last kill
    /// instead of a trigger.
    /// </summary>
    static void Show(int trigger, int screen)
    {
        Play.Trigger(GameObject.Find("TutorialTrigger" + trigger));
        Assert.True(Tutorial.instance.TutorialScreens[screen].activeSelf);
        Tutorial.instance.CloseTutorial();
        Assert.False(Tutorial.instance.TutorialScreens[screen].activeSelf);
    }

    [Fact]
    public void TutorialRetriedStartsOverThenStepsThroughToTheExit()
    {
        Play.Start();
        LevelManager.instance.StartTutorial();
        Show(1, 0);
        Show(2, 1);
        // Retrying after trigger 2 must start over, so screen 0 comes back on trigger 1.
        GameManager.instance.ResetGame(false);
        Host.Step(1.1f);
        Tutorial tutorial = Tutorial.instance;
        Assert.False(tutorial.cover.Jumpable);
        Show(1, 0);
        Assert.False(UIManager.instance.FireButton.activeSelf);
        Show(2, 1);
        Show(3, 2);
        Host.Step(0.1f);
        Assert.Null(Play.Player.targetEnemy);
        Show(4, 3);
        Assert.True(UIManager.instance.FireButton.activeSelf);
        Assert.False(tutorial.cover.Jumpable);
        UIManager.instance.PressFire();
        // Holds fire until time is paused, which here happens when the third enemy dies and screen
        // 4 opens.
        for (int i = 0; i < 1000 && Time.timeScale > 0; i++) Host.Step(0.02f);
        UIManager.instance.ReleaseFire();
        Assert.Equal(3, LevelManager.instance.campaignStats.Kills);
        Assert.True(tutorial.TutorialScreens[4].activeSelf);
        Assert.True(tutorial.cover.Jumpable);
        tutorial.CloseTutorial();
        Show(5, 5);
        Assert.False(tutorial.Exit.activeSelf);
        Show(6, 6);
        Assert.True(tutorial.Exit.activeSelf);
        Play.Trigger(tutorial.Exit);
        Host.Step(0.5f);
        Assert.True(UIManager.instance.EndScreen.Victory.activeSelf);
        // The tutorial pays no soft reward.
        Assert.Equal("0", UIManager.instance.EndScreen.SoftReward.text);

        // Quitting and starting again leaves the exit hidden and trigger 1 working.
        GameManager.instance.QuitFromDeath();
        Host.Step(1.5f);
        LevelManager.instance.StartTutorial();
        Assert.False(tutorial.Exit.activeSelf);
        Show(1, 0);
        Assert.Equal(0, Host.Errors);
    }
}
