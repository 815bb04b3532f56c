/*
 * Combat status effects as bit flags; each member is a power of two, so several can be combined.
 */
using System;

[Flags]
public enum InCombatState
{
	None	= 1,
	Poisoned 	= 2,
	Burning 	= 4,
	Bleeding	= 8,
	Sleeping	= 16,
	Reeling		= 32,
	KO 			= 64,
	Stunned 	= 128,
	Guard		= 256
}
