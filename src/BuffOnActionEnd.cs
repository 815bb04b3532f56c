using UnityEngine;

/// <summary>
/// A buff that acts at the end of its target's turn (BuffManager.CheckBuffOnActionEnd):
/// damage over time, a bomb on its last turn and regeneration.
/// </summary>
public class BuffOnActionEnd : BuffBase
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
	[Tooltip("Heals this percent of the target's maximum health each turn")]
	public float mRegPercent;
	public float mRegIncreasingePercent;

	[Tooltip("The target dies when the buff decays")]
	public bool mDeathOnDecay;

	public override BuffBehaviour WhatAmI()
	{
		return BuffBehaviour.OnActionEnd;
	}
}
