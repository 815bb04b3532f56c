using UnityEngine;

/// <summary>
/// A skill of a talent. It is unlocked once the talent reaches mUnlockLevel; active skills can be used in combat.
/// </summary>
public class CombatantSkill : Ability
{
	public string mSkillID;
	public int mUnlockLevel;
	public bool mActive = true;

	public bool SkillIsUnlocked(int pTalentLevel)
	{
		return pTalentLevel >= mUnlockLevel;
	}

	public bool SkillIsActive()
	{
		return mActive;
	}
}
