/*
 * Plays one-shot sounds by spawning a temporary GameObject that carries its own AudioSource. The
 * source is either attached to an emitter Transform or placed at a fixed world point. Shorter
 * overloads fill in a volume and pitch of 1. Each spawned object is destroyed after the clip's
 * length, so the returned source is only usable until then.
 */
using UnityEngine;

// Singleton to play sounds
public class AudioManager : Singleton<AudioManager> {
	protected AudioManager () {}

	public AudioSource Play (AudioClip clip, Transform emitter)
	{
		return Play(clip, emitter, 1f, 1f);
	}

	public AudioSource Play (AudioClip clip, Transform emitter, float volume)
	{
		return Play(clip, emitter, volume, 1f);
	}

	public AudioSource Play (AudioClip clip, Transform emitter, float volume, float pitch)
	{
		GameObject go = new GameObject("Audio: " + clip.name);
		go.transform.position = emitter.position;
		// Parenting after the position is set keeps the sound following the emitter as it moves.
		go.transform.parent = emitter;

		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
		Destroy(go,clip.length);
		
		return source;
	}

	public AudioSource Play (AudioClip clip)
	{
		return Play(clip, Vector3.zero);
	}
	
	public AudioSource Play (AudioClip clip, Vector3 point)
	{
		return Play(clip, point, 1f, 1f);
	}
	
	public AudioSource Play (AudioClip clip, Vector3 point, float volume)
	{
		return Play(clip, point, volume, 1f);
	}
	
	public AudioSource Play (AudioClip clip, Vector3 point, float volume, float pitch)
	{
		GameObject go = new GameObject("Audio: " + clip.name);
		go.transform.position = point;
		
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
		Destroy(go,clip.length);
		
		return source;
	}
}
