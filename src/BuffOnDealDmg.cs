using UnityEngine;

/// <summary>
/// A buff on an attacker that changes the damage it deals (BuffManager.CheckBuffOnDealDmg).
/// </summary>
public class BuffOnDealDmg : BuffBase
{
	public float mAdjustPhysDmgPercent;
	public float mAdjustPsiDmgPercent;
	public bool mPhysToMagic;
	public bool mMagicToPhys;

	public int mStealLifeChance;
	public float mStealLifePercent;

	[Tooltip("Buffs given to the victim, each with its chance in mBuffChance")]
	public BuffBase[] mBuffs = new BuffBase[0];
	public int[] mBuffChance = new int[0];

	public override BuffBehaviour WhatAmI()
	{
		return BuffBehaviour.OnDealDmg;
	}
}
