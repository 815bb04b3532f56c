using UnityEngine;

/// <summary>
/// One hit: its physical and psi shares, healing, the skill and attacker behind it and what
/// happened to it (missed, critical, blocked by a buff). Some callers use the lower-case names;
/// they reach the same values.
/// </summary>
public class Damage
{
	public static Logger LOG = Logger.GetLogger(typeof(Damage));

	public static void Log(string message)
	{
		LOG.Damage(message);
	}

	private float physicalDamage;
	private float psi;
	private float heal;
	private SkillActive theSkill;
	private Combatant theAttacker;

	public bool Missed;
	public bool Critical;
	public bool TrueDamage;
	public bool PierceBlocking;
	// false for the second and later hits of a series on the same target
	public bool firstHitFrame = true;

	public SkillActive.AttackType Type;
	public BuffBase[] StatusEffect;
	public Weapon weapon;
	public BuffBase[] counterBuffs;
	// the shield buff that took this hit
	public BuffBase blockingBuff;

	public Damage()
	{
	}

	public Damage(float pPhysical, float pPsi, Combatant pAttacker = null)
	{
		physicalDamage = pPhysical;
		psi = pPsi;
		theAttacker = pAttacker;
	}

	public float PhysicalDamage
	{
		get { return physicalDamage; }
		set { physicalDamage = value; }
	}

	public float PsiDamage
	{
		get { return psi; }
		set { psi = value; }
	}

	public float psiDamage
	{
		get { return psi; }
		set { psi = value; }
	}

	public float HealAmount
	{
		get { return heal; }
		set { heal = value; }
	}

	public float healAmount
	{
		get { return heal; }
		set { heal = value; }
	}

	public SkillActive Skill
	{
		get { return theSkill; }
		set { theSkill = value; }
	}

	public SkillActive skill
	{
		get { return theSkill; }
		set { theSkill = value; }
	}

	public Combatant Attacker
	{
		get { return theAttacker; }
		set { theAttacker = value; }
	}

	public Combatant attacker
	{
		get { return theAttacker; }
		set { theAttacker = value; }
	}

	// a copy of this hit, so that one target's changes don't reach the others
	public Damage CloneCopy()
	{
		return (Damage)MemberwiseClone();
	}
}
