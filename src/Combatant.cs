/*
 * Holds one fighter's state as a Unity component: level and experience, health and mana, base
 * attributes, talents, equipment, job and status, plus the combat objects it spawns.
 * CombatantStart forges and equips start gear on the first run, clones the combat event manager,
 * instantiates skills and clamps health and mana to their maxima, so attribute and combat queries
 * depend on it having run. Attribute values are layered: CalculateBaseAttribute, then talent, item
 * and passive bonuses in GetAttribute, then buffs through the buff manager; maximum health and
 * mana derive from these. Damage methods lower healthPoints and send deaths through WasKilled and
 * the attacker's HaveKilled, which gives experience to the party. Assigning a job charges party
 * resources and removing it refunds them, while Save and Load copy persistent fields to and from a
 * CombatantContainer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;


using static GuiList;
/// <summary>
/// Fields marked XmlIgnore are skipped by XmlSerializer; the state that persists goes through Save
/// and Load.
/// </summary>
[Serializable]
/// <summary>
/// Represents a Combatant
/// Zombies, boss and hero
/// </summary>
public class Combatant : MonoBehaviour
{
	[XmlIgnore]
	public static Logger LOG = Logger.GetLogger(typeof(Combatant));

	/// <summary>
	/// This class never adds to this list itself; it is only handed out by GetInventory.
	/// </summary>
	[XmlIgnore]
	//item list used for hero inventory
	private List<Item> lItems = new List<Item>();

	/// <summary>
	/// Read by CalculateBaseAttribute, by the Block and Crit caps in GetAttribute and by
	/// CalculateMaxMana, so it must be assigned before any attribute query; CombatantStart logs an
	/// error when it is missing.
	/// </summary>
	[XmlIgnore]
	//holds stats reference. This should be unneccesary for zombies.
	public StatsAttribute mStatsAttribute = null;
	public string mCombatantID = null;
	public bool mainCharacter = false;

	/// <summary>
	/// One-shot switches: FixedUpdate writes the log once and then turns the switch back off.
	/// </summary>
	public bool mAttributesToLog = false;
	public bool mTalentsToLog = false;
	
	/// <summary>
	/// Iterated without a null check by the skill, talent, attribute and save code, so it must be
	/// assigned before any of them run.
	/// </summary>
	public CombatantTalentAB[] mTalents = null;
	
	public string portrait = null;
	
	[SerializeField]private bool surpriseAttack = false;

	//General
	//current health points. Used for bosses and heroes
	public float hp = 7000f;
	//character level
	public int mLevel;
	//combatState used for heroes only
	//0=OK
	//1=Untauglich - Asthma
	//2=Krank
	//3=VerschollenSW1
	//4=Gefangen
	//5=Tot
	public int combatState;
	//character mana points. Used for bosses and heroes
	public int mMana = 0; // 0 - 10
	
	/// <summary>
	/// IncreaseStamina caps this at maxStamina, which is 4, but nothing stops it going below zero.
	/// </summary>
	public int stamina = 1; // 0 - 3

	//Attributes

	//character strength. PlayerStat.Strength
	public int baseStrength = 0;
	//character intelligence. PlayerStat.Intelligence
	public int baseIntelligence = 0;
	//character perception. PlayerStat.Perception
	public int basePerception = 0;
	//character endurance. PlayerStat.Endurance
	public int baseEndurance = 0;
	//character wisdom. PlayerStat.Wisdom
	public int baseWisdom = 0;
	//character armor. PlayerStat.ArmorPhys
	public int baseArmorPhys = 0;
	//character resistance. PlayerStat.ArmorRes
	public int baseArmorRes = 0;
	//character block chance. PlayerStat.Block
	public int baseBlock = 0;
	//character crit chance. PlayerStat.Crit
	public int baseCrit = 0;

	/// <summary>
	/// Paid out through the killer's HaveKilled, and tripled there when this combatant is a boss.
	/// </summary>
	public int ExpForKill;
	//character experience. Just used for heroes
	
	public bool temp = false;
	
	/// <summary>
	/// When set, damage that would bring health to zero or below leaves it at 1 instead of killing.
	/// </summary>
	public bool invincible = false;
	
	public bool unequipable = false;
	/// <summary>
	/// exp is banked experience; tempExp collects AddXP gains until LevelUp folds it into exp.
	/// </summary>
	int exp = 0;
	int tempExp = 0;

	/// <summary>
	/// Set once the start items have been forged and restored by Load, so a loaded combatant does
	/// not receive its start gear a second time.
	/// </summary>
	public bool loaded = false;
	
	// Use this for initialization
	public Combatant()
	{
		//##addd equipment
		List<PassiveTalent> pT = new List<PassiveTalent>();
		// Every combatant starts with four passive talents, each tied to one attribute;
		// GetAttribute adds their bonus for that attribute, and Load replaces the whole list with
		// the saved one.
		pT.Add (new PassiveTalent (PassiveTalentID.Body, GuiList.Attribute.Attrib_Wisdom));
		pT.Add (new PassiveTalent (PassiveTalentID.Gear, GuiList.Attribute.Attrib_ArmorPhys));
		pT.Add (new PassiveTalent (PassiveTalentID.Medical, GuiList.Attribute.Attrib_ArmorRes));
		pT.Add (new PassiveTalent (PassiveTalentID.Guard, GuiList.Attribute.Attrib_Block));
		passiveSkills = pT;
		// Left empty so that turning angry opens no dialogue unless a dialogue is assigned.
		AIAgressionDialog = string.Empty;
		// Created here so that mEquipment is never null before CombatantStart or Load reads its
		// parent.
		equip = new CombatantEquipment ();
		

	}
	
	//how are we handling stats?
	//zombies don't need more than base stats
	//hero is the player character. Yeah.
	//bosses might have base stats and variance unless they do everything as lowlvl zombies do.
	//implementing currentHP, mana in the zombie instance for tracking/ability impact detection. Dunno.
	//this is for bosses, heroes.
	
	
	public float healthPoints
	{
		get{ return hp; }
		set
		{ 
			// Every write is rounded to a whole number with Mathf.Round, which rounds halves to
			// even: 10.4 becomes 10 and 10.5 also becomes 10. The result is mirrored into the
			// Animator's Health float when an Animator exists.
			hp = Mathf.Round(value); 
			if(GetAnimator()!=null)
				anim.SetFloat("Health", hp);
		}
	}
	
	public string Portrait
	{
		get{return portrait;}
		set{portrait = value;}
	}
	
	public bool SurpriseAttack
	{
		get{return surpriseAttack;}
		set{surpriseAttack = value;}
	}
	
	public static int maxLevel = 100;
	public static int maxStamina = 4;

	/// <summary>
	/// Good guys are capped at maxLevel (100); everything else may reach 999.
	/// </summary>
	public int GetMaxLevel ()
	{
		if (alignment == Alignment.goodGuy)
			return maxLevel;
		else
			return 999;
	}

	public int Level
	{
		get
		{
			// Clamps lazily, so a value written straight into mLevel above the cap is pulled down
			// on the next read.
			if (mLevel > GetMaxLevel())
				mLevel = GetMaxLevel ();
			return mLevel;
		}
		set
		{
			// A value at or above the cap is stored as the cap itself; there is no lower bound.
			if (value < GetMaxLevel ())
				mLevel = value;
			else
				mLevel = GetMaxLevel();
		}
	}
	
	public int Exp
	{
		get
		{
			return exp;
		}
	}

	public int GetRequiredXP ()
	{
		// The base requirement is 100 + 50 per level, doubled from level 5 and quadrupled from
		// level 10: level 3 needs 250, level 5 needs 350 × 2 = 700, level 10 needs 600 × 4 = 2400.
		int xpTempNext = 100 + 50 * Level;
		int xpNextLevel = xpTempNext;
		if (Level >= 10) {
											xpNextLevel = xpTempNext * 4;
		} else if (Level >= 5) {
											xpNextLevel = xpTempNext * 2;
		}
	   return xpNextLevel;
					}
					
	public int GetTotalXP() {
		return exp + tempExp;
	}
					
	/// <summary>
	/// Moves pending experience into exp, then gains at most one level per pass and calls itself
	/// again, so one call can raise several levels. Example: level 1 with 500 pending: 500 − 150
	/// leaves 350 at level 2, 350 − 200 leaves 150 at level 3, and 150 is short of 250, so the call
	/// stops and returns true. At the cap exp is pinned to the requirement and the result is false.
	/// </summary>
	public bool LevelUp ()
					{
		exp = GetTotalXP ();
		tempExp = 0;
		if (Level >= GetMaxLevel ()) {
			exp = GetRequiredXP();
			return false;
		}
		if (exp >= GetRequiredXP ()) {
			exp -= GetRequiredXP ();
			Level++;
			
			// Only the main character fires the quest trigger, passing "LevelUp" and the new
			// level.
			if (mainCharacter)
				ZombieManager.GetInstance ().questManager.CheckQuestTrigger (SDQuestTrigger.TriggerEvent.Lua, new object[] { "LevelUp", Level }, false);
			// Each level gained grants seven free talent points.
			mFreeTalentPoints += 7;
			AudioSystem.Instance.StartCoroutine (AudioSystem.Instance.PlayEffect (AudioSystem.SoundFX.guiLevelup));
			LevelUp();
			return true;
		} else
						return false;
	}
	
	/// <summary>
	/// Raises the level without experience, sound or quest trigger, granting seven talent points
	/// per level and stopping at the cap; a lower target changes nothing.
	/// </summary>
	public void LevelUpTo(int level) {
		while(level > Level && Level < GetMaxLevel()) {
			Level++;
			mFreeTalentPoints += 7;
		}
	}
					
	/// <summary>
	/// Only gathers pending experience; nothing changes until LevelUp is called.
	/// </summary>
	public void AddXP(int newXp)
	{
		tempExp += newXp;
	}
	
	public enum Job
	{
		Schmied = 0,
		Arzt = 1,
		Jaeger = 2,
		Ausruester = 3,
		Buechsenmacher = 4,
		Waechter = 5
	};

	JobInfo mJob = null;
	/// <summary>
	/// Replacing a job first releases the old one through RemoveJob, which refunds its costs. A
	/// non-null job then sets state to HasJob, counts one more holder of its ident in the party
	/// organigram, and deducts from the party the job's costs, the crafted item's costs and its
	/// ingredients. Assigning null only releases.
	/// </summary>
	public JobInfo job {
		get {return mJob;}
		set {
			if (mJob!=null)
				RemoveJob();
			
			mJob = value;
			
			if (mJob != null)
			{
				state = CombatantState.HasJob;
				
				if (ZombieManager.GetInstance().partyManager.Organigram.ContainsKey(mJob.ident))
					ZombieManager.GetInstance().partyManager.Organigram[mJob.ident]++ ;
				else
					ZombieManager.GetInstance().partyManager.Organigram.Add(mJob.ident, 1);
			
				for(int i = 0; i < mJob.costs.Count; ++i)
				{
					// Costs are applied as negative resource changes, which RemoveJob reverses
					// with the positive value.
					ZombieManager.GetInstance().partyManager.UpdateRessource(mJob.costs[i].ress, - mJob.costs[i].value);
				}
				Debug.Log("taking away stuff for job");
				if(job.itemToCraft != null)
				{
					for(int i = 0; i < job.itemToCraft.costs.Count; ++i)
					{
						ZombieManager.GetInstance().partyManager.UpdateRessource(job.itemToCraft.costs[i].ress, - job.itemToCraft.costs[i].value);
					}
					for(int i = 0; i < mJob.itemToCraft.Ingrediens.Count; i++)
					{
						ZombieManager.GetInstance().partyManager.ConsumeCraftingItems(mJob.itemToCraft.Ingrediens[i].piece.mItemType, mJob.itemToCraft.Ingrediens[i].piece.GetQuality(), mJob.itemToCraft.Ingrediens[i].amount);
					}
				}
			}
		}
	}

	/// <summary>
	/// Positive food is counted as used food and everything else as hunted food, with the value
	/// passed through unchanged; mats and tools are always counted as used, and other resource
	/// types are ignored.
	/// </summary>
	public void ChangeRessStat(Ressource type, int value)
	{
		
		switch (type) {
		case Ressource.Food:
			if(value > 0) 
			{
				Stats.IncreaseStat(new Statistic(Parameter.Used_Food,value,false),true);
			}
			else 
			{
				Stats.IncreaseStat(new Statistic(Parameter.Hunted_Food,value,false),true);
			}
			break;
		case Ressource.Mats:
			Stats.IncreaseStat(new Statistic(Parameter.Used_Mats,value,false),true);
			break;
		case Ressource.Tools:
			Stats.IncreaseStat(new Statistic(Parameter.Used_Utensil,value,false),true);
			break;
		}
	}

	/// <summary>
	/// Lowers health with no death, invincibility or anger check, unlike DealDmgToCurrentHP.
	/// </summary>
	public void JustTakeDamage(float healthLost)
	{
		healthPoints -= healthLost;
	}

	/// <summary>
	/// Lowers the organigram count for the job's ident and drops the key when it reaches zero.
	/// Unless executed is true, it refunds the job and crafting costs and returns each ingredient
	/// as freshly forged items, one per unit of amount, with the piece's type and quality. It then
	/// clears the job and resets state to None only if the state was still HasJob.
	/// </summary>
	public void RemoveJob(bool executed = false)
	{
		if (mJob != null)
		{
			if (ZombieManager.GetInstance().partyManager.Organigram.ContainsKey(mJob.ident))
			{
				ZombieManager.GetInstance().partyManager.Organigram[mJob.ident] -- ;
				if (ZombieManager.GetInstance().partyManager.Organigram[mJob.ident] == 0)
				{
					ZombieManager.GetInstance().partyManager.Organigram.Remove(mJob.ident);
				}
			}

			if (!executed) {
				for(int i = 0; i < mJob.costs.Count; ++i)
				{
					ZombieManager.GetInstance().partyManager.UpdateRessource(mJob.costs[i].ress, mJob.costs[i].value);
				}
				Debug.Log("giving back stuff for job");
				if(job.itemToCraft != null)
				{
					for(int i = 0; i < job.itemToCraft.costs.Count; ++i)
					{
						ZombieManager.GetInstance().partyManager.UpdateRessource(job.itemToCraft.costs[i].ress, job.itemToCraft.costs[i].value);
					}
					for(int i = 0; i < mJob.itemToCraft.Ingrediens.Count; i++)
					{
						for(int n = 0; n <mJob.itemToCraft.Ingrediens[i].amount; n++)
							ZombieManager.GetInstance().partyManager.AddItem(LootManager.ForgeItem(mJob.itemToCraft.Ingrediens[i].piece.getItemType(), mJob.itemToCraft.Ingrediens[i].piece.GetQuality(), null, WeaponType.none, AmmunitionType.none, 1));
					}
				}
				
			}

			mJob = null;

			if (state == CombatantState.HasJob)
				state = CombatantState.None;
		}	
	}

	public void StopGuarding()
	{
		// Only a Waechter job is cleared, and it is cleared through the job setter, so RemoveJob
		// runs with its refund.
		if (job != null && job.ident == Job.Waechter)
			job = null;
	}

	//Statemachine
	public enum Alignment
	{
		goodGuy = 0,
		badGuy = 1
	};
	
	public SequentialEventManager CombatAction
	{
		get{
			return combatAction;
		} 
	}
	
	public CombatantEquipment mEquipment
	{
		get{
			return equip;
		} 
		set{
			equip = value;
		}
	}
	
	/// <summary>
	/// Returns the Transform Component of References.(d)prefabName = prefab_FX_xxx and put the emission point into eX.
	///  Getting an reference to the main Transform component.
	/// </summary>
	/// <returns>The Transform Component.</returns>
	/// <param name="ep">name of child.</param>
	public Transform GetEmissionPointByString(string ep)
	{
		// Known names map to the matching emission Transform fields, which may be unassigned; any
		// other name falls back to the root transform or the zombie model, depending on the active
		// game title.
		switch(ep)
		{
			case "floor": { return eFloor;}
			case "foot": { return eFoot;}
			case "head": { return eHead;}
			case "middle": { return eMiddle;}
			case "launcher": { return eLaunch;}
			case "weapon1": { return eWeapon1;}
			case "weapon2": { return eWeapon2;}
			default:
				if(TitleManager.gameTitle == TitleManager.GameTitle.AngelApocalypse) {
					return transform;
				}else if(TitleManager.gameTitle == TitleManager.GameTitle.DeadAge) {
					return GetComponent<ZombieCombatant>().GetMyModel;
				}else {
					Debug.LogError("Default emission point for "+name+" impossible to determine because there is no active gametitle!");
					return null;
				}
		}
	}
	
	[XmlIgnore]
	public Alignment alignment;

	[XmlIgnore]
	public SkillActive.AICategory role;

    //new stuff. I hate Start to not be callable.


    public bool MainCharacter {
        get { return mainCharacter; }
        set { mainCharacter = value; }
    }


    //Animation Dings from MiscComponent
    virtual public Animator GetAnimator()
    {
		//return if already present
		if(anim == null)
		{
			anim = GetComponent<Animator>();
		}
		return anim;
    }
	
	//wo is mein zuHause?
	private Vector3 startPosition;
	
	private CombatantEquipment equip = null;
	
	
	public Vector3 StartPosition
	{
		set{ startPosition = value; }
		get{ return startPosition; }
	}
	
	public SkillActive ForceSkill
	{
		get{ return forceSkill; }
		set{ forceSkill = value; }
	}
	
	[XmlIgnore]
	public SkillActive forceSkill = null;
	[XmlIgnore]
	public BuffBase[] initalBuffs = null;
	
	[XmlIgnore]
	protected Encounter forceSkillTarget = null;
	
	public Encounter ForceSkillTarget
	{
		get{ return forceSkillTarget; }
		set{ forceSkillTarget = value; }
	}
	
	[XmlIgnore]
	public SkillFXAndDelays[] mFX = null;
	
	public Vector3 SpawnPosition
	{
		set{ spawnPosition = value; }
		get{ return spawnPosition; }
	}
	
	[XmlIgnore]
	public SequentialEventManager combatSEM = null;
	[XmlIgnore]
	private SequentialEventManager combatAction = null;
	[Range(0f,1f)]
	public float AIAgression;
	public string AIAgressionDialog;
	private bool isAngry = false;
	public bool Angry {
		get {return isAngry;}	
		set{
			// Only the change from calm to angry has an effect, and writing false is ignored, so
			// once angry a combatant stays angry. On that change, with a dialogue set, combat is
			// paused and the dialogue queued.
			if(value && value != isAngry)
			{
				if (!string.IsNullOrEmpty(AIAgressionDialog))
				{
					ZombieManager.GetInstance().combatManager.Pause = true;
					PixelCrushers.DialogueSystem.DialogueManager.Instance.GetComponent<DialogueQueue>().AddDialogue(AIAgressionDialog, false);
				}
				isAngry = value;
			}
		}
	}

	public bool CheckAngry()
	{
		// hp is read before CalculateMaxHP runs, and that call also rescales health to any change
		// in maximum. Example: with a maximum of 500 and AIAgression 0.3, anger starts at 150
		// health or less.
		if (hp / CalculateMaxHP() <= AIAgression)
		{
			Angry = true;
		}
		return Angry;
	}
	
	//ÜBERSKILLLIST
	public List<SkillActive> GetActiveSkills()
	{
		// Talents whose ID contains "[Hidden]" contribute no skills.
		List<SkillActive> list = new List<SkillActive>();
		foreach( CombatantTalentAB talent in mTalents )
		{
			if (!talent.mTalentID.Contains("[Hidden]"))
			list.AddRange(talent.GetActiveSkillObjects());				
		}
		return list;
	}
	
	
	public bool isControllable;
	public bool bossNPC = false;
	Vector3 spawnPosition;
	
	
	/// <summary>
	/// Everything inside the outer check runs only while no combat action exists, so a repeated
	/// call only clamps health and mana again.
	/// </summary>
	public void CombatantStart()
	{
		if(CombatAction == null)
		{
			//equipmnent
			if(mEquipment == null)
				mEquipment = new CombatantEquipment();
			mEquipment.parent = this;

			if(!loaded)
			{
				loaded = true;
				Item item = null;
				foreach(ItemContainer container in startItems)
				{
					if(container.level<1)
					{
						// Unset levels come from the combatant's level: ceil(Level / 3) clamped to
						// 1–10, so level 7 gives 3 and level 40 gives 10.
						container.level = Mathf.Clamp(Mathf.CeilToInt(Level/3.0f),1,10);
					}
					item = LootManager.ForgeItem(container.type, container.level, container.attrib.ToArray(), container.wtype, container.ammoType, container.quality);
					// Only forged Gear is equipped; any other forged item is discarded.
					if(item != null && item is Gear)
					{
						mEquipment.EquipGear((Gear)item);
					}
				}
			}
			
	        // Init Combat Action
	        if (!combatActionInited) {
	            AddCombatAction();
	        }
			if(!talentsSearched)
	     		SearchTalents();
			if(!skillsInited)
	        	InstantiateSkills();
			// A missing SDFX array makes the loop throw, and the catch turns that, or any failure
			// in ReInit, into a logged error.
			try
			{
				foreach(sdFX fx in SDFX)
				{
					fx.ReInit();
				}
			}
			catch
			{
				Debug.LogError(mCombatantID+" has no hit or death FX referenced!");
			}
			// Seeds the Animator's Health float only if GetAnimator has not already cached the
			// Animator.
			if(anim == null && this.GetComponent<Animator>())
			{
				anim = GetComponent<Animator>();
				anim.SetFloat("Health", GetCurrentHP());
			}
			
			// Debug section
			if (combatAction == null) {
				Debug.LogError(mCombatantID+" has no assigned combatAction");
			}
			
			if (mStatsAttribute == null) {
				Debug.LogError(mCombatantID+" has no assigned StatsAttribute. Get him a mirror!");
			}

			if (mEquipment == null) {
				Debug.LogError(mCombatantID+" has no assigned CombatantEquipment. Check his pockets!");
			}
				}
	    // The comparison passes false so the check itself does not rescale health.
	    if (healthPoints > CalculateMaxHP (false)) {
	        healthPoints = CalculateMaxHP ();
	    }
	    if (mMana > CalculateMaxMana()) {
	        mMana = CalculateMaxMana();
	    }
	}

	/// <summary>
	/// Returns two strings: the skills, meaning talents above level 0 without "Hidden" in their ID
	/// followed by passive talents above level 0, each localized with its level; and the start
	/// items, where ammunition is prefixed with its quality as a count. Items keep their
	/// unlocalized GetItemName keys, and an empty list becomes the localized "None".
	/// </summary>
	public string[] GetStartInfo(List<ClassUpgrade> upgrades)
	{
		string skills = string.Empty, items = string.Empty;
		for(int i = 0; i < mTalents.Length; ++i)
			if(mTalents[i].mTalentLevel > 0 &&! mTalents[i].mTalentID.Contains("Hidden"))
		{
			if(!string.IsNullOrEmpty(skills))
				skills += ", ";
			skills += Localization.Get(mTalents[i].mTalentID)+ " " + Localization.Get("Label_Stufe") + " "+ mTalents[i].mTalentLevel;
		}
		for(int i= 0; i < passiveSkills.Count;++i)
		if(passiveSkills[i].level > 0)
		{
			if(!string.IsNullOrEmpty(skills))
				skills += ", ";
			skills += Localization.Get(passiveSkills[i].id.ToString())+" "+Localization.Get("Label_Stufe")+" "+passiveSkills[i].level;
		}
		if(string.IsNullOrEmpty(skills))
			skills = Localization.Get("None");
		
		string ressources = string.Empty;
		for(int i = 0; i < startItems.Count; ++i)
		{
			if(startItems[i].type == ItemType.ammunition)
			{
				if(!string.IsNullOrEmpty(ressources))
					ressources += ", ";
				ressources += startItems[i].quality+"x"+startItems[i].GetItemName();
			}else{
				if(!string.IsNullOrEmpty(ressources))
					ressources += ", ";
				ressources += startItems[i].GetItemName();;
			}
		}
		if(string.IsNullOrEmpty(ressources))
			ressources = Localization.Get("None");
		return new string[]{skills, ressources};
	}
	
	
	//all the mess done statically in Start() is now here for you, thanks to a change in design.
	public void AddCombatAction()
	{
		// Clones the combatSEM prefab once as a child of this object. The flag is set even when
		// combatSEM is null, so CombatantStart does not try again, though the getters below try
		// whenever combatAction is null.
		if(combatSEM != null && combatAction == null) {
				combatAction = Instantiate(combatSEM) as SequentialEventManager;
				combatAction.transform.parent = transform;
			}
			combatActionInited = true;
	}
	
	public CombatAction GetCombatAction()
	{
		// Created on demand; if combatSEM is null, combatAction stays null and the following
		// GetComponent call throws.
		if(combatAction==null){
			AddCombatAction();
		}
		return combatAction.GetComponent<CombatAction>();
	}

	public CombatController GetCombatController()
	{
		if(combatAction==null){
			AddCombatAction();
		}
		return combatAction.GetComponent<CombatController>();
	}
	
	//get the actual SequentialEvent object
	public SequentialEventManager GetRealCombatAction() {
		return combatAction;
	}


	public void FixedUpdate () {
		if(mAttributesToLog)
		{
			AttributesToLog();
			mAttributesToLog = false;
		}
		if(mTalentsToLog)
		{
			TalentsToLog();
			mTalentsToLog = false;
		}
	}
	
	
	public int GetAmmunition() {
		// An empty ammunition slot reports 0.
		Ammunition ammo = (Ammunition)mEquipment.AmmoSlot;
		if(ammo!=null)
			return ammo.Amount;
		else
			return 0;
	}

	public int GetTechAmmo() {
		TrapMun mun = (TrapMun)mEquipment.TechSlot;
		if(mun != null)
			return mun.currentAmount;
		else
			return 0;
	}

	public int GetMediAmmo() {
		MedicalMun mun = (MedicalMun)mEquipment.SaniSlot;
		if(mun != null)
			return mun.currentAmount;
		else
			return 0;
	}

	public int GetMana()
	{
		return mMana;
	}

	/// <summary>
	/// Adds to stamina, or sets it when fixedValue is true, and then caps it: 3 plus 2 gives 5,
	/// which becomes 4.
	/// </summary>
	public void IncreaseStamina(int value, bool fixedValue = false)
	{
		if(fixedValue)
			stamina = value;
		else
			stamina += value;
		if (stamina > maxStamina)
			stamina = maxStamina;
	}


	public float GetCurrentHP() {
		return Mathf.Round(healthPoints);
	}
	
	/// <summary>
	/// Truncates toward zero instead of rounding.
	/// </summary>
	public int GetCurrentHPasInt() {
		return (int)healthPoints;
	}
	
	public void SetCurrentHP(float pHP) {
		healthPoints = pHP;
	}
	
	/// <summary>
	/// Heals a percentage of maximum health, so 25 on a maximum of 400 heals 100. An int argument
	/// selects the flat overload below instead, so 25 heals 25 points and 25f heals 25 percent.
	/// </summary>
	public void HealCurrentHP(float mPercent) {
		float healAmount = (CalculateMaxHP()*mPercent)/100;
		healthPoints += healAmount;
		if(healthPoints > CalculateMaxHP()) {
			healthPoints = CalculateMaxHP();
		}
	}
	
	public void HealCurrentHP(int amount) {
		healthPoints += amount;
		if(healthPoints > CalculateMaxHP()) {
			healthPoints = CalculateMaxHP();
		}
	}
	
	public void DealDmgToCurrentHP(Damage mDamage) {
		// Each damage part is rounded up on its own before the sum: 3.2 physical and 1.1 psi
		// remove 4 + 2 = 6. No armor is applied here.
		healthPoints -= Mathf.Ceil(mDamage.PhysicalDamage) + Mathf.Ceil(mDamage.PsiDamage);
		// At zero or less, an invincible combatant stays at 1 and may turn angry; anyone else dies
		// through WasKilled, and the attacker, if known, is credited through HaveKilled.
		if (healthPoints <= 0) {
			if (invincible)
			{
				healthPoints = 1;
				CheckAngry();
			}
			else
			{
				WasKilled(mDamage);
				if(mDamage.Attacker != null) {
					mDamage.Attacker.HaveKilled(this);
				}
			}
		}
		else
			CheckAngry();
	}
	
	public void TakeDoTDamage(Damage dot, BuffBase buff) {
		// Psi damage is reduced by ArmorRes as a percentage: 20 damage against 25 resistance
		// leaves 20 − 5 = 15.
		float dmg = dot.PsiDamage - (dot.PsiDamage*GetAttribute(GuiList.Attribute.Attrib_ArmorRes))/100;
		Debug.Log(mCombatantID+" is taking "+dmg.ToString()+" damage");
		if(TitleManager.gameTitle == TitleManager.GameTitle.AngelApocalypse) {
			ManagerVeldania.GetInstance().combatManager.DoADamageFloater(this, dot, false);
		}else if(TitleManager.gameTitle == TitleManager.GameTitle.DeadAge) {
			ZombieManager.GetInstance().combatManager.DoADamageFloater(this, dot, false);
		}else {
			Debug.LogError("Unable to do DoT floater because there is no active TitleManager.gametitle!");
		}
		healthPoints -= dmg;
		if(healthPoints <= 0) 
		{
			if (invincible)
			{
				healthPoints = 1;
				return;
			}
			// A DoT kill is credited to the buff's caster through a new Damage that carries no
			// weapon, so WasKilled records no weapon statistic for it.
			Damage d = new Damage();
			d.Attacker = buff.Caster;
			WasKilled(d);
			if(d.Attacker != null) {
				d.Attacker.HaveKilled(this);
			}
		}
	}
	
	public void AttributesToLog() 	{
		Debug.Log("Stärke:     \t"+GetAttribute(GuiList.Attribute.Attrib_Strength)+
			"\nIntelligenz:\t"+GetAttribute(GuiList.Attribute.Attrib_Intelligence)+
			"\nWahrnehmung:\t"+GetAttribute(GuiList.Attribute.Attrib_Perception)+ 
			"\nAusdauer:   \t"+GetAttribute(GuiList.Attribute.Attrib_Endurance)+ 
			"\nWeisheit:   \t"+GetAttribute(GuiList.Attribute.Attrib_Wisdom)+
			"\nRüstung:    \t"+GetAttribute(GuiList.Attribute.Attrib_ArmorPhys)+ 
			"\nResistenz:  \t"+GetAttribute(GuiList.Attribute.Attrib_ArmorRes)+
			"\nCrit:       \t"+GetAttribute(GuiList.Attribute.Attrib_Crit)+
			"\nBlock:      \t"+GetAttribute(GuiList.Attribute.Attrib_Block));
	}
	
	/// <summary>
	/// Collects each talent that has at least one unlocked active skill; the Contains check keeps a
	/// talent from being added once per such skill.
	/// </summary>
	public List<CombatantTalentAB> GetActiveTalents()
	{
		List<CombatantTalentAB> talents = new List<CombatantTalentAB>();
		List<SkillActive> skills = null;
		foreach(CombatantTalentAB talent in mTalents)
		{
			skills = talent.GetSkills();
			foreach( CombatantSkill skill in skills )
			{
				if(skill.SkillIsUnlocked(talent.mTalentLevel) && skill.mActive && !talents.Contains(talent))
					{talents.Add(talent);}
			}
		}
		return talents;
	}
	
	public List<PassiveTalent> GetPassiveSkills()
	{
		return passiveSkills;
	}
	
	
	
	/// <summary>
	/// Lists each talent with its level and unlocked skills, marking active skills with an
	/// asterisk. A talent goes into the active section if any of its skills is active, unlocked or
	/// not, and the active section is printed before the passive one.
	/// </summary>
	public void TalentsToLog() 
	{
		string activeStr = "_________________Active_________________\n",
		passivStr = "_________________Passiv_________________\n",
		tempStr = string.Empty;
		bool pass = true;
		List<SkillActive> skills = null;
		foreach(CombatantTalentAB talent in mTalents)
		{
			//log talent level
			tempStr = "\t" + talent.mTalentLevel + ":  " + talent.mTalentID +  "\n" ;
			
			//get skills
			skills = talent.GetSkills();
			
			//log unlocked skills, mark active ones, switch storage to active
			pass = true;
			foreach(SkillActive skill in skills)
			{
				if(skill.SkillIsUnlocked(talent.mTalentLevel)) {
					tempStr += "\t\t\t" + skill.mSkillID;
					if(skill.mActive) tempStr += "  *";
					
					tempStr += "\n";
				}
				if(skill.mActive) pass = false;
			}
			
			//store tempStr accordingly
			if(pass) passivStr += tempStr;
			else
				activeStr += tempStr;
		}
		//everything's done, concatenate help strings
		activeStr += passivStr;
		
		Debug.Log(activeStr);
	}
	
	public float GetBuffedAttribute(GuiList.Attribute pAttrib)
	{
		return Mathf.Round(ZombieManager.GetInstance().buffManager.CheckBuffOnAttribute(this, pAttrib));
	}
	
	/// <summary>
	/// Adds the base value and the talent, item and passive bonuses without buffs, then rounds.
	/// Block and Crit are clamped between 0 and the maxima in mStatsAttribute: base crit 5, talent
	/// 3 and items 4 give 12, which becomes 10 if the maximum is 10.
	/// </summary>
	public float GetAttribute(GuiList.Attribute pAttrib)
	{
		float attributeCount = 0;
		
		//base
		attributeCount = CalculateBaseAttribute(pAttrib);
		//From Talent
		attributeCount += CalculateBonusByTalentFor(pAttrib);
		//from equipment
		attributeCount += CalculateBonusByItemsFor(pAttrib);
		// from passive
		foreach(PassiveTalent passive in passiveSkills)
		{
			attributeCount += passive.GetAttributeBonus(pAttrib);
		}

		switch(pAttrib) {
			case GuiList.Attribute.Attrib_Block:
				return Mathf.Round(Mathf.Clamp(attributeCount, 0, mStatsAttribute.mBlockChanceMax));
			case GuiList.Attribute.Attrib_Crit:
				return Mathf.Round(Mathf.Clamp(attributeCount, 0, mStatsAttribute.mCritChanceMax));
			default:
				return Mathf.Round(attributeCount);
		}
	}
	
	public float CalculateBaseAttribute(GuiList.Attribute pAttrib)
	{
		float attributeCount = 0;
		//base
		if(baseStrength==0)
		{
			attributeCount = mStatsAttribute.mBaseAttrib + mStatsAttribute.mAttribInc*Level;
		}else{
			switch(pAttrib)
			{
				case GuiList.Attribute.Attrib_Strength:
					attributeCount = baseStrength + (mStatsAttribute.mAttribInc*(Level-1));
					break;
				case GuiList.Attribute.Attrib_Intelligence:
					attributeCount = baseIntelligence + (mStatsAttribute.mAttribInc*(Level-1));
					break;
				case GuiList.Attribute.Attrib_Perception:
					attributeCount = basePerception + (mStatsAttribute.mAttribInc*(Level-1));
					break;
				case GuiList.Attribute.Attrib_Endurance:
					attributeCount = baseEndurance + (mStatsAttribute.mAttribInc*(Level-1));
					break;
				case GuiList.Attribute.Attrib_Wisdom:
					attributeCount = baseWisdom + (mStatsAttribute.mAttribInc*(Level-1));
					break;
				case GuiList.Attribute.Attrib_Block:
					// Block comes from 33 percent of buffed wisdom, so wisdom 30 gives 9.9.
					attributeCount = (GetBuffedAttribute(GuiList.Attribute.Attrib_Wisdom) * (33f / 100f));
					break;
				case GuiList.Attribute.Attrib_Crit:
					attributeCount = baseCrit;
					break;
				case GuiList.Attribute.Attrib_ArmorPhys:
					attributeCount = baseArmorPhys;
					break;
				case GuiList.Attribute.Attrib_ArmorRes:
					attributeCount = baseArmorRes;
					break;
				default:
					attributeCount = mStatsAttribute.mBaseAttrib + mStatsAttribute.mAttribInc*(Level-1);
					break;
			}
		}
		// Outside the tutorial, enemy strength, intelligence, perception and endurance are scaled
		// by 1.25 in hardcore or by 0.75 in casual; hardcore wins when both are set.
		if (alignment == Alignment.badGuy && !ZombieManager.GetInstance().tutorial)
		{
			if (pAttrib == GuiList.Attribute.Attrib_Strength ||
				pAttrib == GuiList.Attribute.Attrib_Intelligence || 
				pAttrib == GuiList.Attribute.Attrib_Perception ||
				pAttrib == GuiList.Attribute.Attrib_Endurance)
			{
					if(Progress.Instance.hardcore)	
						attributeCount *= 1.25f; 
					else if(Progress.Instance.casual)	
						attributeCount *= 0.75f;
			}
		}
		return attributeCount;
	}
	
	/// <summary>
	/// Each talent bound to the attribute adds its boost times its level: a boost of 2 at level 4
	/// adds 8.
	/// </summary>
	public float CalculateBonusByTalentFor(GuiList.Attribute pAttrib)
	{
		float attributeCount = 0;
		
		foreach (CombatantTalentAB ability in mTalents) {
			if (ability.mInfluencedAttribute == pAttrib) {
				attributeCount += ability.mAttributeBoost*ability.mTalentLevel;
			}
		}
		
		return attributeCount;
	}
	
	public float CalculateBonusByItemsFor(GuiList.Attribute pAttrib)
	{
		return mEquipment.AttributeAdjustment(pAttrib);
	}
	
	//Old style!
	
	public float CalculateMaxHP(bool adjustHealth = true) 
	{
		float oldMaximum = lastMaxHp;	
		int multiplicator = 5;
		if (bossNPC)
			multiplicator = 5;
		if (alignment == Alignment.goodGuy)
			multiplicator = 5;
		
		lastMaxHp = 1 * GetBuffedAttribute(GuiList.Attribute.Attrib_Endurance) * multiplicator;
		if(adjustHealth)
		{
			float current = healthPoints / oldMaximum;
			healthPoints = current * lastMaxHp;
		}
		return Mathf.Round(lastMaxHp);
	}
	
	[HideInInspector]
	public float lastMaxHp;
	
	/// <summary>
	/// Built from unbuffed base wisdom, truncated to an integer before the multiplier: 2 for plain
	/// enemies and 5 for bosses and heroes, so wisdom 7.9 gives 7 × 5 = 35 for a hero.
	/// </summary>
	public int CalculateMaxMana() 
	{
		int multiplicator = 2;
		if (bossNPC)
			multiplicator = 5;
		if (alignment == Alignment.goodGuy)
			multiplicator = 5;
		
		return 1 * (int)CalculateBaseAttribute(GuiList.Attribute.Attrib_Wisdom) * multiplicator;
	}
	
	/// <summary>
	/// Matches by reference and caps talents at level 10; it returns false at the cap or when the
	/// talent is not one of this combatant's, and it spends no free talent points.
	/// </summary>
	public bool IncreaseTalent(CombatantTalentAB pTalent) 
	{
		foreach (CombatantTalentAB ability in mTalents) {
			if(ability == pTalent) 
			{
				if(ability.mTalentLevel + 1 > 10) {
					return false;
				} else {
					ability.mTalentLevel += 1;
					return true;
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Has no lower bound, and a talent not owned by this combatant is ignored.
	/// </summary>
	public void DecreaseTalent(CombatantTalentAB pTalent) 
	{
		foreach (CombatantTalentAB ability in mTalents) {
			if(ability == pTalent) 
			{
				ability.mTalentLevel -= 1;
				return;
			}
		}
		return;
	}
	
	public void SetTalents()
	{
		//this method checks for the EnemyTalent component
		//assigns a level to each active talent based on the Combatant's level
		//then calls IncreaseTalent for each level

		//Check for EnemyTalent component
		if(GetComponent<EnemyTalents>() != null)
		{
			int lvl = Level;
			// Each pass raises the first min(interval count, remaining points) talents once. Level
			// 7 with three intervals: the first pass raises all three and leaves 4, the second
			// leaves 1, the third raises only the first. A talent at 10 refuses the raise but
			// still uses up a point, and an empty interval list ends the loop.
			while(lvl>0) {
				int i = 0;
				for(;
				    i<GetComponent<EnemyTalents>().mIntervals.Length && 
				    i <lvl;
				    i++)
				{
					IncreaseTalent(GetComponent<EnemyTalents>().mIntervals[i]);
				}
				if (i == 0)
					break;
				lvl-= i;
			}
		}
	}
	
	
	
	
	/// <summary>
	/// One-time setup flags consulted by CombatantStart.
	/// </summary>
	bool combatActionInited = false;
	bool talentsSearched = false;
	bool skillsInited = false;
	
	public void InstantiateSkills()
	{
		foreach(CombatantTalentAB cta in mTalents)
		{            
			cta.InstantiateSkills(mFX, gameObject);
		}
		skillsInited = true;
	}
	
	/// <summary>
	/// Only marks the search as done; it has no further effect here.
	/// </summary>
	public void SearchTalents()
	{		
		talentsSearched = true;
	}

    /// <summary>
    /// Both this and FindTalent return the first talent whose ID matches exactly, or null.
    /// </summary>
    public CombatantTalentAB GetTalent(string name)
    {
        foreach (CombatantTalentAB tal in this.mTalents)
        {
            if (tal.mTalentID == name)
                return tal;
        }
        return null;
    }
	
	public virtual void DealWithDeath(){}
	
	public List<Item> GetInventory()
	{
		return lItems;
	}
	
	public CombatantTalentAB FindTalent(string tName) {
		for(int i=0;i<mTalents.Length;i++) {
			if(mTalents[i].mTalentID == tName) {
				return mTalents[i];
			}
		}
		
		return null;
	}

	/// <summary>
	/// Unlike GetActiveSkills, this also searches talents whose ID contains "[Hidden]", and it
	/// returns the first skill with a matching ID.
	/// </summary>
	public SkillActive FindSkillByID(string skillID) {
		List<SkillActive> skills = new List<SkillActive>();
		for(int i=0;i<mTalents.Length;i++) {
			skills.AddRange(mTalents[i].GetActiveSkillObjects());
		}
		foreach(SkillActive skill in skills) {
			if(skill.mSkillID == skillID){
				Debug.Log("Found Skill: "+skillID);
				return skill;
			}
		}
		Debug.Log("Not found Skill: "+skillID);
		return null;
	}
	
	/// <summary>
	/// Replaces forceSkill with the skill of the same ID owned by this combatant's talents;
	/// forceSkill must already be set, and it becomes null if no skill matches.
	/// </summary>
	public SkillActive AssignForceSkill() {
		forceSkill = FindSkillByID(forceSkill.mSkillID);
		return forceSkill;
	}
	
	/// <summary>
	/// Mana is changed with no clamping in either direction.
	/// </summary>
	public void AdjustMana(int variance) {
		mMana += variance;
	}
	
	
	public PassiveTalent GetPassiveTalent(PassiveTalentID id) {
		foreach(PassiveTalent pt in passiveSkills) {
			if(pt.id == id)
				return pt;
		}
		return null;
	}
	
	
	public CombatantContainer Save()
	{
		return new CombatantContainer(mCombatantID, mainCharacter, Level, 
		                              Exp, tempExp, healthPoints, state, days, job,
		                              mFreeTalentPoints, mEquipment, isControllable, 
		                              bossNPC, alignment, role, mTalents, 
		                              passiveSkills, Portrait, this);
	}

	/// <summary>
	/// Health is written through the property, so it is rounded. The equipment's parent is carried
	/// over from the current equipment, so mEquipment must exist before loading. Talent levels are
	/// copied onto existing talents by ID, and a saved ID with no matching talent throws. The job
	/// is stored directly, bypassing the setter, so no organigram count or resource charge happens
	/// on load.
	/// </summary>
	public void Load(CombatantContainer data)
	{
		mCombatantID = data.ID;
		healthPoints = data.hp;
		mainCharacter = data.mainCharacter;
		Level = data.level;
		exp = data.experience;
		tempExp = data.tempXp;
		state = data.state;
		days = data.days;
		mJob = data.job;
		mFreeTalentPoints = data.freeSkillpoints;
		Combatant parent = mEquipment.parent;
		mEquipment = data.mEquipment;
		mEquipment.parent = parent;
		isControllable = data.isControllable;
		bossNPC = data.bossNPC;
		alignment = data.alignment;
		role = data.role;
		loaded = data.loaded;
		
		foreach (CombatantTalentAB cta in data.activeTalents)
		{
			GetTalent(cta.mTalentID).mTalentLevel = cta.mTalentLevel;
		}
		passiveSkills = data.passiveTalents;
		Portrait = data.portrait;
		baseStrength = data.bStrength;
		baseIntelligence = data.bIntelligence;
		basePerception = data.bPerception;
		baseEndurance = data.bEndurance;
		baseWisdom = data.bWisdom;
		baseArmorRes = data.bArmorRes;
		baseArmorPhys  = data.bArmorPhys;
		baseBlock = data.bBlock;
		baseCrit = data.bCrit;
		
	}

	/// <summary>
	/// Only a good guy's kill gives experience: the victim's ExpForKill, tripled for bosses, goes
	/// to the party along with the victim's level.
	/// </summary>
	public void HaveKilled(Combatant comb)
	{
		if(alignment == Alignment.goodGuy)
		{
			int xp = comb.ExpForKill;
			if (comb.bossNPC)
				xp *= 3;
			ZombieManager.GetInstance().partyManager.GiveXpToParty(xp, comb.Level);
		}
	}

	/// <summary>
	/// Reports the death to the combat manager first, keeps the damage, and counts a kill statistic
	/// by weapon type. A good guy is then handed to the party's death handling, while an enemy with
	/// a nonzero statOnDeath raises that statistic.
	/// </summary>
	public virtual void WasKilled(Damage dmg)
	{
		ZombieManager.GetInstance().combatManager.BringOutYourDead(this);

		lastDmg = dmg;
		if(dmg != null && dmg.weapon != null)
		{
			switch(dmg.weapon.weaponType)
			{
				case WeaponType.melee:
				Stats.IncreaseStat(new Statistic(Parameter.Weapon_Melee,1), true);
				break;
				case WeaponType.pistol:
				Stats.IncreaseStat(new Statistic(Parameter.Weapon_Pistol,1), true);
				break;
				case WeaponType.shotgun:
				Stats.IncreaseStat(new Statistic(Parameter.Weapon_Shotgun,1), true);
				break;
				case WeaponType.machinegun:
				Stats.IncreaseStat(new Statistic(Parameter.Weapon_MashineGun,1), true);
				break;
				default:
				break;
			}
		}
		
		if(ZombieManager.GetInstance().combatManager.GetComponent<CombatTestEventChecker>() != null)
			ZombieManager.GetInstance().combatManager.GetComponent<CombatTestEventChecker>().Check(new CombatTestEventChecker.CombatSituationInfo(ZombieManager.GetInstance().combatManager.combatants.ToArray(), CombatTestEventChecker.Situation.OnDie, this, null));
		
		if(alignment == Alignment.goodGuy)
			ZombieManager.GetInstance().partyManager.CombatantDied(this);
		else
		if (statOnDeath != 0)
			Stats.IncreaseStat(new Statistic(statOnDeath, 1, false), true);
	}
	
	public void SetState(CombatantState nState, int ndays) {
		state = nState;
		// Becoming sick deals a Damage(10, 0, null) hit through DealDmgToCurrentHP, which can
		// kill; becoming unavailable removes the combatant from the party.
		if (state == CombatantState.Sick)
			DealDmgToCurrentHP( new Damage(10,0,null));
		if (state == CombatantState.Unavailable)
			ZombieManager.GetInstance().partyManager.RemoveFromParty(this,true);
		days = ndays;
	}
	
	/// <summary>
	/// With no arguments, it resets to None and -1 days.
	/// </summary>
	public void ResetState(CombatantState nState = CombatantState.None, int ndays = -1) {
		state = nState;
		days = ndays;
	}
	
	public int GetMeleeDmg() {
		// Buffed strength plus the weapon's damage attribute, rounded.
		float mean = GetBuffedAttribute(GuiList.Attribute.Attrib_Strength);
		if(mEquipment.WeaponSlot != null) {
			mean += mEquipment.WeaponSlot.GetAttributeAmount(GuiList.Attribute.Attrib_Damage);
		}
		return Mathf.RoundToInt(mean);
	}
	
	public int GetRangedDmg() {
		// Buffed perception plus the damage attribute of both the weapon and the ammunition,
		// rounded.
		float mean = GetBuffedAttribute(GuiList.Attribute.Attrib_Perception);
		if(mEquipment.WeaponSlot != null) {
			mean += mEquipment.WeaponSlot.GetAttributeAmount(GuiList.Attribute.Attrib_Damage);
		}
		if(mEquipment.AmmoSlot != null) {
			mean += mEquipment.AmmoSlot.GetAttributeAmount(GuiList.Attribute.Attrib_Damage);
		}
		return Mathf.RoundToInt(mean);
	}

	/// <summary>
	/// Produces one day's job output: entries come from the production table for the job level,
	/// with levels 0 and 1 both using index 0 and level 3 using index 2. Costs were already
	/// deducted when the job was assigned, so here they are only recorded as statistics.
	/// </summary>
	public void CalculateJobCosts()
	{
		if (job != null) 
		{
			ZombieCamp camp = ZombieManager.GetInstance().partyManager;
			bool checkRess = true;
			
			if(checkRess)
			{
				int lvl = (job.lvl > 0)? job.lvl - 1: 0;
				
				for(int i = 0; i < job.production[lvl].Count; ++i)
				{
					// Unity's integer Random.Range excludes its upper bound, so the +1 makes max
					// reachable: min 2 and max 5 yield 2 to 5.
					int calcValue = UnityEngine.Random.Range(job.production[lvl][i].min, job.production[lvl][i].max + 1);
					camp.UpdateRessource(job.production[lvl][i].ress, calcValue);
					switch(job.production[lvl][i].ress)
					{
						case Ressource.Food:
							// Negative food skips the hunted statistic; the continue moves on to
							// the next production entry.
							if(calcValue < 0) continue;
							Stats.IncreaseStat(new Statistic(Parameter.Hunted_Food,calcValue,false),true);
							break;
						case Ressource.Mats:
							break;
						case Ressource.Tools:
							break;
					}
				}
				for(int i = 0; i < job.costs.Count; ++i)
				{
					switch(job.costs[i].ress)
					{
						case Ressource.Food: 
							if(job.costs[i].value > 0) 
							{
								Stats.IncreaseStat(new Statistic(Parameter.Used_Food,job.costs[i].value,false),true);
							}
							else 
							{
							}
							break;
						case Ressource.Mats:
							Stats.IncreaseStat(new Statistic(Parameter.Used_Mats,job.costs[i].value,false),true);
							break;
						case Ressource.Tools:
							Stats.IncreaseStat(new Statistic(Parameter.Used_Utensil,job.costs[i].value,false),true);
							break;
					}
				}
			}else
				job = null;
		}
	}
	
	//*****************************************************************	//getter & setter
	
	[XmlIgnore]
	public sdFX[] SDFX;
	
	[XmlIgnore]
	public UnityEngine.Transform eHead;
	[XmlIgnore]
	public UnityEngine.Transform eFoot;
	[XmlIgnore]
	public UnityEngine.Transform eMiddle;
	[XmlIgnore]
	public UnityEngine.Transform eFloor;
	[XmlIgnore]
	public UnityEngine.Transform eLaunch;
	[XmlIgnore]
	public UnityEngine.Transform eWeapon1;
	[XmlIgnore]
	public UnityEngine.Transform eWeapon2;
	public bool debugAI = false;
	
	[XmlIgnore]
	protected Animator anim;
	[XmlIgnore]
	protected Damage lastDmg;
	
	//my battlesystem variables, adapter
	//array holding items with attributes
	public List<ItemContainer> startItems;
	/// <summary>
	/// Zero means no statistic is raised when an enemy dies.
	/// </summary>
	public Parameter statOnDeath = 0;
	
	[XmlArray ("PassiveTalents")]
	[XmlArrayItem("PassiveTalent")]
	public List<PassiveTalent> passiveSkills;
	public CombatantState state = CombatantState.None;
	public int days;
	public int mFreeTalentPoints = 0;
}
