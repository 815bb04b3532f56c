/*
 * Serves the combat sequences: it lists a combatant's active skills and consumables, starts an
 * attacker's animation, deals hits and puts models back in place. TriggerHitAnimation turns one
 * Damage into a clone per hit delay of the skill effect for each target, and a counter buff goes
 * only with the first hit. ReturnToStartPosition maps a fighter's index in its CombatManager side
 * list to the Dungeon position arrays.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Helps the combat sequences with the combatants: their usable skills and consumables, the
/// attack animation of a fighter, the hits on its targets and the way back to their places.
/// </summary>
public class CharacterManager : MonoBehaviour
{
	public static Logger LOG = Logger.GetLogger(typeof(CharacterManager));

	public static void Log(string message)
	{
		LOG.Info(message);
	}

	public List<SkillActive> GetActiveSkills(Combatant c)
	{
		return c.GetActiveSkills();
	}

	public Consumable[] GetConsumables(Combatant c)
	{
		List<Consumable> list = new List<Consumable>();
		foreach (Item item in c.GetInventory())
		{
			if (item is Consumable)
				list.Add((Consumable)item);
		}
		return list.ToArray();
	}

	public void TriggerAttackAnimation(Combatant dude, Combatant target, string trigger, SkillActive skill)
	{
		TriggerAttackAnimation(dude, new Encounter(new Combatant[] { target }), trigger, skill);
	}

	public void TriggerAttackAnimation(Combatant dude, Encounter targets, string trigger, SkillActive skill)
	{
		// Turning and weapon hiding need a ZombieCombatant attacker and at least one target. The
		// attacker faces the first target unless that target is the attacker itself or the skill
		// sets dontRotate.
		ZombieCombatant z = dude.GetComponent<ZombieCombatant>();
		if (z != null && targets != null && targets.mFighters != null && targets.mFighters.Length > 0)
		{
			ZombieCombatant first = targets.mFighters[0] as ZombieCombatant;
			if (first != null && first != dude && (skill == null || !skill.dontRotate))
				z.RotateModel(first.GetMyModel.position);
			if (skill != null && skill.hideWeapon)
				z.HideWeapon();
		}
		if (dude.GetAnimator() != null)
			dude.GetAnimator().SetTrigger(trigger);
	}

	public void TriggerHitAnimation(Combatant target, sdFX skillFX, Damage dmg)
	{
		TriggerHitAnimation(new Encounter(new Combatant[] { target }), skillFX, dmg);
	}

	// each target takes one hit per hit delay of the effect; a counter buff answers the first
	public void TriggerHitAnimation(Encounter targets, sdFX skillFX, Damage dmg)
	{
		// An effect with hitDelay {0.3, 0.8} gives each target two hits. With no effect or an
		// empty array, each target takes one hit at 0.6.
		float[] delays = (skillFX != null && skillFX.hitDelay.Length > 0) ? skillFX.hitDelay : new float[] { 0.6f };
		foreach (Combatant c in targets.mFighters)
		{
			if (c == null)
				continue;
			BuffOnRecDmg counter = null;
			if (dmg.Skill != null)
			{
				// If several buffs match the attack type, the last one found becomes the counter.
				foreach (BuffOnRecDmg b in ZombieManager.GetInstance().buffManager.GetBuffsByTarget<BuffOnRecDmg>(c, BuffBase.BuffBehaviour.OnRecDmg))
				{
					if ((b.mCounterOnMelee && dmg.Skill.mAttackType == SkillActive.AttackType.Melee)
						|| (b.mCounterOnRanged && dmg.Skill.mAttackType == SkillActive.AttackType.Ranged)
						|| (b.mCounterOnPsi && dmg.Skill.mAttackType == SkillActive.AttackType.Psi))
						counter = b;
				}
			}
			for (int i = 0; i < delays.Length; i++)
			{
				// Each hit gets its own copy, so marking the first hit frame does not change the
				// other hits.
				Damage hit = dmg.CloneCopy();
				hit.firstHitFrame = i == 0;
				c.GetCombatController().GetHit(delays[i], hit, i == 0 ? counter : null);
			}
		}
	}

	// puts a fighter's model back on its place in the fight
	public void ReturnToStartPosition(Combatant c)
	{
		ZombieCombatant z = c as ZombieCombatant;
		if (z == null || z.GetMyModel == null)
			return;
		CombatManager cm = ZombieManager.GetInstance().combatManager;
		if (c.alignment == Combatant.Alignment.goodGuy)
		{
			// A fighter third in goodGuys goes to posPlayer[2]. A fighter missing from the list,
			// or past the end of the array, keeps its place.
			int i = cm.goodGuys.IndexOf(c);
			if (i >= 0 && i < Dungeon.posPlayer.Length)
				z.GetMyModel.position = Dungeon.posPlayer[i];
		}
		else
		{
			int i = cm.badGuys.IndexOf(c);
			if (i >= 0 && i < Dungeon.posEnemy.Length)
				z.GetMyModel.position = Dungeon.posEnemy[i];
		}
	}
}
