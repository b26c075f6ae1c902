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

        settings.MusicToggle.isOn = true;
        settings.ToggleMusic();
        settings.SoundToggle.isOn = true;
        settings.ToggleSound();
        Assert.True(sound.MenuMusic.mute && sound.ActionMusic.mute && sound.SneakMusic.mute);
        Assert.True(sound.fx[0].mute && sound.fx[1].mute);
        Assert.Equal(1, PlayerPrefs.GetInt("MuteMusic"));
        Assert.Equal(1, PlayerPrefs.GetInt("MuteSound"));

        settings.MusicOn();
        settings.SoundOn();
        Assert.False(sound.MenuMusic.mute || sound.fx[1].mute);
        Assert.Same(settings.ButtonActivated, settings.MusicOnButton.sprite);
        Assert.Same(settings.ButtonDeactivated, settings.SoundOffButton.sprite);
        Assert.Equal(0, PlayerPrefs.GetInt("MuteSound", 1));
        settings.MusicOff();
        Assert.True(sound.MenuMusic.mute);
        Assert.Same(settings.ButtonActivated, settings.MusicOffButton.sprite);

        settings.AimingSensitivityUp();
        Assert.Equal("2.1", settings.Text_AimingSensitivity.text);
        Assert.Equal(2.1f, PlayerPrefs.GetFloat("AimingSensitivity"), 3);
        for (int i = 0; i < 25; i++) settings.AimingSensitivityDown();
        Assert.Equal("0.1", settings.Text_AimingSensitivity.text);
        Assert.Equal(0.1f, Account.instance.AimingSensitivity, 3);
        Assert.Equal(0, Host.Errors);
    }
}
