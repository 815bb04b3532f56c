/*
 * On awake, sets this object's AudioSource volume to the global sound volume, if the object has a
 * source.
 */
using UnityEngine;

public class AudioEffectsAdjustVolume : MonoBehaviour {
	
	// Use this for initialization
	void Awake () {
		AudioSource source = GetComponent<AudioSource>();
		if (source != null)
			source.volume = Settings.soundVolume;
	}
}
