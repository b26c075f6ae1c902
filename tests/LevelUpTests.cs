/*
 * Tests level-ups. Experience past the target raises the level when the menu is shown, and the
 * level-up screen shows the hard currency reward. Leftover experience is carried over, and newly
 * available weapons are flagged. A theory calls CheckExperience directly, and a last test chains
 * several level-ups through CloseLevelUp.
 */
using UnityEngine;
using Xunit;

public class LevelUpTests
{
    [Fact]
    public void ExperiencePastTargetRaisesLevelShowsScreenAndMarksNewWeapons()
    {
        Play.Start();
        // 130 against the level-1 target of 100 gives level 2, 30 left over and a reward of 2.
        Account.instance.Experience = 130;
        MenuManager.instance.ShowMenu();
        LevelUpScreen screen = MenuManager.instance.LevelUpScreen;
        Assert.True(screen.gameObject.activeSelf);
        Assert.Equal("Level 2", screen.LevelText.text);
        Assert.Equal("+2", screen.RewardText.text);
        Assert.True(Database.instance.Weapons[1].NewContent);
        Assert.False(Database.instance.Weapons[2].NewContent);
        Assert.Equal(2, PlayerPrefs.GetInt("PlayerLevel"));

        screen.CloseLevelUp();
        Assert.False(screen.gameObject.activeSelf);
        Assert.Equal("Level: 2", MenuManager.instance.TopBar.GetComponent<Menu_TopBar>().Level.text);
        Assert.True(MenuManager.instance.menuBar.NewContentBadge.activeSelf);
        Assert.Equal(30, Account.instance.Experience);
        Assert.Equal(2, Account.instance.HardCurrency);
        Assert.Equal(0, Host.Errors);
    }

    /// <summary>
    /// Cases: 99 stays under the target of 100 and changes nothing. Exactly 100 levels up with 0
    /// left and pays 2. At level 19, 1905 gives level 20 with 5 left and pays 10.
    /// </summary>
    [Theory]
    [InlineData(1, 99, 1, 99, 0)]
    [InlineData(1, 100, 2, 0, 2)]
    [InlineData(19, 1905, 20, 5, 10)]
    public void CheckExperienceCarriesLeftoverAndRewardsTenAtMaxLevel(int level, int experience, int newLevel, int leftover, int reward)
    {
        Play.Start();
        Account account = Account.instance;
        account.PlayerLevel = level;
        account.Experience = experience;
        // The target is ExperienceList[level - 1], so index 0 holds the target for level 1.
        account.CheckExperience(Database.instance.ExperienceList[level - 1]);
        Assert.Equal(newLevel, account.PlayerLevel);
        Assert.Equal(leftover, account.Experience);
        Assert.Equal(reward, account.HardCurrency);
    }

    [Fact]
    public void ClosingTheLevelUpScreenRunsTheNextLevelUp()
    {
        Play.Start();
        // 650 covers the targets 100, 200 and 300 with 50 to spare, so three level-ups wait in
        // turn. Each CloseLevelUp shows the next, and the third closes the screen. The run ends at
        // level 4 with 50 experience and 6 hard currency, 2 per level-up.
        Account.instance.Experience = 100 + 200 + 300 + 50;
        MenuManager.instance.ShowMenu();
        LevelUpScreen screen = MenuManager.instance.LevelUpScreen;
        screen.CloseLevelUp();
        Assert.Equal("Level 3", screen.LevelText.text);
        screen.CloseLevelUp();
        Assert.True(screen.gameObject.activeSelf);
        screen.CloseLevelUp();
        Assert.False(screen.gameObject.activeSelf);
        Assert.Equal(4, Account.instance.PlayerLevel);
        Assert.Equal(50, Account.instance.Experience);
        Assert.Equal(6, Account.instance.HardCurrency);
    }
}
