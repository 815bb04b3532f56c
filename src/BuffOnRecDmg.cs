using UnityEngine;

/// <summary>
/// A buff on a defender that acts on the damage it receives (BuffManager.CheckBuffOnRecDmg):
/// counter attacks, reflection, blocking, a shield and buffs for the attacker.
/// </summary>
public class BuffOnRecDmg : BuffBase
{
	//Counter
	public bool mCounterOnMelee;
	public bool mCounterOnRanged;
	public bool mCounterOnPsi;
	public SkillActive.AttackType mCounterType;
	public int mCounterPhysPercent;
	public int mCounterPsiPercent;
	public int mCounterAmmo;
	public sdFX mCounterSDFX;
	[Tooltip("The trap is gone after its first counter")]
	public bool mTrapOnlyOnce;

	//Reflect
	public float mReflectMeleePercent;
	public float mReflectRangedPercent;
	public float mReflectPsiPercent;

	//Block
	public bool mBlockPhysDmg;
	public bool mBlockPsiDmg;
	[Tooltip("Shield that takes the hits until its health is used up")]
	public float shieldPercentFromHp;

	[Tooltip("Buffs given to the attacker, each with its chance in mBuffChance")]
	public BuffBase[] mBuffs = new BuffBase[0];
	public int[] mBuffChance = new int[0];

	public override BuffBehaviour WhatAmI()
	{
		return BuffBehaviour.OnRecDmg;
	}

	public void PlayCounterParticle(Transform ep)
	{
		if (BuffParticle != null)
			StartCoroutine(PlayParticle(ep));
	}
}
