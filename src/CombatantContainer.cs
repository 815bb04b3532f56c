/*
 * Serializable snapshot of a Combatant's saved state: identity, level and experience, health, job,
 * equipment, alignment, AI role, talents and base attributes. The filled constructor copies the
 * values the caller passes, plus base stats read straight from the given Combatant. The empty
 * constructor and the XmlArray attributes let XmlSerializer rebuild it, writing each talent list
 * as an element that holds Talent children.
 */
using System;
using System.Collections.Generic;
[Serializable]
public class CombatantContainer {

    [System.Xml.Serialization.XmlArray("ActiveTalents")]
    [System.Xml.Serialization.XmlArrayItemAttribute("Talent")]
    public List<CombatantTalentAB> activeTalents = new List<CombatantTalentAB>();
    [System.Xml.Serialization.XmlArray("PassiveTalents")]
    [System.Xml.Serialization.XmlArrayItemAttribute("Talent")]
    public List<PassiveTalent> passiveTalents = new List<PassiveTalent>();
    public string ID;
    public int level;
    public int experience;
    public int tempXp;
    public float hp;
    public CombatantState state;
    public int days;
    public JobInfo job;
    public int freeSkillpoints;
    public bool inParty;
    public bool isDead;
    public bool awayFromCamp;
    public bool mainCharacter;
    public string portrait;
    public CombatantEquipment mEquipment;
    public bool isControllable;
    public bool bossNPC;
    public Combatant.Alignment alignment;
    public SkillActive.AICategory role;

    public bool loaded;
	public int bStrength;
    public int bIntelligence;
    public int bPerception;
    public int bEndurance;
    public int bWisdom;
    public int bArmorPhys;
    public int bArmorRes;
    public int bBlock;
    public int bCrit;
    
	/// <summary>
	/// Parameterless constructor required by XmlSerializer; it leaves both talent lists empty but
	/// non-null.
	/// </summary>
	public CombatantContainer()
    {
    }

    public CombatantContainer(string id, bool main, int lvl, int xp, int tempxp, float health, CombatantState st, int ds, JobInfo task, int skillpoints, CombatantEquipment equip,
        bool control, bool boss, Combatant.Alignment align, SkillActive.AICategory type, 
        CombatantTalentAB[] active, List<PassiveTalent> passive, string picture, Combatant myself)
    {
        ID = id;
        mainCharacter = main;
        level = lvl;
        experience = xp;
        tempXp = tempxp;
        hp = health;
        state = st;
        days = ds;
        job = task;
        freeSkillpoints = skillpoints;
        mEquipment = equip;
        isControllable = control;
        bossNPC = boss;
        alignment = align;
        role = type;
        // Active talents are appended one by one into this container's own list. The passive list
        // below is stored as the same reference the caller passed, so later changes to that list
        // show up here.
        activeTalents.AddRange(active);
        passiveTalents = passive;
        portrait = picture;
        loaded = myself.loaded;
        // The b-prefixed fields come from the Combatant's base values, not from the separate
        // parameters.
        bStrength = myself.baseStrength;
        bIntelligence = myself.baseIntelligence;
        bPerception = myself.basePerception;
        bEndurance = myself.baseEndurance;
        bWisdom = myself.baseWisdom;
        bArmorRes = myself.baseArmorRes;
        bArmorPhys = myself.baseArmorPhys;
        bBlock = myself.baseBlock;
        bCrit = myself.baseCrit;

    }
}
