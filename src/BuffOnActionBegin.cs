using UnityEngine;

/// <summary>
/// A buff that acts at the start of its target's turn (BuffManager.CheckBuffOnActionBegin):
/// damage over time, a bomb on its last turn, regeneration and spawning extra enemies.
/// </summary>
public class BuffOnActionBegin : BuffBase
{
	[Tooltip("Damage over time, absolute")]
	public float mDotValue;
	[Tooltip("Damage over time in percent of the caster's attribute")]
	public float mDotPercent;
	[Tooltip("Damage over time grows by this percent each turn")]
	public float mDotIncreasingPercent;
	public GuiList.Attribute mAttribute;

	[Tooltip("Bomb on the last turn, in percent of the caster's intelligence")]
	public float mBombPercent;
	public bool bombAll;
	public BuffBase mBombEffect;
	public int mBombEffectChance;
	public sdFX mBombFx;

	public float mRegValue;
	public float mRegPercent;
	public float mRegIncreasingePercent;

	[Tooltip("The target dies when the buff decays")]
	public bool mDeathOnDecay;

	[Tooltip("Spawns every this many rounds")]
	public int spawnInterval;
	[Tooltip("Spawns when the target's health falls below this percent")]
	public int spawnOnHpLower;
	public bool SpawndedOnce;

	public override BuffBehaviour WhatAmI()
	{
		return BuffBehaviour.OnActionBegin;
	}
}
