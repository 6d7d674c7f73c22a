/*
 * A singleton sound manager. Awake stores the instance, adds an AudioSource for shared one-shots,
 * and sets the global listener volume from the saved "SoundFX-mute" preference or from
 * Settings.muteSound. Clips are found by id in the playlist. TurnOff and TurnOn fade the listener
 * over one second and save the preference, and do nothing when the preference already matches.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("DORLABEX/SoundFX")]
public class SoundFX : MonoBehaviour {
	
	public static SoundFX instance;
	public AudioSource audioSource;
	public AudioListener audioListener;
	public SoundItem[] playlist;
	public bool mute;
	
	private float pitch;
	
	public virtual void Awake () {
		useGUILayout = false;
		instance = this;
		audioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		if( IsMute() || Settings.muteSound ){
			AudioListener.volume = 0;
			mute = true;
		}else{
			AudioListener.volume = 1;
			mute = false;
		}
		audioListener = GetComponent(typeof(AudioListener)) as AudioListener;
	}
	
	public static SoundItem Get (string id) {
		// Linear search: the first matching id wins, and the result is null when none matches.
		for (int i = 0; i < instance.playlist.Length; i++) {
			SoundItem audio = instance.playlist[i];
			if(audio.id==id) return audio;
		}
		return null;
	}
	
	public static void Dispose () {
		// Destroy takes effect at the end of the frame, so instance.gameObject can still be
		// reached on the next line.
		Destroy(instance);
		Destroy(instance.gameObject);
		instance = null;
	}
	
	public static void TurnOff () {
		if( IsMute() ) return;
		Tweener.VolumeTo(instance.audioListener, 0, 1, Curve.LINEAR).Start(true);
		PlayerPrefs.SetInt("SoundFX-mute", 1);
	}
	
	public static void TurnOn () {
		if( !IsMute() ) return;
		Tweener.VolumeTo(instance.audioListener, 1, 1, Curve.LINEAR).Start(true);
		PlayerPrefs.SetInt("SoundFX-mute", 0);
	}
	
	public static bool IsMute () {
		// GetInt returns 0 for a missing key, so sound starts on by default.
		return PlayerPrefs.GetInt("SoundFX-mute")==1 ? true : false;
	}
	
	public virtual void SetPitch (float value) {
		pitch = value;
		audioSource.pitch = pitch;
		for (int i = 0; i < instance.playlist.Length; i++) {
			SoundItem audio = instance.playlist[i];
			// Only items that have already created a source get the new pitch.
			if(audio.source!=null) audio.source.pitch = pitch;
		}
	}
	
	public virtual float GetPitch () {
		return pitch;
	}
}
