/*
 * Starts a level with 25 body armor and checks the HUD for the first weapon: its name, icon, clip
 * size and reserve text. It also checks the health and armor bars, the enemy counter and the frame
 * rate readout.
 */
using UnityEngine;
using Xunit;

public class HudTests
{
    [Fact]
    public void HudShowsWeaponAmmoBarsEnemiesLeftAndFps()
    {
        Play.Start();
        Account.instance.BodyArmor = 25;
        Play.StartLevel(s => s.condition == ObjectiveSet.ConditionTypes.None);
        UIManager ui = UIManager.instance;
        Weapon pistol = Database.instance.Weapons[0];
        Assert.Equal("Pistol", ui.weaponName.text);
        Assert.Equal("Mk 1", ui.subweaponName.text);
        Assert.Same(pistol.Icon, ui.WeaponIcon.sprite);
        Assert.Equal(pistol.ClipSize.ToString(), ui.fireAmmo.text);
        Assert.Equal("999", ui.maxAmmo.text);
        Assert.Equal(Play.Player.stats.MaxHealth, ui.PlayerHealth.value);
        Assert.Equal(25, ui.PlayerArmor.value);
        Assert.Equal("3/3", ui.EnemiesLeft.text);
        Assert.Equal("50 FPS", ui.FPS.text);
        Assert.Equal(0, Host.Errors);
    }
}
