using UnityEngine;
using System.Collections;

/// <summary>
/// Plays a visual and sound effect: after particleDelay a particle at the emission point of the
/// owning combatant (or of specialTarget), after soundDelay a sound. hitDelay holds, for each hit
/// of a skill, the seconds until it lands.
/// </summary>
public class sdFX : MonoBehaviour
{
	public ParticleSystem[] fxParticle = new ParticleSystem[0];
	public float particleDelay;
	public bool randomParticle;

	public AudioClip[] sounds = new AudioClip[0];
	public float soundDelay;
	public bool randomSound;

	public float[] hitDelay = new float[0];

	// "head", "foot", "middle", "floor", "launcher", "weapon1" or "weapon2"
	public string emissionPoint = "middle";

	// the particle follows the emission point
	public bool AttachToParent;

	// plays on this combatant instead of the owner
	public Combatant specialTarget;

	private Combatant owner;
	private AudioSource source;

	public void ReInit()
	{
		owner = transform.root.GetComponent<Combatant>();
		StopAllCoroutines();
	}

	public void FireInTheHole()
	{
		FireInTheHole(false, 5f);
	}

	public void FireInTheHole(bool pAttach, float pLifeTime)
	{
		if (!gameObject.activeInHierarchy)
			return;
		StartCoroutine(PlayParticle(pAttach || AttachToParent, pLifeTime));
		StartCoroutine(PlaySound());
	}

	public static sdFX CreateSDEffect(sdFX pEffect)
	{
		if (pEffect == null)
			return null;
		sdFX fx = Instantiate(pEffect) as sdFX;
		fx.specialTarget = pEffect.specialTarget;
		fx.FireInTheHole();
		Destroy(fx.gameObject, Mathf.Max(fx.particleDelay, fx.soundDelay) + 5f);
		return fx;
	}

	Transform GetEmissionPoint()
	{
		Combatant target = specialTarget;
		if (target == null)
		{
			if (owner == null)
				owner = transform.root.GetComponent<Combatant>();
			target = owner;
		}
		if (target == null)
			return transform;
		Transform ep = target.GetEmissionPointByString(emissionPoint);
		return ep != null ? ep : target.transform;
	}

	IEnumerator PlayParticle(bool pAttach, float pLifeTime)
	{
		if (fxParticle == null || fxParticle.Length == 0)
			yield break;
		yield return new WaitForSeconds(particleDelay);

		Transform ep = GetEmissionPoint();
		int first = 0, last = fxParticle.Length;
		if (randomParticle)
		{
			first = Random.Range(0, fxParticle.Length);
			last = first + 1;
		}
		for (int i = first; i < last; i++)
		{
			if (fxParticle[i] == null)
				continue;
			ParticleSystem p = Instantiate(fxParticle[i], ep.position, fxParticle[i].transform.rotation) as ParticleSystem;
			if (pAttach)
				p.transform.parent = ep;
			Destroy(p.gameObject, pLifeTime);
		}
	}

	IEnumerator PlaySound()
	{
		if (sounds == null || sounds.Length == 0)
			yield break;
		yield return new WaitForSeconds(soundDelay);

		if (source == null)
		{
			source = GetComponent<AudioSource>();
			if (source == null)
				source = gameObject.AddComponent<AudioSource>();
		}
		if (randomSound)
		{
			source.PlayOneShot(sounds[Random.Range(0, sounds.Length)]);
		}
		else
		{
			foreach (AudioClip clip in sounds)
			{
				if (clip != null)
					source.PlayOneShot(clip);
			}
		}
	}
}
