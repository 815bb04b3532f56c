using UnityEngine;

/// <summary>
/// How a class of combatants grows: the base attribute value, the increase per level and the
/// caps of block and crit chance.
/// </summary>
public class StatsAttribute : ScriptableObject
{
	public float mBaseAttrib;
	public float mAttribInc;
	public float mBlockChanceMax = 100;
	public float mCritChanceMax = 100;
}
