/*
 * Binds the settings screen to Account: the music and sound mute toggles, and the aiming
 * sensitivity label with its up and down steps. Toggle handlers and sensitivity changes write
 * Account and save at once. The On/Off button methods only swap sprites and start or stop playback
 * through SoundManager, and never touch Account.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour 
{
	public MenuManager MM;
	public SoundManager SM;

	public Sprite ButtonActivated;
	public Sprite ButtonDeactivated;

	public Text Text_AimingSensitivity;
	public Image MusicOnButton;
	public Image MusicOffButton;
	public Image SoundOnButton;
	public Image SoundOffButton;

	public Toggle MusicToggle;
	public Toggle SoundToggle;

	void Start()
	{
		if (MM == null)
		{
			Debug.LogError("Menu Manager not assigned! | "+this.gameObject.name);
		}
		if (SM == null)
		{
			Debug.LogError("Sound Manager not assigned! | "+this.gameObject.name);
		}

	}

	void OnEnable()
	{
		UpdateSettingsLabels();

		// A toggle that is on means muted, matching the Account flag it mirrors.
		MusicToggle.isOn = Account.instance.MuteMusic;
		SoundToggle.isOn = Account.instance.MuteSound;
	}

	public void UpdateSettingsLabels()
	{
		Text_AimingSensitivity.text = Account.instance.AimingSensitivity.ToString("0.0");
	}

	public void ToggleMusic()
	{
		Account.instance.MuteMusic = MusicToggle.isOn;

		// isOn means muted, so an on toggle stops the music.
		if(MusicToggle.isOn)
		{
			SM.StopMusic();
		}
		else
		{
			SM.PlayMusic();
		}

		Account.instance.Save();
	}

	public void ToggleSound()
	{
		Account.instance.MuteSound = SoundToggle.isOn;
		
		if(SoundToggle.isOn)
		{
			SM.MuteSound();
		}
		else
		{
			SM.UnMuteSound();
		}
		
		Account.instance.Save();
	}

	public void MusicOn()
	{
		MusicOnButton.sprite = ButtonActivated;
		MusicOffButton.sprite = ButtonDeactivated;
		SM.PlayMusic();
	}

	public void MusicOff()
	{
		MusicOnButton.sprite = ButtonDeactivated;
		MusicOffButton.sprite = ButtonActivated;
		SM.StopMusic();
	}

	public void SoundOn()
	{
		SoundOnButton.sprite = ButtonActivated;
		SoundOffButton.sprite = ButtonDeactivated;
		SM.UnMuteSound();
	}

	public void SoundOff()
	{
		SoundOnButton.sprite = ButtonDeactivated;
		SoundOffButton.sprite = ButtonActivated;
		SM.MuteSound();
	}

	public void AimingSensitivityUp()
	{
		// Sensitivity stays within 0.1 to 5 in steps of 0.1. For example, 4.95 plus 0.1 gives
		// 5.05, which is clamped to 5. The label shows one decimal.
		if(Account.instance.AimingSensitivity < 5)
		{
			Account.instance.AimingSensitivity = Mathf.Min(Account.instance.AimingSensitivity + 0.1f, 5);
		}
		UpdateSettingsLabels();
		Account.instance.Save();
	}

	public void AimingSensitivityDown()
	{
		if(Account.instance.AimingSensitivity > 0.1f)
		{
			// For example, 0.15 minus 0.1 gives 0.05, which is raised to the 0.1 floor.
			Account.instance.AimingSensitivity = Mathf.Max(Account.instance.AimingSensitivity - 0.1f, 0.1f);
		}
		UpdateSettingsLabels();
		Account.instance.Save();
	}
}
