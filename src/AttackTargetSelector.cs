/*
 * Decides whether a skill may target a combatant. It combines an optional HP-percentage window, an
 * optional buff-state match and a trap conflict check, and any failing check rejects the target.
 */
using UnityEngine;

[System.Serializable]
public class AttackTargetSelector 
{
	public bool useHp;
	public float minHpPercent = 0;
	public float maxHpPercent = 100;
	
	public bool useState;
	public BuffBase.BuffState state;
	
	public bool AllowAttack(Combatant target, SkillActive skill)
	{
		bool toReturn = true;
		// For example, 30 of 120 HP gives 25, which passes a 0-50 window; both bounds are
		// inclusive.
		var percent = target.GetCurrentHP() / target.CalculateMaxHP(true) * 100;
	
		if (useHp)
		{
			if (percent < minHpPercent || percent > maxHpPercent )
			{ 
				toReturn = false;
			}
		}
		
		if (useState)
		{
			if ( ! ManagerSama.GetInstance().buffManager.MatchBuffState(state,target) )
			{
				toReturn = false;
			}
		}
		
		// Prevent a trap already set on the target by another skill from being overwritten
		if (skill.HasTrapBuff() && ZombieManager.GetInstance().buffManager.GetCombatantTrap(target) != null && 
				ZombieManager.GetInstance().buffManager.GetCombatantTrap(target) != skill.mSkillID) {
			// A trap conflict overrides the other checks and returns false at once.
			Debug.LogWarning("Found a trap already");
			return false;
		}
		return toReturn;
	}
}
