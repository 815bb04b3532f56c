/*
 * Serializable group of combatants that make up one defense wave.
 */
using System;

[Serializable]
public class DefenseWave
{
	public Combatant[] party;
}
