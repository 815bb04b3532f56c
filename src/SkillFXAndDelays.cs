using UnityEngine;
using System;

/// <summary>
/// A combatant's record of one skill's effect and hit timing (Combatant.mFX), filled from the skill's sdFX.
/// </summary>
[Serializable]
public class SkillFXAndDelays
{
	public SkillActive skill;
	public string SkillName;
	public float[] hitFrames = new float[0];

	public ParticleSystem[] fxParticle = new ParticleSystem[0];
	public float particleDelay;
	public bool randomParticle;
	public AudioClip[] sounds = new AudioClip[0];
	public float soundDelay;
	public bool randomSound;
	public string emissionPoint = "middle";
}
