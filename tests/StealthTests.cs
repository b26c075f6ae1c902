/*
 * Exercises the cover-based combat loop: being spotted, taking fire, dying, the damage direction
 * indicator, and how cover changes damage. The level is picked by an objective set with no
 * condition. BodyArmor is set before the level starts, so the player enters with that armor. Cover
 * is entered and left by firing its trigger callbacks directly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class StealthTests
{
    [Fact]
    public void SeenPlayerAlertsTheRoomTakesFireAndDiesToTheDefeatScreen()
    {
        Play.Start();
        Account.instance.BodyArmor = 50;
        Room room = Play.StartLevel(s => s.condition == ObjectiveSet.ConditionTypes.None);
        Player player = Play.Player;
        UIManager ui = UIManager.instance;
        GameObject cover = room.GetComponentInChildren<Cover>().gameObject;
        Play.Trigger(cover);
        // Holding the joystick in cover runs until the danger warning shows. The warning alone
        // does not alert the room; leaving cover below does.
        ui.joystick.OnPointerDown(new PointerEventData { position = new Vector2(150, 250) });
        for (int i = 0; i < 400 && !ui.AlertDangerImage.gameObject.activeSelf; i++) Host.Step(0.02f);
        ui.joystick.OnPointerUp(null);
        Assert.True(ui.AlertDangerImage.gameObject.activeSelf);
        Assert.False(room.EnemiesAlerted);

        Play.Trigger(cover, "OnTriggerExit");
        Host.Step(0.02f);
        Assert.True(ui.EnemiesAlerted.activeSelf);
        Assert.True(SoundManager.instance.ActionMusic.isPlaying);
        Assert.False(ui.AlertDangerImage.gameObject.activeSelf);
        // Waits up to 2 s for the first hit. Armor absorbs it, so health stays at maximum and the
        // forward indicator lights.
        for (int i = 0; i < 100 && player.armor == 50; i++) Host.Step(0.02f);
        Assert.InRange(ui.PlayerArmor.value, 0, 49);
        Assert.Equal(player.stats.MaxHealth, ui.PlayerHealth.value);
        DamageDirectionHandler sides = ui.damageDirectionHandler;
        Assert.True(sides.damageForward.isActive);

        // Back in cover, a full second passes with neither armor nor health dropping.
        Play.Trigger(cover);
        float armor = player.armor, health = player.stats.Health;
        Host.Step(1f);
        Assert.Equal(armor, player.armor);
        Assert.Equal(health, player.stats.Health);
        Play.Trigger(cover, "OnTriggerExit");
        // Out of cover with no input, enemy fire must end the game within 20 s on the defeat
        // screen with death sound.
        for (int i = 0; i < 1000 && GameManager.instance.GameStarted; i++) Host.Step(0.02f);
        Assert.True(ui.EndScreen.Defeat.activeSelf);
        Assert.Equal("OBJECTIVES FAILED", ui.EndScreen.FailReason.text);
        Assert.True(SoundManager.instance.death.isPlaying);
        Assert.Equal(0, Host.Errors);
    }

    /// <summary>
    /// At yaw 90 the player faces +x, so a shooter at +x is forward (0), +z is left (1), -x is back
    /// (2) and -z is right (3), in the indicator order.
    /// </summary>
    [Theory]
    [InlineData(10, 0, 0)]
    [InlineData(0, 10, 1)]
    [InlineData(-10, 0, 2)]
    [InlineData(0, -10, 3)]
    public void DamageDirectionShowsOnlyTheSideTheShotCameFrom(float x, float z, int side)
    {
        Play.Start();
        Transform player = Play.Player.transform;
        player.eulerAngles = new Vector3(0, 90, 0);
        Transform source = new GameObject("Shooter").transform;
        source.position = player.position + new Vector3(x, 0, z);
        UIManager.instance.GetDamage(player, source);
        DamageDirectionHandler d = UIManager.instance.damageDirectionHandler;
        bool[] shown = new[] { d.damageForward, d.damageLeft, d.damageBack, d.damageRight }.Select(s => s.isActive).ToArray();
        Assert.Equal(Enumerable.Range(0, 4).Select(i => i == side), shown);
    }

    [Fact]
    public void CoverTakesNoDamageFiringInCoverHalfAndArmorAbsorbsFirst()
    {
        Play.Start();
        Account.instance.BodyArmor = 30;
        Room room = Play.StartLevel(s => s.condition == ObjectiveSet.ConditionTypes.None);
        Player player = Play.Player;
        Transform source = room.currentEnemies[0].transform;
        GameObject cover = room.GetComponentInChildren<Cover>().gameObject;
        Play.Trigger(cover);
        // In cover without firing the hit does nothing, so armor stays 30.
        player.GetDamage(100, source);
        Assert.Equal(30, player.armor);
        UIManager.instance.PressFire();
        // Firing from cover halves the 100 to 50. The 30 armor takes the first part and 20 reaches
        // health.
        player.GetDamage(100, source);
        UIManager.instance.ReleaseFire();
        Assert.Equal(0, player.armor);
        Assert.Equal(player.stats.MaxHealth - 20, player.stats.Health);
        Play.Trigger(cover, "OnTriggerExit");
        // Out of cover the full 100 lands on health, for 120 lost in total.
        player.GetDamage(100, source);
        Assert.Equal(player.stats.MaxHealth - 120, player.stats.Health);
    }
}
