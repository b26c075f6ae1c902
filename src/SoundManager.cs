/*
 * Holds the three music tracks and the sound effect sources and applies the mute settings stored
 * on the account. Each mute toggle writes its flag, saves the account and calls SetMusic to
 * reapply it. Each Play method starts one track and stops the other two.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour{

	public static SoundManager instance;

	public bool MusicMuted = false;
	public bool SoundMuted = false;

	public AudioSource MenuMusic;
	public AudioSource ActionMusic;
	public AudioSource SneakMusic;

	public AudioSource[] fx;

	public AudioSource lootPickup;
	public AudioSource death;
	public AudioSource buySound;

	public void Init(){
		instance = this;

		SetMusic();
	}

	public void PlayBuySound(){
		// The one-shot sounds check SoundMuted, which SetMusic copies from the account.
		if(SoundMuted){
			return;
		}

		buySound.Play();
	}

	public void PlayLootpickup(){
		if(SoundMuted){
			return;
		}

		lootPickup.Play();
	}

	public void PlayDeath(){
		if(SoundMuted){
			return;
		}

		death.Play();
	}

	public void SetMusic(){
		// Without an account the current mute state is left unchanged.
		if(Account.instance == null){
			return;
		}

		MenuMusic.mute = Account.instance.MuteMusic;
		ActionMusic.mute = Account.instance.MuteMusic;
		SneakMusic.mute = Account.instance.MuteMusic;

		SoundMuted = Account.instance.MuteSound;

		foreach(AudioSource s in fx){
			s.mute = Account.instance.MuteSound;
		}
	}

	public void StopAllMusic(){
		MenuMusic.Stop();
		ActionMusic.Stop();
		SneakMusic.Stop();
	}

	public void PlayMenu(){
		// Returning when the track is already playing keeps it from restarting from the beginning.
		if(MenuMusic.isPlaying){
			return;
		}

		MenuMusic.Play();

		ActionMusic.Stop();
		SneakMusic.Stop();
	}

	public void PlayAction(){
		if(ActionMusic.isPlaying){
			return;
		}

		MenuMusic.Stop();

		ActionMusic.Play();

		SneakMusic.Stop();
	}

	public void PlaySneak(){
		if(SneakMusic.isPlaying){
			return;
		}

		MenuMusic.Stop();
		ActionMusic.Stop();

		SneakMusic.Play();
	}

	public void PlayMusic(){
		Account.instance.MuteMusic = false;
		Account.instance.Save();

		SetMusic();
	}

	public void StopMusic(){
		Account.instance.MuteMusic = true;
		Account.instance.Save();

		SetMusic();
	}

	public void UnMuteSound(){
		Account.instance.MuteSound = false;
		Account.instance.Save();

		SetMusic();
	}

	public void MuteSound(){
		Account.instance.MuteSound = true;
		Account.instance.Save();

		SetMusic();
	}
}
