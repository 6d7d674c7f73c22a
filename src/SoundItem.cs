/*
 * A playlist entry pairing an id with a clip. On first Play it creates its own AudioSource on
 * SoundFX's object, so looping or paused sounds are controlled separately. One-shots use the
 * shared source when the item has no source of its own.
 */
using UnityEngine;

[System.Serializable]
public class SoundItem {
	public string id;
	public AudioClip audio;
	[System.NonSerialized]
	public AudioSource source;
	
	public SoundItem () {
		
	}
	
	public virtual void Play (float volume, bool loop) {
		// The source is created lazily, so SoundFX.instance must exist by the first Play.
		if( source==null ) CreateSource();
		source.volume = volume;
		source.loop = loop;
		source.Play();
	}
	
	public virtual void Play () {
		Play( 1, false );
	}
	
	public virtual void PlayLoop () {
		Play(1, true);
		Debug.Log(id);
	}
	
	public virtual void Stop () {
		// Stop and Pause before any Play do nothing.
		if( source==null ) return;
		source.Stop();
	}
	
	public virtual void Pause () {
		if( source==null ) return;
		source.Pause();
	}
	
	public virtual void PlayOneShot (float volume) {
		// A Unity object tests false when it is null or destroyed, so the shared source is used.
		AudioSource src = (source) ? source : SoundFX.instance.audioSource;
		src.PlayOneShot (audio, volume);
	}
	
	public virtual void PlayOneShot () {
		PlayOneShot(1);
	}
	
	private void CreateSource () {
		if( source!=null ) return;
		source = SoundFX.instance.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		source.clip = audio;
	}
}
