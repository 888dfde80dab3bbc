// Stands in for the engine's AudioSource (not rebuilt): nothing is heard; played clips are recorded
// and printed as "[Sound] name".
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class AudioSource : Behaviour
{
	public AudioClip clip;
	public float volume = 1f;
	public List<AudioClip> played = new List<AudioClip>();

	public void PlayOneShot(AudioClip clip) { if (clip != null) { played.Add(clip); Console.WriteLine("[Sound] " + clip.name); } }
}
