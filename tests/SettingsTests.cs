/*
 * Mutes music and sound, checks every listed audio source and the saved flags, and turns them back
 * on and off through the buttons. It also steps the aiming sensitivity against both of its bounds.
 */
using UnityEngine;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void TogglesMuteSourcesAndSensitivityStepsWithinBounds()
    {
        Play.Start();
        SettingsMenu settings = MenuManager.instance.SettingsMenu.GetComponent<SettingsMenu>();
        SoundManager sound = SoundManager.instance;
        MenuManager.instance.SettingsMenu.SetActive(true);

        // Music is muted through Program.Run, and sound by setting the toggle and calling
        // ToggleSound directly.
        Program.Run("MusicToggle.set_isOn True");
        Program.Run("SettingsMenu.ToggleMusic");
        settings.SoundToggle.isOn = true;
        settings.ToggleSound();
        Assert.True(sound.MenuMusic.mute && sound.ActionMusic.mute && sound.SneakMusic.mute);
        Assert.All(new[] { sound.buySound, sound.lootPickup, sound.death, Database.instance.Weapons[1].audio, Play.Player.GetComponent<AudioSource>() }, s => Assert.True(s.mute));
        Assert.Equal(1, PlayerPrefs.GetInt("MuteMusic"));
        Assert.Equal(1, PlayerPrefs.GetInt("MuteSound"));
        Account.instance.HardCurrency = 2;
        // While muted, buying armor must still add 25, but the buy sound must not play.
        WeaponDealer.instance.BuyArmor(0);
        Assert.Equal(25, Account.instance.BodyArmor);
        Assert.False(sound.buySound.isPlaying);

        settings.MusicOn();
        settings.SoundOn();
        Assert.False(sound.MenuMusic.mute || sound.fx[1].mute);
        // Each on/off pair marks the chosen button with ButtonActivated and the other with
        // ButtonDeactivated.
        Assert.Same(settings.ButtonActivated, settings.MusicOnButton.sprite);
        Assert.Same(settings.ButtonDeactivated, settings.SoundOffButton.sprite);
        Assert.Equal(0, PlayerPrefs.GetInt("MuteSound", 1));
        settings.MusicOff();
        Assert.True(sound.MenuMusic.mute);
        Assert.Same(settings.ButtonActivated, settings.MusicOffButton.sprite);

        settings.AimingSensitivityUp();
        Assert.Equal("2.1", settings.Text_AimingSensitivity.text);
        Assert.Equal(2.1f, PlayerPrefs.GetFloat("AimingSensitivity"), 3);
        // Forty steps of 0.1 up from 2.1 would reach 6.1 and sixty down from 5.0 would pass zero,
        // so the texts must stop at 5.0 and 0.1.
        for (int i = 0; i < 40; i++) settings.AimingSensitivityUp();
        Assert.Equal("5.0", settings.Text_AimingSensitivity.text);
        for (int i = 0; i < 60; i++) settings.AimingSensitivityDown();
        Assert.Equal("0.1", settings.Text_AimingSensitivity.text);
        Assert.Equal(0.1f, Account.instance.AimingSensitivity, 3);
        Assert.Equal(0, Host.Errors);
    }
}
