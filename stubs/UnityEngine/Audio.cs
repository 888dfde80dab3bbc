// Stands in for the engine's AudioSource (not rebuilt): nothing is heard; played clips are recorded
// and printed as "[Sound] name".
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class AudioSource : Behaviour
{
	public AudioClip clip;
	public float volume = 1f;
	public bool mute;
	public bool isPlaying { get; private set; }
	public List<AudioClip> played = new List<AudioClip>();

	public void Play() { if (clip == null) return; isPlaying = true; Record(clip); }
	public void Stop() => isPlaying = false;
	public void PlayOneShot(AudioClip clip) { if (clip != null) Record(clip); }
	void Record(AudioClip c) { played.Add(c); Console.WriteLine("[Sound] " + c.name); }
}
