/*
 * Chooses a skill and its targets for an AI-controlled combatant and hands both to the
 * CombatController on the same object, which Start must cache before any other call. AIPickASkill
 * drives the flow: it filters skills by stamina and draws one at random. GetAvailableTargets then
 * builds the candidate fighters from the side lists, and PickActualTargets narrows them to the
 * final targets. It retries until MakesSense accepts the pair, or falls back to the default
 * attack. MakesSense and its helpers IsProvoked and TargetLowestHPMember write controller.target
 * as a side effect, and the tempHitFrames and lastSkill fields carry state between calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatAI : MonoBehaviour
{
	private CombatController controller;
	/// <summary>
	/// Shared by every instance; LogAI writes through it at info level.
	/// </summary>
	public static Logger LOG = Logger.GetLogger(typeof(CombatAI));
	/// <summary>
	/// Hit frame count of the last ErraticEnemyGroup skill seen by GetAvailableTargets;
	/// PickActualTargets reads it to size its random target array, so the two must run in that
	/// order.
	/// </summary>
	int tempHitFrames;
	/// <summary>
	/// Last non-default skill picked; MakesSense rejects it, so the AI cannot use the same special
	/// skill two turns running.
	/// </summary>
	SkillActive lastSkill;
    
	void Start ()
	{
		controller = GetComponent<CombatController>();
	}

	public static void LogAI(object message, Object context) { 
		LOG.Info(message, context);
	}
	
	public static void LogAI(object message) {
		LOG.Info(message);
	}

	/// <summary>
	/// Only anger counts as threat: returns 10 if CheckAngry is true, else 0.
	/// </summary>
	private int DetermineThreat(Combatant attacker)
	{
		int enemyThreat = 0;

		if(attacker.CheckAngry())
			enemyThreat += 10;

		return enemyThreat;
	}

	/// <summary>
	/// Returns the chosen skill and leaves the target in the controller, or ends the turn and
	/// returns null when even the default attack makes no sense.
	/// </summary>
	public SkillActive AIPickASkill(Combatant picker)
	{
		if(controller.myCombatant.debugAI)
            LogAI(controller.myCombatant.name + " is choosing a skill to use");

		List<SkillActive> skillList = picker.GetActiveSkills();
        SkillActive toUse = null;
		bool autoSkillSelected = false;
		
		//First lets decide skill or no skill, then we'll decide target

		if(Random.Range(0,101)<80 || controller.myCombatant.ForceSkill != null || controller.myCombatant.ForceSkillTarget != null)//AKA 80% chance to have a skill risk instead of default attack
		{
			skillList = GetPossibleSkills(skillList);
			
			// No skill is affordable with current stamina, so the default attack is used with
			// targets built for it.
			if (skillList.Count <= 0) {
				toUse = GetAutoHit();
				controller.skill = toUse;
				controller.SetTarget(PickActualTargets(GetAvailableTargets(toUse, picker.alignment), toUse.mGeneralTarget));
			} else {
				// Caps the retry loop at 15 redraws; setting it to 15 below keeps a forced skill
				// from being redrawn here.
				int i = 0;//failsafe breakout
				int skillSeek = Random.Range(0, skillList.Count);
				toUse = skillList[skillSeek];
				Encounter tempEnc = PickActualTargets(GetAvailableTargets(toUse, picker.alignment), toUse.mGeneralTarget);
				if (controller.myCombatant.forceSkill != null) {
					toUse = controller.myCombatant.FindSkillByID(controller.myCombatant.forceSkill.mSkillID);
					tempEnc = PickActualTargets(GetAvailableTargets(toUse, picker.alignment), toUse.mGeneralTarget);
					i = 15;
				}
				// A forced target returns at once, skipping MakesSense, the final check and the
				// lastSkill update.
				if (controller.myCombatant.ForceSkillTarget != null) {
					tempEnc = controller.myCombatant.ForceSkillTarget;
					controller.SetTarget(tempEnc);
					return toUse;
				}
				// Each redraw picks uniformly from the affordable skills, possibly the same one
				// again, and rebuilds targets for it.
				while(i<15 && !MakesSense(toUse, tempEnc))
				{//skill selection makes no sense. Pick a different one	
					toUse = skillList[Random.Range(0, skillList.Count)];
					tempEnc = PickActualTargets(GetAvailableTargets(toUse,picker.alignment), toUse.mGeneralTarget);
					i++;
				}
				controller.SetTarget(tempEnc);
			}
		}
		else
		{
			toUse = GetAutoHit();
			controller.skill = toUse;
			controller.SetTarget(PickActualTargets(GetAvailableTargets(toUse, picker.alignment), toUse.mGeneralTarget));
			autoSkillSelected = true;
		}

		// Checks against whatever controller.target now holds, including a target that MakesSense
		// itself rewrote.
		if(!MakesSense(toUse, controller.target)) {// Making sense
			LogAI("Makes Sense failed to return true. Picking a random enemy for standard attack");
			toUse = GetAutoHit();
			controller.skill = toUse;
			controller.target = PickActualTargets(GetAvailableTargets(toUse, picker.alignment), toUse.mGeneralTarget);
			autoSkillSelected = true;
			
			// If the default attack is rejected too, for example by its targetSelector, the turn
			// is ended without acting.
			if (!MakesSense(toUse, controller.target)) {// Still no sense, skip turn
				controller.EndTurn(false);
				return null;
			}
		}
		// Default attacks clear lastSkill, so they can repeat every turn and also free the
		// previous special skill for reuse.
		if (!toUse.defaultAttack)
			lastSkill = toUse;
		else
			lastSkill = null;
		return toUse;
	}
	
	/// <summary>
	/// Keeps skills whose stamina cost is at most current stamina; a cost equal to the pool is
	/// allowed.
	/// </summary>
	private List<SkillActive> GetPossibleSkills(List<SkillActive> input)
	{
		List<SkillActive> output = new List<SkillActive>();
		
		foreach (SkillActive skill in input) {
			if (skill.stamina <= controller.myCombatant.stamina)
				output.Add(skill);
		}
		return output;
	}
	
	/// <summary>
	/// Returns the first active skill flagged defaultAttack, else the first active skill in the
	/// list.
	/// </summary>
	private SkillActive GetAutoHit()
	{
		foreach(SkillActive s in controller.myCombatant.GetActiveSkills())
		{
			if(s.defaultAttack)
			{
				return s;
			}
		}
		return controller.myCombatant.GetActiveSkills()[0];
	}


	/// <summary>
	/// Bubble sort by mNeededMana, highest first, done in place on the passed list because
	/// sortedSkills is the same reference; only strictly greater values swap, so equal costs keep
	/// their order.
	/// </summary>
	private List<SkillActive> SortSkillsByCost(List<SkillActive> pSkills)
	{
		List<SkillActive> sortedSkills = pSkills;
		bool flag = true;
		
		while (flag) {
			flag = false;
			
			for (int i = 1; i < sortedSkills.Count; i++) {
				if (sortedSkills [i].mNeededMana > sortedSkills [i - 1].mNeededMana) {
					sortedSkills = SwapSkills(sortedSkills, i, i - 1);
					flag = true;
				}
			}
			
		}
		
		return sortedSkills;
	}
	/// <summary>
	/// Swaps two entries of the list in place and returns that same list.
	/// </summary>
	private List<SkillActive> SwapSkills(List<SkillActive> pSkills, int x, int y)
	{
		if (x != y) {
			SkillActive temp = pSkills [x];
			pSkills [x] = pSkills [y];
			pSkills [y] = temp;
		}
		
		return pSkills;
	}
	/// <summary>
	/// Scores skills: with no threat all base scores are 0, with threat they run n down to 1 so the
	/// incoming order is kept, and skills matching role get +2. After a descending bubble sort, the
	/// leading run of tied top scores is shuffled to the front. Example: three skills, no threat,
	/// second matches role: scores 0,2,0 sort to 2,0,0; the top run has one skill, so the sorted
	/// list is returned.
	/// </summary>
	private List<SkillActive> SortSkillsByPriority(List<SkillActive> pSkills, SkillActive.AICategory role)
	{
		int[] sortValues = new int[pSkills.Count];
		// Threat is measured on this AI's own combatant.
		int threatLvl = DetermineThreat(controller.myCombatant);
		
		if (threatLvl <= 0) {
			if(controller.myCombatant.debugAI)
				Debug.Log("Threat is low, using cheap skills first");
			for (int i = 0; i < sortValues.Length; i++)
				sortValues [i] = 0;
		} else {
			if(controller.myCombatant.debugAI)
				Debug.Log("Threat is high! Using big skills first");
			int x = sortValues.Length;
			for (int i = 0; i < sortValues.Length; i++) {
				sortValues [i] = x;
				x--;
			}
		}
		
        for (int i = 0; i < sortValues.Length; i++)
        {
			if (pSkills[i].mAICategory == role)
				sortValues[i] += 2;
        }


		bool flag = true;
		while (flag) {
			flag = false;
			for (int i = 1; i < pSkills.Count; i++) {
				if (sortValues [i] > sortValues [i - 1]) {
					
					pSkills = SwapSkills(pSkills, i, i - 1);
					int temp = sortValues [i];
					sortValues [i] = sortValues [i - 1];
					sortValues [i - 1] = temp;
					flag = true;
				}
			}	
		}

		List<SkillActive> highRollSkills = new List<SkillActive> (new SkillActive[] {
			pSkills [0]
		});
		
		// After the sort, >= can only hold for equal scores, so this collects the run tied with
		// the first skill; a run of one returns the sorted list, while a full tie runs to the end.
		for (int i = 1; i < pSkills.Count; i++) {
			if (sortValues [i] >= sortValues [i - 1])
				highRollSkills.Add(pSkills [i]);
			else {
				if (highRollSkills.Count < 2)
					return pSkills;
				else
					break;
			}
		}

		
		// Takes the tied skills out of pSkills and swaps the first tied entry with a random one to
		// mix their order before they go back in front.
		for(int i = 0; i < highRollSkills.Count; i++)
		{
			pSkills.Remove(highRollSkills[i]);
			highRollSkills = SwapSkills(highRollSkills, 0, Random.Range(0, highRollSkills.Count));
		}
		
		highRollSkills.AddRange(pSkills);
		return highRollSkills;
	}
	/// <summary>
	/// Narrows candidates to the fighters actually hit: single and erratic types pick one at
	/// random, allied types drop this combatant first, OneSelf uses only this combatant, and any
	/// other type keeps the whole group.
	/// </summary>
	private Encounter PickActualTargets(Encounter targetGroup, SkillActive.SkillTarget targetOption)
	{
		Encounter toUse = new Encounter();
		int team1total = ZombieManager.GetInstance().combatManager.goodGuys.Count;
		int team2total = ZombieManager.GetInstance().combatManager.badGuys.Count;

        LogAI("Attack is a " + targetOption.ToString() + " target type");

		switch(targetOption)
		{
			case SkillActive.SkillTarget.SingleEnemy:
				toUse = PickRandomTarget(targetGroup);
				break;
			case SkillActive.SkillTarget.SingleAllied:
				targetGroup = FilterSelfOutOfGroup(targetGroup);
				toUse = PickRandomTarget(targetGroup);
				break;
			case SkillActive.SkillTarget.AllAllied:
				toUse = FilterSelfOutOfGroup(targetGroup);
				break;
			case SkillActive.SkillTarget.OneSelf:
				toUse.mFighters = new Combatant[1];
				toUse.mFighters[0] = controller.myCombatant;
				break;
			case SkillActive.SkillTarget.SingleAlliedWithOneSelf:
				toUse = PickRandomTarget(targetGroup);
				break;
			case SkillActive.SkillTarget.Erratic:
				toUse = PickRandomTarget(targetGroup);
				break;
			case SkillActive.SkillTarget.ErraticAlly:
				toUse = PickRandomTarget(targetGroup);
				break;
			case SkillActive.SkillTarget.ErraticEnemy:	
				toUse = PickRandomTarget(targetGroup);
				break;
			case SkillActive.SkillTarget.ErraticEnemyGroup:
				// One random pick per hit frame, so the same fighter can be hit more than once;
				// tempHitFrames comes from the GetAvailableTargets call made for this skill.
				Combatant[] tempCombatant = new Combatant[tempHitFrames];
				for(int i = 0; i < tempCombatant.Length; i++)
				{
					Encounter tempEnc = new Encounter();
					// PickRandomTarget replaces mFighters on the Encounter it receives, so each
					// pick goes through a new Encounter; passing targetGroup itself would shrink
					// its list to one fighter after the first pick.
					tempEnc = PickRandomTarget(new Encounter(targetGroup.mFighters));
					tempCombatant[i] = tempEnc.mFighters[0];
				}
				toUse.mFighters = tempCombatant;
				break;
			default:
				toUse = targetGroup;
				break;
		}

        LogAI(controller.myCombatant.mCombatantID + " will be using a skill on: ");
        foreach(Combatant c in toUse.mFighters)
        {
            LogAI(c.mCombatantID);
        }
		
		return toUse;
	}

	/// <summary>
	/// Rebuilds the fighter array without this combatant and writes it into the passed Encounter,
	/// which is also returned. The new array is one shorter, so this combatant must be in the group
	/// exactly once.
	/// </summary>
	public Encounter FilterSelfOutOfGroup(Encounter group)
	{
		Combatant[] temp = new Combatant[group.mFighters.Length - 1];
		int x = 0;
		
		foreach (Combatant c in group.mFighters) {
			if (c != controller.myCombatant)
				temp [x++] = c;
		}
		
		group.mFighters = temp;
		
		return group;
	}
	
	/// <summary>
	/// Keeps only non-null fighters the skill's targetSelector allows, replacing the array in the
	/// passed Encounter.
	/// </summary>
	public Encounter FilterUnmatchingOut(SkillActive skill, Encounter group) {
		List<Combatant> filteredList = new List<Combatant> ();
		
		foreach (Combatant c in group.mFighters) {
			if (c != null && skill.targetSelector.AllowAttack(c, skill)) {
				filteredList.Add (c);
			}
		}
		group.mFighters = filteredList.ToArray();
		
		return group;
	}
	/// <summary>
	/// Alignment value 0 treats badGuys as opponents and goodGuys as allies; any other value swaps
	/// them. Target type values below 2 take opponents, 2 to 6 take allies, and 7 to 10 take
	/// everyone. A null skill yields a new empty Encounter.
	/// </summary>
	private Encounter GetAvailableTargets(SkillActive skill, Combatant.Alignment myTeam)
	{
		Encounter toReturn = new Encounter();
		
		if (skill == null)
			return toReturn;
		
		if(controller.myCombatant.debugAI)
		{
			Debug.Log("My Team = " + myTeam + "("+(int)myTeam+")");
			Debug.Log("Skill Type = " + skill.mAICategory + "("+(int)skill.mAICategory+")");
		}
		
		if ((int)myTeam == 0)
		{
			if((int)skill.mGeneralTarget < 2)
				toReturn.mFighters = ZombieManager.GetInstance().combatManager.badGuys.ToArray();
			if((int)skill.mGeneralTarget > 1 && (int)skill.mGeneralTarget < 7)
				toReturn.mFighters = ZombieManager.GetInstance().combatManager.goodGuys.ToArray();
			if ((int)skill.mGeneralTarget > 6 && (int)skill.mGeneralTarget < 11)
				toReturn = GetAllLivingCombatants();
			// Checked last, so it overrides the range checks above; it also records the hit frame
			// count for PickActualTargets.
			if (skill.mGeneralTarget == SkillActive.SkillTarget.ErraticEnemyGroup)
			{
				toReturn.mFighters = ZombieManager.GetInstance().combatManager.badGuys.ToArray();
				tempHitFrames = skill.mHitFrames.Length;
			}
		}else{
			if((int)skill.mGeneralTarget < 2)
				toReturn.mFighters = ZombieManager.GetInstance().combatManager.goodGuys.ToArray();
			if((int)skill.mGeneralTarget > 1 && (int)skill.mGeneralTarget < 7)
				toReturn.mFighters = ZombieManager.GetInstance().combatManager.badGuys.ToArray();
			if ((int)skill.mGeneralTarget > 6 && (int)skill.mGeneralTarget < 11)
				toReturn = GetAllLivingCombatants();
			if (skill.mGeneralTarget == SkillActive.SkillTarget.ErraticEnemyGroup)
			{
				toReturn.mFighters = ZombieManager.GetInstance().combatManager.goodGuys.ToArray();
				tempHitFrames = skill.mHitFrames.Length;
			}
		}

		if(controller.myCombatant.debugAI)
		{
			LogAI("Combatants available for targeting by skill target type: ");
			foreach(Combatant c in toReturn.mFighters)
			{
				LogAI(c.mCombatantID);
			}
		}
		
		return toReturn;
	}
	
	/// <summary>
	/// Concatenates goodGuys then badGuys into one array; with 3 good and 2 bad, slots 0 to 2 hold
	/// goodGuys and slots 3 and 4 hold badGuys[0] and badGuys[1].
	/// </summary>
	public Encounter GetAllLivingCombatants()
	{
		if(controller.myCombatant.debugAI)
			LogAI("Filtering dead targets out of available targets");
		
		Encounter toReturn = new Encounter();
		int team1total = ZombieManager.GetInstance().combatManager.goodGuys.Count;
		int team2total = ZombieManager.GetInstance().combatManager.badGuys.Count;
		toReturn.mFighters = new Combatant[team1total + team2total];
		for(int i = 0; i < team1total; i++)
		{
			toReturn.mFighters[i] = ZombieManager.GetInstance().combatManager.goodGuys[i];
		}
		for(int i = team1total; i < toReturn.mFighters.Length; i++)
		{
			toReturn.mFighters[i] = ZombieManager.GetInstance().combatManager.badGuys[i-team1total];
		}
		
		
		return toReturn;
	}
	/// <summary>
	/// Reduces the passed Encounter to one random fighter and returns it. An empty group becomes
	/// this combatant: Random.Range(0,0) returns 0, which is a valid index once the one-slot array
	/// is in place.
	/// </summary>
	public Encounter PickRandomTarget(Encounter group)
	{
		int x = Random.Range(0,group.mFighters.Length);
		if(group.mFighters.Length == 0)
		{
			group.mFighters = new Combatant[1];
			group.mFighters[0] = controller.myCombatant;
		}
		Combatant toUse = group.mFighters[x];
		group.mFighters = new Combatant[] {toUse};

		return group;
	}
	/// <summary>
	/// Returns at the first decisive check, in this order: repeat of lastSkill, provocation, self
	/// as a SingleAllied target, duplicate single buff, full-HP support target, ammo, then
	/// targetSelector on each target.
	/// </summary>
	private bool MakesSense(SkillActive skill, Encounter targets)
	{
		
		if(controller.myCombatant.debugAI)
		{
			Debug.Log("MakesSense() " + controller.myCombatant + " is checking: ");
			Debug.Log("MakseSense() skill: " + skill.mSkillID);
			Debug.Log("MaksesSense() target: " + targets.mFighters[0]);
		}
		if (skill == lastSkill)
			return false; // don't let the mixmen use the same skill as last turn
		
		//Check if provoked -> Attack Provoker

		if (IsProvoked()) {
			foreach (Combatant result in targets.mFighters) {
				foreach (Combatant provoker in controller.target.mFighters) {
					if (result == provoker) {
						if(controller.myCombatant.debugAI)
							Debug.Log(skill.mSkillID + " skill makes sense on " + result + " because " + controller.myCombatant + " is provoked");
						return true;
					}
				}
			}
		}
		//Check if targeting self and don't buff self	
		bool targetingSelf = false;
		foreach (Combatant result in targets.mFighters) {
			if (result == controller.myCombatant)
				targetingSelf = true;
		}
		if (targetingSelf && skill.mGeneralTarget == SkillActive.SkillTarget.SingleAllied) {
			return false;
		}


				//		Don't over buff same buffs to the same target 			//
		if(skill.mBuffs.Length == 1)//skill only has one buff
		{
			if(targets.mFighters.Length == 1)//only hitting one unit with this skill
			{
				List<BuffBase> buffs = new List<BuffBase>(ZombieManager.GetInstance().buffManager.GetBuffsByTargetOnly<BuffBase>(targets.mFighters[0]));
				foreach(BuffBase b in buffs)
				{
					if(skill.mBuffs[0].mBuffID == b.mBuffID)
						return false;
				}
			}
		}

		// TargetLowestHPMember overwrites controller.target with the weakest candidate, so the HP
		// check looks at that fighter and not at targets.
		if(skill.mAICategory == SkillActive.AICategory.Support)
		{
			TargetLowestHPMember(targets);
			if(controller.target.mFighters[0].GetCurrentHP() == controller.target.mFighters[0].CalculateMaxHP(true))
			{
				if(controller.myCombatant.debugAI)
					Debug.Log(controller.myCombatant.mCombatantID + " wants to heal "+controller.target.mFighters[0].mCombatantID+" but their HP is already full. Oh well");
				return false;
			}
		}


		// Ammo is checked in every title except DeadAge: a skill that needs ammo fails if there is
		// no Ammunition in the slot or if the slot holds fewer rounds than the skill needs.
		if (TitleManager.gameTitle != TitleManager.GameTitle.DeadAge) {
			Ammunition ammo = null;
			if (controller.myCombatant.mEquipment.AmmoSlot is Ammunition)
				ammo = (Ammunition)controller.myCombatant.mEquipment.AmmoSlot;
		
			if (ammo == null && skill.mNeededAmmo > 0) {
				return false;
			}
		
			if (ammo != null && skill.mNeededAmmo > ammo.Amount) {
				return false;
			}
		}
	
		//targetSelector enforcement
		foreach (Combatant c in targets.mFighters) {
			if (!skill.targetSelector.AllowAttack(c, skill)) {
				return false;
			}
		}
		
		
		
		
		//Otherwise, return true
		return true;
	}
	
	/// <summary>
	/// Counts matching pairs of each target's General buffs and the skill's buffs, and returns
	/// false when the count equals the number of targets. Example: two targets, each already
	/// carrying the skill's one buff, give 2 == 2 and false. A target with two matches counts
	/// twice.
	/// </summary>
	private bool CheckSensicalBuffTarget(SkillActive skill, Encounter targets)
	{
		BuffManager bm = ZombieManager.GetInstance().buffManager;

		int checkCount = 0;

		foreach(Combatant c in targets.mFighters)
		{
			BuffBase[] testBuffs = bm.GetBuffsByTarget<BuffBase>(c, BuffBase.BuffBehaviour.General);
			foreach(BuffBase b in testBuffs)
			{
				foreach(BuffBase sb in skill.mBuffs)
				{
					if(b.mBuffID == sb.mBuffID)
					{
						checkCount++;
					}
				}

			}
		}

		if(checkCount == targets.mFighters.Length)
			return false;
		else
		return true;
	}

	/// <summary>
	/// Bubble sorts a copy of the targets by current HP, lowest first, and sets controller.target
	/// to that single fighter. It passes over this combatant when anyone else is present;
	/// controller.target must already exist.
	/// </summary>
	private void TargetLowestHPMember(Encounter targets)
	{
		//BubbleSortIt
		
		Combatant cTemp;
		List<Combatant> cList = new List<Combatant>(targets.mFighters);
		
		for(int i=0; i<cList.Count-1; i++)
		{
			
			for(int j=0; j<cList.Count-(1+i); j++)
			{
				if(cList[j].GetCurrentHP() > cList[j+1].GetCurrentHP())
				{
					cTemp = cList[j];
					cList[j] = cList[j+1];
					cList[j+1] = cTemp;
				}
			}
		}
		
		Combatant toUse = cList[0];
		if (toUse == controller.myCombatant && cList.Count > 1)
			toUse = cList[1];
		if(controller.myCombatant.debugAI)
			LogAI(controller.myCombatant.mCombatantID + " is targeting " + toUse.mCombatantID + " because it has the lowest HP");
		
		controller.target.mFighters = new Combatant[] {toUse};
	}

	public void SetLocalSkill(SkillActive skill)
	{
		controller.skill = skill;
	}
	
	/// <summary>
	/// Stores a chosen target group, runs the action, then hides the combat HUD.
	/// </summary>
	public void SetLocalTarget(Encounter targets)
	{
		if (controller.myCombatant.debugAI) {
			Debug.Log ("Setting " + targets.mFighters [0].name + " & co as local targets");
		}
		
		controller.target = targets;
		controller.DoAction();
		DeadAgeCombatHUD.Instance.Visible(false);
	}

	/// <summary>
	/// Wraps one combatant in a new Encounter before acting, so the controller's previous Encounter
	/// is left unchanged.
	/// </summary>
	public void SetLocalTarget(Combatant target)
	{
		controller.target = new Encounter();
		controller.target.mFighters = new Combatant[1];
		if (controller.myCombatant.debugAI) {
			Debug.Log ("Assigning " + target + " to controller.target");
		}
		controller.target.mFighters [0] = target;

		controller.DoAction();
		DeadAgeCombatHUD.Instance.Visible(false);
	}

	/// <summary>
	/// Returns true at the first General buff on this combatant with mForceAttackOnCaster, and as a
	/// side effect points controller.target at that buff's caster.
	/// </summary>
	private bool IsProvoked()
	{
		BuffManager bm = ZombieManager.GetInstance().buffManager;
		BuffBase[] buffs = bm.GetBuffsByTarget<BuffBase>(controller.myCombatant, BuffBase.BuffBehaviour.General);
		foreach ( BuffBase b in buffs )
		{
			if( b.mForceAttackOnCaster )
			{
                controller.target = new Encounter(new Combatant[] { b.Caster });

				return true;	
			}
		}
        return false;
    }
}
