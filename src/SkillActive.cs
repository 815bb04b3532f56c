using UnityEngine;

/// <summary>
/// A skill used in combat: its targets, costs, damage shares, buffs and animation.
/// The sdFX on the same object plays its effect and gives the hit delays.
/// </summary>
public class SkillActive : CombatantSkill
{
	// The order matters: below 2 the other side, 2 to 6 one's own side, 7 to 10 everyone
	// (CombatAI.GetAvailableTargets); it matches CombatantTalentAB.Target one to one.
	public enum SkillTarget
	{
		SingleEnemy,
		AllEnemies,
		SingleAllied,
		AllAllied,
		OneSelf,
		AllAlliedWithOneSelf,
		SingleAlliedWithOneSelf,
		Everyone,
		Erratic,
		ErraticAlly,
		ErraticEnemy,
		ErraticEnemyGroup
	}

	public enum AttackType
	{
		Melee,
		Ranged,
		Psi,
		Prop
	}

	//Animation
	public string animationTrigger;
	public bool hideWeapon;
	public bool dontRotate;
	public bool mRandomHits;
	public float[] mHitFrames = new float[0];

	//Hit and costs
	public int hitChance = 100;
	public int cooldown;
	private int cooldownCounter;
	public int mNeededMana;
	public int stamina;
	public int mNeededAmmo;
	public int mNeededBuffAmmo;
	public int mNeededTrapAmmoQuali;
	public int mNeededMedicAmmoQuali;

	//AI
	public bool defaultAttack;
	public SkillTarget mGeneralTarget;
	public AttackTargetSelector targetSelector = new AttackTargetSelector();

	//Buffs
	public BuffBase[] mBuffs = new BuffBase[0];
	public BuffBase[] selfBuffs = new BuffBase[0];
	public int mBuffChanceOnNormal = 100;
	public int mBuffChanceOnCritical = 100;

	//Damage
	public AttackType mAttackType;
	public float mPhysicalPercent = 100;
	public float mPsiPercent;
	public float mAbsHealingPercent;
	public bool mTrueDmg;
	public bool mNoDamage;
	public bool mClearDebuffs;
	public bool mUnBlockableByAttribute;
	public float bonusDmgOnStunned;
	public float bonusDmgOnReeling;
	public float mSelfHurtPercent;
	public float mStealLifePercent;

	// rounds since the last use; the skill is ready again once it reaches cooldown
	public int CooldownCounter
	{
		get { return cooldownCounter; }
		set { cooldownCounter = value; }
	}

	void Awake()
	{
		ResetCooldown();
	}

	public void ResetCooldown()
	{
		cooldownCounter = cooldown;
	}

	public bool IsReady()
	{
		return cooldownCounter >= cooldown;
	}

	// a skill lays a trap when one of its buffs brings a prop onto the field
	public bool HasTrapBuff()
	{
		foreach (BuffBase b in mBuffs)
		{
			if (b != null && b.Prop != null)
				return true;
		}
		return false;
	}
}
