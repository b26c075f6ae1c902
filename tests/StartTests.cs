/*
 * Starts the game fresh and checks the state startup leaves behind: the managers exist, the first
 * campaign level is unlocked, and a new account is level 1 holding only weapon 0. The main menu,
 * top bar and menu music must also be up.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void AwakeInitsManagersLoadsAccountAndShowsMainMenu()
    {
        Play.Start();

        Assert.NotNull(Database.instance);
        Assert.NotNull(ObjectiveManager.instance);
        Assert.True(LevelManager.instance.Campaign[0].Unlocked);
        Assert.Equal(1, Account.instance.PlayerLevel);
        Assert.Equal(new[] { 0 }, Account.instance.WeaponInventory);
        Assert.True(MenuManager.instance.MainMenu.activeSelf);
        Assert.True(MenuManager.instance.TopBar.activeSelf);
        Assert.True(SoundManager.instance.MenuMusic.isPlaying);
        Assert.Equal("Level: 1", MenuManager.instance.TopBar.GetComponent<Menu_TopBar>().Level.text);
        Assert.Equal(0, Host.Errors);
    }
}
