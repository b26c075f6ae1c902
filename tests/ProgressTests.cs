/*
 * Changes currencies, settings, armor, a weapon and its damage upgrade, a hat and campaign
 * progress. It then starts the program again on the same prefs file and checks that everything is
 * loaded back. The temporary file is passed to both starts and deleted once the second start has
 * read it.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ProgressTests
{
    [Fact]
    public void CurrenciesLevelSettingsArmorUnlocksAndItemsSurviveARestart()
    {
        // GetTempFileName creates a new empty file, so the first start reads no earlier saved
        // values.
        string prefs = Path.GetTempFileName();
        Play.Start(prefsFile: prefs);
        Account.instance.SoftCurrency = 1000;
        Account.instance.HardCurrency = 40;
        Account.instance.Experience = 40;
        SettingsMenu settings = MenuManager.instance.SettingsMenu.GetComponent<SettingsMenu>();
        settings.MusicOff();
        settings.SoundOff();
        settings.AimingSensitivityUp();
        WeaponDealer dealer = WeaponDealer.instance;
        dealer.ShowConsumablesScreen();
        dealer.BuyArmor(1);
        dealer.ShowWeaponUpgradeScreen(0);
        dealer.SelectWeapon(1);
        dealer.weaponStats.BuyWeapon(false);
        dealer.weaponStats.BuyDamage();
        MenuManager.instance.ShowCustomizeMenu();
        CustomizeMenu.instance.SelectWeapon(2);
        CustomizeMenu.instance.BuyItem(false);
        // The first level whose first objective is ExitRoom is won with one trigger message. After
        // QuitFromDeath the player must be at level 2.
        Room room = Play.StartLevel(set => set.Objectives[0].objectiveType == ObjectiveSet.ObjectiveTypes.ExitRoom);
        Play.Trigger(room.ObjectiveSets[0].Objectives[0].Trigger);
        GameManager.instance.QuitFromDeath();
        Host.Step(1.1f);
        Assert.Equal(2, Account.instance.PlayerLevel);
        Assert.Equal(0, Host.Errors);

        Play.Start(prefsFile: prefs);
        File.Delete(prefs);

        Account account = Account.instance;
        Assert.Equal(1000 - 200 + 500, account.SoftCurrency);
        Assert.Equal(40 - 3 - 15 - 10 + 2, account.HardCurrency);
        Assert.Equal(2, account.PlayerLevel);
        // 40 + 70 - 100 leaves 10 after the level-up to 2 uses its target of 100.
        Assert.Equal(40 + 70 - 100, account.Experience);
        Assert.True(account.MuteMusic && account.MuteSound);
        Assert.True(SoundManager.instance.MenuMusic.mute);
        // One AimingSensitivityUp moved the sensitivity to 2.1, and that value must survive the
        // restart.
        Assert.Equal(2.1f, account.AimingSensitivity, 3);
        Assert.Equal(50, account.BodyArmor);
        Assert.Equal(2, account.CampaignLevel);
        Assert.True(LevelManager.instance.Campaign[2].Unlocked);
        Assert.False(LevelManager.instance.Campaign[3].Unlocked);
        // The inventory holds weapon 0 and the bought weapon 1, and the bought hat must again be
        // equipped and shown.
        Assert.Equal(new[] { 0, 1 }, account.WeaponInventory);
        Assert.Equal(1, Database.instance.Weapons[1].DamageUpgrade);
        Assert.Equal(43.75f, Database.instance.Weapons[1].Damage);
        Assert.True(Database.instance.Hats[2].Unlocked);
        PlayerCustomization custom = Play.Player.myCustomization;
        Assert.Equal(2, custom.EquippedHat);
        Assert.Equal(1, custom.EquippedWeapon);
        Assert.True(custom.HatModels[2].activeSelf);
        Assert.Equal(0, Host.Errors);
    }
}
