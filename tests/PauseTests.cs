/*
 * Pauses a running level and checks the pause screen, the objective list and the options, then
 * resumes. It then quits through the loading screen, first to the main menu and then to the
 * customize screen. Each quit must stop the game, and the quit to the menu must restore a time
 * scale of 1.
 */
using UnityEngine;
using Xunit;

public class PauseTests
{
    [Fact]
    public void PauseShowsOptionsAndObjectivesResumesAndQuitsToMenuOrCustomize()
    {
        Play.Start();
        UIManager ui = UIManager.instance;
        Play.StartLevel(s => true);

        ui.ShowPauseScreen();
        Assert.True(ui.PauseScreen.activeSelf);
        Assert.False(ui.InterfaceScreen.activeSelf);
        // Pausing sets the time scale to 0, and closing the pause screen must set it back to 1.
        Assert.Equal(0, Time.timeScale);
        Assert.True(ObjectiveManager.instance.PauseObjectives.activeSelf);
        ObjectiveEntry row = ObjectiveManager.instance.Entries[0];
        Assert.True(row.gameObject.activeInHierarchy);
        Assert.Equal(LevelManager.instance.currentRoom.currentObjectiveSet.Objectives[0].text, row.Label.text);
        ui.OpenPauseOptions();
        Assert.True(MenuManager.instance.SettingsMenu.activeSelf);

        ui.ClosePauseScreen();
        Assert.False(ui.PauseScreen.activeSelf);
        Assert.False(MenuManager.instance.SettingsMenu.activeSelf);
        Assert.False(ObjectiveManager.instance.PauseObjectives.activeSelf);
        Assert.True(ui.InterfaceScreen.activeSelf);
        Assert.Equal(1, Time.timeScale);

        ui.ShowPauseScreen();
        ui.QuitToMenu();
        // Halfway through loading the fill must have left 0, and 1 s later the main menu must
        // show.
        Host.Step(0.5f);
        Assert.NotEqual(0, Object.FindObjectOfType<LoadingAnimation>().image.fillAmount);
        Host.Step(1);
        Assert.True(MenuManager.instance.MainMenu.activeSelf);
        Assert.False(GameManager.instance.GameStarted);
        Assert.Equal(1, Time.timeScale);

        // A second level start in the same scene tests the quit to customize, which must not show
        // the main menu.
        Play.StartLevel(s => true);
        ui.ShowPauseScreen();
        ui.QuitToCustomize();
        Host.Step(0.5f);
        Assert.True(LoadingScreen.Instance.LoadingScreenObject.activeSelf);
        Host.Step(1);
        Assert.False(LoadingScreen.Instance.LoadingScreenObject.activeSelf);
        Assert.True(CustomizeMenu.instance.CustomizeItemScreen.activeSelf);
        Assert.False(MenuManager.instance.MainMenu.activeSelf);
        Assert.False(GameManager.instance.GameStarted);
        Assert.Equal(0, Host.Errors);
    }
}
