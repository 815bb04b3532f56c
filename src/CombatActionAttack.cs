/*
 * Runs one attack step when its object is enabled inside a sequential event. It announces
 * non-standard skills, plays the attack animation and rolls the hit, storing real damage or a miss
 * in the shared locals. Then it plays the hit animation, pays the skill's costs and finishes the
 * event. The single-target and group paths differ only in using locals.Target or locals.Targets.
 */
using UnityEngine;

public class CombatActionAttack : MonoBehaviour {
	public SequentialEventManager mySEM;
	public Combatant guy;
	public LocalVariables locals;

	void OnEnable()
	{
		Debug.Log ("CombatActionAttack called");

		// References are resolved once, on the first enable.
		if(mySEM == null)
			Init();
		if (locals.Target != null) {
            if (!SkillIsStandardAttack(locals.Skill))
            {
                mySEM.manager.combatManager.DoATextFloater(guy, Color.grey, Localization.Get(locals.Skill.mSkillID));
            }
		    mySEM.manager.characterManager.TriggerAttackAnimation(guy, locals.Target, locals.Skill.animationTrigger, locals.Skill);
		}
		else {
            if (!SkillIsStandardAttack(locals.Skill))
            {
                mySEM.manager.combatManager.DoATextFloater(guy, Color.grey, Localization.Get(locals.Skill.mSkillID));
            }
		    mySEM.manager.characterManager.TriggerAttackAnimation(guy, locals.Targets , locals.Skill.animationTrigger, locals.Skill);
		}
		locals.Skill.GetComponent<sdFX>().FireInTheHole(false, 5);
		// Random.Range(0,100) yields 0 to 99, so hitChance acts as a percentage: 75 hits on 75 of
		// 100 rolls, 100 or more always hits, and 0 never hits.
		if(Random.Range(0,100) < locals.Skill.hitChance)
		{
			locals.Damage = mySEM.manager.combatManager.DoDamage(locals.Skill, transform.root.GetComponent<Combatant>(), null);
		}
		else
		{
			//Misfire!
			locals.Damage = new Damage();
			locals.Damage.Missed = true;
			if (TitleManager.gameTitle == TitleManager.GameTitle.AngelApocalypse)
				ManagerSama.GetInstance().combatManager.DoATextFloater(guy, Color.yellow, Localization.Get("Skill_Miss"));
			else if (TitleManager.gameTitle == TitleManager.GameTitle.DeadAge)
				ZombieManager.GetInstance().combatManager.DoATextFloater(guy, Color.yellow, Localization.Get("Skill_Miss"));
			else 
				Debug.LogError("Skill cannot fail because there is no active TitleManager.gametitle");
		}
		if (locals.Target != null)
        {
			mySEM.manager.characterManager.TriggerHitAnimation(locals.Target, locals.Skill.GetComponent<sdFX>(), locals.Damage);
        }
		else
        {
			mySEM.manager.characterManager.TriggerHitAnimation(locals.Targets, locals.Skill.GetComponent<sdFX>(), locals.Damage);
        }
		// Costs are paid whether the skill hit or missed: the cooldown restarts, and mana and
		// stamina drop by the skill's amounts.
		locals.Skill.CooldownCounter = 0;
        guy.AdjustMana(-locals.Skill.mNeededMana);

        guy.IncreaseStamina(-locals.Skill.stamina, false);

		Ammunition ammo = null;
		if (guy.mEquipment.AmmoSlot is Ammunition)
			ammo = (Ammunition)guy.mEquipment.AmmoSlot;
		if(ammo != null)
		{
			Debug.Log("Decreasing ammo by " + locals.Skill.mNeededAmmo);
			ammo.Amount -= locals.Skill.mNeededAmmo;
			// An emptied or overdrawn ammo stack is removed from the slot.
			if (ammo.Amount <= 0)
				guy.mEquipment.AmmoSlot = null;
		}
		GetComponent<SequentialEvent>().FinishHim();
	
	}
	
	
	/// <summary>
	/// Expects the SequentialEventManager two levels up, the Combatant on the root object and
	/// LocalVariables beside the manager.
	/// </summary>
	private void Init()
	{
		mySEM = transform.parent.parent.GetComponent<SequentialEventManager>();
		guy = transform.root.GetComponent<Combatant>();
		locals = mySEM.GetComponent<LocalVariables>();
	}

	/// <summary>
	/// Only these four skill IDs count as standard attacks, and these get no name floater.
	/// </summary>
	bool SkillIsStandardAttack(SkillActive skill){
		if (skill.mSkillID == "Skill_Angriff"
			|| skill.mSkillID == "Skill_Pistol"
			|| skill.mSkillID == "Skill_Rifle"
			|| skill.mSkillID == "Skill_Shotgun"
		) {
			return true;
		} else {
			return false;
		}
	}

	void SpawnBuffs()
	{
		bool buffRolled = false;
		int critChanceFactor = Random.Range(1, 100);

		if (locals.Damage.Critical)
		{
			if (critChanceFactor < locals.Skill.mBuffChanceOnCritical)
				buffRolled = true;
		}
		else
		{
			if (critChanceFactor < locals.Skill.mBuffChanceOnNormal)
				buffRolled = true;
		}
	}
}
