/*
 * Plays one effect when the pointer enters the object and another on click, each started as a
 * coroutine on the audio system.
 */
using UnityEngine;

public class HoverSound : MonoBehaviour
{
	public AudioSystem.SoundFX effect;
	public AudioSystem.SoundFX clickEffect;
	
	void OnHover(bool value)
	{
		if (value)
		{
			AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(effect));
		}
	}

	void OnClick()
	{
		AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(clickEffect));
	}
}
