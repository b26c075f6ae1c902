/*
 * Exercises combat through the UI buttons. The first test buys a second weapon and switches
 * between the weapons, then checks that lock-on picks the nearest enemy. It then fires, reloads
 * while the other weapon is held, fires until a kill, and picks up the dropped loot. The second
 * test checks that lock-on moves off a dead enemy and lets go when the player steps 15 units back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests
{
    [Fact]
    public void BoughtWeaponSwitchesLocksOnFiresReloadsKillsAndDropsLoot()
    {
        Play.Start();
        Account.instance.SoftCurrency = 1500;
        WeaponDealer.instance.ShowWeaponUpgradeScreen(0);
        WeaponDealer.instance.SelectWeapon(1);
        // The purchase is paid from the 1500 soft currency set above.
        WeaponDealer.instance.weaponStats.BuyWeapon(true);
        Room room = Play.StartLevel(s => s.condition == ObjectiveSet.ConditionTypes.None);
        Player player = Play.Player;
        UIManager ui = UIManager.instance;
        Assert.Equal("Revolver", ui.weaponName.text);
        ui.PressNextWeapon();
        Assert.Equal("Pistol", player.myWeapon.Name);
        ui.PressPreviousWeapon();
        Assert.Equal("Revolver", ui.weaponName.text);
        float nearest = room.currentEnemies.Min(e => Vector3.Distance(e.transform.position, player.transform.position));
        Assert.Equal(nearest, Vector3.Distance(player.targetEnemy.transform.position, player.transform.position));

        ui.PressFire();
        Host.Step(0.1f);
        ui.ReleaseFire();
        // One 0.1 s burst uses one round, leaving 5 of a full clip of 6.
        Assert.Equal("5", ui.fireAmmo.text);
        ui.PressReload();
        ui.PressNextWeapon();
        // The reload keeps going while the pistol is held, so the revolver shows a full clip on
        // return.
        Host.Step(2.1f);
        ui.PressPreviousWeapon();
        Assert.Equal("6", ui.fireAmmo.text);
        Enemy target = player.targetEnemy;
        Assert.True(target.Health < target.maxHealth);
        Assert.True(ui.healthBar.gameObject.activeSelf);
        Assert.Equal(target.Health / target.maxHealth, ui.healthBarFill.fillAmount, 2);

        ui.PressFire();
        // Fires in 0.02 s steps until the first kill, giving up after 1000 steps.
        for (int i = 0; i < 1000 && LevelManager.instance.campaignStats.Kills == 0; i++) Host.Step(0.02f);
        ui.ReleaseFire();
        Enemy dead = room.currentEnemies.Single(e => e.Dead);
        Assert.Equal("2/3", ui.EnemiesLeft.text);
        Assert.Equal(Color.black, ui.firstRadar.Blips[dead.radarIndex].image.color);
        Assert.Equal(1, LevelManager.instance.campaignStats.KillsPerWeapon["Revolver"]);
        Loot loot = Object.FindObjectOfType<Loot>();
        int reserve = Database.instance.Ammo[0];
        Play.Trigger(loot.gameObject);
        Host.Step(0.02f);
        // Picking up loot adds the dead enemy's clip size to reserve ammo slot 0 and removes the
        // loot.
        Assert.Equal(reserve + dead.myWeapon.ClipSize, Database.instance.Ammo[0]);
        Assert.Null(Object.FindObjectOfType<Loot>());
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void LockOnSkipsDeadEnemiesAndEnemiesOutOfRange()
    {
        Play.Start();
        Play.StartLevel(s => s.condition == ObjectiveSet.ConditionTypes.None);
        Player player = Play.Player;
        Enemy first = player.targetEnemy;
        first.GetDamage(first.maxHealth);
        Host.Step(0.02f);
        Assert.NotNull(player.targetEnemy);
        Assert.NotSame(first, player.targetEnemy);
        // Moving 15 units back along z takes the player out of lock-on range.
        player.transform.position -= new Vector3(0, 0, 15);
        Host.Step(0.02f);
        Assert.Null(player.targetEnemy);
    }
}
