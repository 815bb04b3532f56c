/*
 * Serializable record of how and on which day someone died, plus the enemy when one exists.
 */
using System;
using UnityEngine;

[Serializable]
public class DeathReport
{
	public DeathSituation source;

	public int day;

	public CombatantContainer enemy;

	public DeathReport()
	{
	}

	public DeathReport(DeathSituation sit, int d, CombatantContainer ene = null)
	{
		this.source = sit;
		this.day = d;
		this.enemy = ene;
	}
}
