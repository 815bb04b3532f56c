using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A buff that changes one attribute of its target (BuffManager.CheckBuffOnAttribute), by an
/// absolute value and a percent, optionally multiplied by the number of allies or enemies, or by
/// Counter, which counts allied deaths, enemy deaths or hits taken.
/// </summary>
public class BuffOnAttribute : BuffBase
{
	public GuiList.Attribute mAttribute;
	public float mAbsoluteValue;
	public float mPercentValue;
	public bool mIncrementsByTurns;

	[Tooltip("Acts only while the target's health is at or below this percent")]
	public float mMaxLifePercentCondition = 100;

	public bool multiplyWithAllied;
	public bool multiplyWithEnemies;
	public bool increaseWithAlliedDeath;
	public bool increaseWithEnemyDeath;
	public bool increaseWithHits;

	public override BuffBehaviour WhatAmI()
	{
		return BuffBehaviour.OnAttribute;
	}

	void OnEnable()
	{
		ActualTurn = 1;
		ZombieCombatant.FighterDeath += OnFighterDeath;
		CombatManager.CheckHits += OnCheckHits;
	}

	void OnDisable()
	{
		ZombieCombatant.FighterDeath -= OnFighterDeath;
		CombatManager.CheckHits -= OnCheckHits;
	}

	void OnFighterDeath(Combatant dead)
	{
		if (Target == null || dead == Target)
			return;
		if ((increaseWithAlliedDeath && dead.alignment == Target.alignment)
			|| (increaseWithEnemyDeath && dead.alignment != Target.alignment))
		{
			Counter++;
		}
	}

	void OnCheckHits(List<Combatant> hitOnes)
	{
		if (increaseWithHits && Target != null && hitOnes.Contains(Target))
		{
			Counter++;
		}
	}
}
