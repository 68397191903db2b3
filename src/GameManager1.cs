/*
 * Plays the game's music and sounds on two AudioSources that Awake adds to its object. The static
 * mute flags come from the Sound and Music prefs, where yes means muted, and Update reapplies the
 * music flag each frame, so another script's change takes effect on the next frame. Click and the
 * other public methods play one-shot clips unless sound is muted.
 */
using UnityEngine;

public class GameManager1 : MonoBehaviour {

	public static bool isSoundMute;
	public static bool isMusicMute;

	public AudioClip click_clip;
	public AudioClip air_strike_clip;
	public AudioClip mission_accomplish_clip;
	public AudioClip music_clip;

	private AudioSource sound_source;
	private AudioSource music_source;

	void Awake(){
		isSoundMute = PlayerPrefs.GetString("Sound") == "yes";
		isMusicMute = PlayerPrefs.GetString("Music") == "yes";
		sound_source = gameObject.AddComponent<AudioSource>();
		music_source = gameObject.AddComponent<AudioSource>();
		music_source.clip = music_clip;
		music_source.loop = true;
	}

	void Start(){
		music_source.mute = isMusicMute;
		music_source.Play();
	}

	void Update(){
		music_source.mute = isMusicMute;
	}

	public void Click(){
		play_sound(click_clip);
	}

	public void play_request_air_strike(){
		play_sound(air_strike_clip);
	}

	public void play_mission_accomplish_sound(){
		play_sound(mission_accomplish_clip);
	}

	private void play_sound(AudioClip clip){
		if(!isSoundMute)
		{
			sound_source.PlayOneShot(clip);
		}
	}
}
