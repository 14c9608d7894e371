/*
 * Plays one of the AudioSource components on this GameObject, but only while the sound setting is
 * on. The Sound value's position picks the component, so component order must follow the enum.
 */
using UnityEngine;

public class SoundObject : MonoBehaviour 
{
	public enum Sound { strips, rewind, delete, dropOn, dropOff, ripp, bleep };
	
	AudioSource[] AudioSources;
	
	void Start ()
	{
		AudioSources = GetComponents<AudioSource>();
	}
	
	void Update () 
	{
	
	}
	
	public void PlaySound(Sound s)
	{
		if(SettingsController.Sound)
			AudioSources[(int)s].Play();
	}
}
