/*
 * Scales every AudioSource on this GameObject by a global volume factor and remembers each
 * source's original volume, so later changes rescale from that value instead of compounding. Start
 * records the sources and subscribes ChangeVolume to the music or sound event, and OnDestroy
 * removes the same handler.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundVolume : MonoBehaviour {
	
	public bool		isMusic = false;
	/// <summary>
	/// Maps each source to its authored volume; for example, 0.8 with a new setting of 0.5 becomes
	/// 0.4, not 0.8 times the previous factor.
	/// </summary>
	private	 Dictionary<AudioSource, float> sources = new Dictionary<AudioSource, float>();
	
	// Use this for initialization
	void Start () 
	{
		AudioSource[] srcs = this.gameObject.GetComponents<AudioSource>();
		
		if (isMusic)
		{
			foreach (AudioSource a in srcs)
			{
				sources.Add(a, a.volume);
				a.volume = a.volume * Settings.musicVolume;
			}
			Settings.musicVolumeChanged += new Settings.ChangeMusicVolume(ChangeVolume);
		}
		else
		{
			foreach (AudioSource a in srcs)
			{
				sources.Add(a, a.volume);
				a.volume = a.volume * Settings.soundVolume;
			}
			Settings.soundVolumeChanged += new Settings.ChangeSoundVolume(ChangeVolume);
		}
	}
	
	public void ChangeVolume(float volume)
	{
		foreach (KeyValuePair<AudioSource, float> a in sources)
		{
			a.Key.volume = a.Value * volume;
		}	
	}
	
	void OnDestroy()
	{
		if (isMusic)
			Settings.musicVolumeChanged -= new Settings.ChangeMusicVolume(ChangeVolume);
		else
			Settings.soundVolumeChanged -= new Settings.ChangeSoundVolume(ChangeVolume);
	}
}
