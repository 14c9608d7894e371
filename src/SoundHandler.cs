/*
 * Creates one AudioSource per Sound value on first use, each on its own new GameObject with its
 * clip loaded from Resources at sound/ plus the value's name. PlaySound picks the source by enum
 * index and does not check SettingsController.
 */
using UnityEngine;
using System;

public static class SoundHandler
{
	public enum Sound { strips };
	
	static AudioClip[] AudioClips;
	static AudioSource[] AudioSources;
	
	static int numSound;
	
	static SoundHandler()
	{
		numSound = Enum.GetValues(typeof(Sound)).Length;
		
		AudioClips = new AudioClip[numSound];
		AudioSources = new AudioSource[numSound];
		
		for(int i=0;i<numSound;i++)
		{
			AudioSources[i] = new GameObject("SoundHandler").AddComponent<AudioSource>();
			AudioSources[i].clip = Resources.Load("sound/"+((Sound)i).ToString()) as AudioClip;
		}
	}

	
	public static void PlaySound(Sound s)
	{
		AudioSources[(int)s].Play();
	}
}
