using UnityEngine;

/// <summary>
/// A buff that acts at the end of a turn (BuffManager.CheckBuffOnTurnEnd): it may hit a random enemy,
/// or otherwise one of its own party.
/// </summary>
public class BuffOnTurnEnd : BuffBase
{
	public float mDmgRandomEnemyPercent;
	public int mDmgRandomEnemyChance;
	public bool mHitOwnPartyOtherwise;

	public override BuffBehaviour WhatAmI()
	{
		return BuffBehaviour.OnTurnEnd;
	}
}
