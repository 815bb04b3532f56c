/*
 * Runs one combatant's turn in a sequential combat event. On enable, or on the first frame after
 * the game stops being paused, it ticks skill cooldowns. It then either hands the choice to the
 * player through the combat HUD, applies a forced skill and target, or lets the AI pick a skill
 * and targets. The AI filters skills by stamina, orders them by a threat score and the combatant's
 * role, then tests them in that order against targets built from each skill's target type until
 * MakesSense accepts one. Results go into the parent's LocalVariables (Skill, Targets and "attack"
 * set to "go"), and the turn closes through SequentialEvent.FinishHim.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Resolves its collaborators through transform.parent, so the parent object must carry
/// SequentialEventManager, LocalVariables and CombatAction.
/// </summary>
public class CharacterAction : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance; LogAI writes through it at Info level.
    /// </summary>
    public static Logger LOG = Logger.GetLogger(typeof(CharacterAction));
    
    public static void LogAI(object message, UnityEngine.Object context)
    {
        LOG.Info(message, context);
    }
    
    public static void LogAI(object message)
    {
        LOG.Info(message);
    }
    
    /// <summary>
    /// Filled lazily from DeadAgeCombatHUD.Instance in DoYourThing's controllable branch; both
    /// SetLocalTarget overloads call Visible on it, so that branch has to run first.
    /// </summary>
    private DeadAgeCombatHUD combatGUI;
    /// <summary>
    /// Public so it can be preassigned; OnEnable only fetches it from the parent's CombatAction
    /// when it is still null.
    /// </summary>
    public Combatant myCombatant;
    private CombatManager cManager;
    private LocalVariables locals;

    /// <summary>
    /// True while the game was paused when the turn began; Update keeps polling the pause flag and
    /// starts the turn once it clears.
    /// </summary>
    private bool waitForUnPause;
    /// <summary>
    /// Hit-frame count of the last ErraticEnemyGroup skill seen by GetAvailableTargets;
    /// PickActualTargets sizes its random target array from it, so GetAvailableTargets must run
    /// first for the same skill.
    /// </summary>
    private int tempHitFrames;
    private bool toggleControllable;
	
	/// <summary>
	/// Set by ShowBadGuyCombatHUD; while true, OnGUI draws the manual skill buttons every GUI pass.
	/// </summary>
	private bool showBadGuyHUD;

    /// <summary>
    /// Once GamePaused reads false, waitForUnPause becomes false in the same assignment, so
    /// DoYourThing runs only once per wait.
    /// </summary>
    void Update()
    {
        if (waitForUnPause)
        {
            waitForUnPause = ManagerSama.GetInstance().gameManager.GamePaused;
            if (!waitForUnPause)
            {
                DoYourThing();
            }
        }
    }

    void OnEnable()
    {
        // Runs before any reference is resolved, using the ManagerSama found on the event
        // manager's object.
        TitleManager.CheckTitleError((transform.parent.GetComponent<SequentialEventManager>().manager).GetComponent<ManagerSama>());
        
        // Each reference is fetched only when null, so re-enabling the object reuses the cached
        // ones.
        if (locals == null)
        {
            locals = transform.parent.GetComponent<LocalVariables>();
        }
        if (myCombatant == null)
        {
            myCombatant = transform.parent.GetComponent<CombatAction>().GetCombatant();
        }
        if (cManager == null)
        {
            cManager = transform.parent.GetComponent<SequentialEventManager>().manager.GetComponent<ManagerSama>().combatManager;
        }

        // The pause state is read once here; if paused, nothing happens until Update sees the
        // pause end.
        waitForUnPause = cManager.transform.parent.GetComponent<ManagerSama>().gameManager.GamePaused;

        if (!waitForUnPause)
        {
            DoYourThing();
        }
        else
        {
            waitForUnPause = true;
        }
    }

    /// <summary>
    /// Decides how this turn is taken. Cooldowns tick before anything else so that a skill reaching
    /// its cooldown this turn already passes MakesSense.
    /// </summary>
    void DoYourThing()
    {
        Debug.Log("is doing his thing!");

        UpdateSkillCooldowns();
        
        if (myCombatant.isControllable)
        {
            if (myCombatant.debugAI)
            {
                LogAI(myCombatant.mCombatantID + " is controllable");
                Debug.Log(transform.root.name + " is controllable and doing his/her thing");
            }

            // When the opposing list is empty the event finishes at once, without setting
            // "attack", so no action is performed.
            if ((myCombatant.alignment == Combatant.Alignment.goodGuy && cManager.badGuys.Count == 0) || (myCombatant.alignment == Combatant.Alignment.badGuy && cManager.goodGuys.Count == 0))
            {
                transform.parent.GetComponent<SequentialEvent>().FinishHim();
                return;
            }

            if (combatGUI == null)
            {
                combatGUI = DeadAgeCombatHUD.Instance;
            }
            
            // Under GameTitle.AngelApocalypse the HUD's "Decision" child receives this component
            // and the combatant. The event stays open here until a SetLocalTarget overload
            // finishes it.
            if (TitleManager.gameTitle == TitleManager.GameTitle.AngelApocalypse)
            {
                UIDecisionSkill templateUiDecisionSkill = combatGUI.transform.FindChild("Decision").GetComponent<UIDecisionSkill>();
                templateUiDecisionSkill.mCharacterAction = this;
                templateUiDecisionSkill.SetPlayer(myCombatant);
                templateUiDecisionSkill.mPlayerNew = true;

                combatGUI.Visible(true);
            }
            else if (TitleManager.gameTitle == TitleManager.GameTitle.DeadAge)
            {
                // A forced skill takes priority over both player input and normal AI choice.
                if (myCombatant.ForceSkill != null)
                {
                    if (myCombatant.debugAI)
                    {
                        foreach (Combatant victim in myCombatant.ForceSkillTarget.mFighters)
                        {
                            LogAI(myCombatant.mCombatantID + " is being forced to do " + myCombatant.ForceSkill.mSkillID + " on " + victim);
                        }
                    }

                    // Reads mFighters[0], so ForceSkillTarget must hold at least one slot whenever
                    // ForceSkill is set.
                    Debug.Log(myCombatant + " will be forced to do " + myCombatant.ForceSkill.mSkillID + " to " + myCombatant.ForceSkillTarget.mFighters[0]);
                    
                    // An empty first slot sends the choice through AIPickASkill. ForceSkill is
                    // still set at that point, so that method's forced branches apply.
                    if (myCombatant.ForceSkillTarget.mFighters[0] == null)
                    {
                        if (AIPickASkill(myCombatant) != null)
                        {
                            //picked a skill and set it in the localskill variable
                            locals.SetVariable("attack", "go");
                        }
                    }
                    else
                    {
                        if (myCombatant.debugAI)
                        {
                            LogAI("Skill and target are being forced. Skipping AI");
                        }
                        
                        // Skill and targets go straight into locals, skipping MakesSense. Clearing
                        // ForceSkill makes the force last a single turn.
                        locals.Skill = myCombatant.AssignForceSkill();
                        locals.Targets = myCombatant.ForceSkillTarget;
                        myCombatant.ForceSkill = null;
                        
                        //forced target and skill + set up locals in one store
                    }

                    // "attack" becomes "go" only if the chosen targets still include a living
                    // combatant. Otherwise the combatant shows the localized "Skill_Fail" text in
                    // yellow, and the turn ends with no action.
                    if (locals.Targets.SignsOfLife())
                    {
                        if (myCombatant.debugAI)
                        {
                            LogAI("Living targets exist. Going ahead with the attack");
                        }
                        
                        
                        //Living targets. Set go
                        locals.SetVariable("attack", "go");
                    }
                    else
                    {
                        if (TitleManager.gameTitle == TitleManager.GameTitle.DeadAge)
                        {
                            ZombieManager.GetInstance().combatManager.DoAText2Floater(myCombatant, Color.yellow, Localization.Get("Skill_Fail"));
                        }
                        else if (TitleManager.gameTitle == TitleManager.GameTitle.AngelApocalypse)
                        {
                            ManagerSama.GetInstance().combatManager.DoAText2Floater(myCombatant, Color.yellow, Localization.Get("Skill_Fail"));
                        }
                        else
                        {
                            Debug.LogError("Cannot do a Skill Fail floater, because there is no TitleManager.gameTitle!");
                        }

                        if (myCombatant.debugAI)
                        {
                            LogAI("There are no living targets. Ending " + myCombatant.mCombatantID + "'s turn");
                        }
                    }
                    
                    //Forced action handled. Finish the event
                    GetComponent<SequentialEvent>().FinishHim();
                }

                else if (myCombatant.alignment == Combatant.Alignment.goodGuy)
                {
                    // A controllable good guy gets the HUD. The event remains unfinished until
                    // SetLocalTarget is called.
                    combatGUI.Visible(true);
                }
                else
                {
					// A controllable bad guy gets the IMGUI skill list from OnGUI instead of the
					// HUD.
					ShowBadGuyCombatHUD();
                }
            }
            else
            {
                Debug.LogError("Unable to continue because there is no active game title");
            }
        }
        else
        {
            if (myCombatant.debugAI)
            {
                LogAI(myCombatant.mCombatantID + " is an AI.");
                Debug.Log(myCombatant.name + "'s turn. Character is an AI");

                if (myCombatant.ForceSkill != null)
                {
                    Debug.Log(myCombatant.name + " is being forced to use " + myCombatant.ForceSkill.mSkillID);
                }
            }
            
            // AIPickASkill writes locals itself and returns null after calling EndTurn when
            // nothing fits, so "attack" is set only on success. The event finishes in both cases.
            if (AIPickASkill(myCombatant) != null)
            {
                Debug.Log("Setting locals to 'attack' 'go'");
                locals.SetVariable("attack", "go");
            }
            
            GetComponent<SequentialEvent>().FinishHim();
        }
    }

    /// <summary>
    /// Returns 10 when CheckAngry is true and 0 otherwise. SortSkillsByPriority only tests whether
    /// the result is above 0, so any positive value selects the high-threat ordering.
    /// </summary>
    int DetermineThreat(Combatant attacker)
    {
        int _meter = 0;

        if (attacker.CheckAngry())
        {
            _meter = _meter + 10;
        }

        return _meter;
    }

    SkillActive AIPickASkill(Combatant picker)
    {
        // Picks a skill and targets for picker, storing both in locals. It returns the skill, or
        // null after ending the turn when no choice survives.
        if (myCombatant.debugAI)
        {
            Debug.Log(myCombatant.name + " is choosing a skill to use");
            LogAI(myCombatant.name + " is choosing a skill to use");
        }

        CharacterManager cMan = transform.parent.GetComponent<SequentialEventManager>().manager.characterManager;
        List<SkillActive> pSkillList = cMan.GetActiveSkills(picker);

        SkillActive pickedSkill = null;
        bool CalculatedAttack = false;
        
        // The integer Random.Range(0, 101) yields 0 to 100, so 80 of 101 outcomes (about 79%) go
        // to full skill evaluation and the rest to the standard attack. Any forced skill or target
        // always takes the evaluation branch.
        if (Random.Range(0, 101) < 80 || myCombatant.ForceSkill != null || myCombatant.ForceSkillTarget != null )
        {
            Debug.LogWarning("A.I. chooses skill");

            pSkillList = GetPossibleSkills(pSkillList);
            // The role used for the +2 priority bonus comes from the Combatant on transform.root.
            pSkillList = SortSkillsByPriority(pSkillList, transform.root.GetComponent<Combatant>().role);
            
            // The loop runs over every entry, but CalculatedAttack blocks further evaluation after
            // the first accepted skill. The earliest sensible skill in sorted order therefore
            // wins.
            for (int i = 0; i < pSkillList.Count; i++)
            {
                if (!CalculatedAttack)
                {
                    Encounter targetlist;
                    // Target source: with no forced skill, targets are built for the candidate
                    // skill; with a forced skill and no forced target, they are built for the
                    // forced skill; with both forced, ForceSkillTarget is used unchanged.
                    if(myCombatant.ForceSkill == null)
                    {
                        targetlist = PickActualTargets(GetAvailableTargets(pSkillList[i], picker.alignment), pSkillList[i].mGeneralTarget);
                    }
                    else if(myCombatant.ForceSkillTarget == null)
                    {
                        targetlist = PickActualTargets(GetAvailableTargets(myCombatant.ForceSkill, picker.alignment), myCombatant.ForceSkill.mGeneralTarget);
                    }
                    else
                    {
                        targetlist = myCombatant.ForceSkillTarget;
                    }
                    
                    if (myCombatant.debugAI)
                    {
                        for (int j = 0; j < targetlist.mFighters.Length; j++)
                        {
                            Debug.Log("Targetlist " + j + ": " + targetlist.mFighters[j]);
                        }
                    }

                    if (myCombatant.debugAI)
                    {
                        Debug.Log("tests skill: " + pSkillList[i].mSkillID);
                    }

                    // The second operand accepts a forced skill with a forced target without
                    // running MakesSense on them.
                    if (MakesSense(pSkillList[i], targetlist) || (myCombatant.ForceSkill && myCombatant.ForceSkillTarget != null))
                    {
                        if (myCombatant.debugAI)
                        {
                            Debug.Log("Skill and targets make sense.");
                        }

                        // A forced skill is replaced by the combatant's own skill with the same ID
                        // when one exists; otherwise the candidate from the list is used.
                        if (myCombatant.ForceSkill == null || myCombatant.FindSkillByID(myCombatant.ForceSkill.mSkillID) == null)
                        {
                            pickedSkill = pSkillList[i];
                        }
                        else
                        {
                            pickedSkill = myCombatant.FindSkillByID(myCombatant.ForceSkill.mSkillID);
                        }
                        locals.Skill = pickedSkill;
                        
                        if (myCombatant.debugAI)
                        {
                            foreach (Combatant victim in targetlist.mFighters)
                            {
                                Debug.Log("target going to locals: " + victim.mCombatantID);
                            }
                        }
                        
                        locals.Targets = targetlist;
                        
                        CalculatedAttack = true;
                        // Clearing ForceSkill after acceptance makes a forced skill apply to one
                        // turn only.
                        myCombatant.ForceSkill = null;
                    }
                    else
                    {
                        if (myCombatant.debugAI)
                        {
                            Debug.Log(pSkillList[i] + " used on " + targetlist.mFighters[0] + "(&co) does not make sense");
                        }
                    }
                }
            }
        }

        else
        {
            Debug.LogWarning("Getting standart attack");
            // The standard-attack branch computes targets directly for that skill. The stamina
            // filter and priority sort are not applied, but the final check below still is.
            pickedSkill = GetAutoHit(cMan);
            locals.Skill = pickedSkill;
            locals.Targets = PickActualTargets(GetAvailableTargets(pickedSkill, picker.alignment), pickedSkill.mGeneralTarget);
            Debug.LogWarning("Attack is: " + pickedSkill);
            CalculatedAttack = true;
        }

        Debug.LogWarning("Choosen Skill is: " + pickedSkill);

        // Final gate for both branches. MakesSense can rewrite locals.Targets while it runs
        // (IsProvoked replaces it, and a Support skill narrows it to the lowest-HP member), so the
        // stored targets may shrink here. A failure ends the combat turn and returns null.
        if (pickedSkill == null || !MakesSense(pickedSkill, locals.Targets))
        {
            if (myCombatant.debugAI)
            {
                LogAI("Makes Sense failed to return true. Picking a random enemy for standard attack");
                Debug.Log("Makes Sense failed to return true. Picking a random enemy for standard attack");
            }

            Debug.LogError("A.I. Critical Failure - no valid Skill found - end turn is called");
            ManagerSama.GetInstance().combatManager.EndTurn();
            return null;
        }

        return pickedSkill;
    }

    /// <summary>
    /// Keeps skills whose stamina cost is at most the combatant's stamina and preserves their
    /// order. For example, stamina 5 and costs 3, 5 and 6 keep the first two. An empty input gives
    /// an empty list.
    /// </summary>
    private List<SkillActive> GetPossibleSkills(List<SkillActive> input)
    {
        List<SkillActive> _result = new List<SkillActive>();

        foreach (SkillActive _skill in input)
        {
            if (_skill.stamina <= myCombatant.stamina)
            {
                _result.Add(_skill);
            }
        }
        return _result;
    }

    /// <summary>
    /// Returns the first active skill whose ID contains "Angriff" (an ordinal, case-sensitive
    /// match), or else the first active skill. An empty skill list makes the [0] access throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    SkillActive GetAutoHit(CharacterManager cMan)
    {
        foreach (SkillActive skill in cMan.GetActiveSkills(myCombatant))
        {
            if (skill.mSkillID.Contains("Angriff"))
            {
                return skill;
            }
        }

        Debug.LogWarning("No Autohit found - choosing first skill as fallback");
        return cMan.GetActiveSkills(myCombatant)[0];
    }

    /// <summary>
    /// Bubble sort by mNeededMana, highest first, done in place on the list passed in because
    /// tempSkills is the same reference. Passes repeat until one makes no swap. Equal costs are
    /// never swapped, so their order is kept. For example, [2,5,3] becomes [5,2,3] and then
    /// [5,3,2].
    /// </summary>
    List<SkillActive> SortSkillsByCost(List<SkillActive> pSkills)
    {
        List<SkillActive> tempSkills = pSkills;

        bool loop = true;
        while (loop)
        {
            loop = false;
            for (int i = 1; i < tempSkills.Count; i++)
            {
                if (tempSkills[i].mNeededMana > tempSkills[i - 1].mNeededMana)
                {
                    tempSkills = SwapSkills(tempSkills, i, i - 1);
                    loop = true;
                }
            }
        }

        return tempSkills;
    }

    /// <summary>
    /// Swaps two entries in place and returns the same list; equal indices leave it unchanged.
    /// </summary>
    List<SkillActive> SwapSkills(List<SkillActive> pSkills, int x, int y)
    {
        if (x != y)
        {
            SkillActive temp = pSkills[x];
            pSkills[x] = pSkills[y];
            pSkills[y] = temp;
        }
        return pSkills;
    }

    /// <summary>
    /// Sorts the skills so that preferred attacks come first, based on threat meter status.
    /// </summary>
    List<SkillActive> SortSkillsByPriority(List<SkillActive> pSkills, SkillActive.AICategory role)
    {
        // Threat holds one score per skill, matched by index. At threat 0 every score is 0. At
        // higher threat, scores count down from the list length, so earlier positions score
        // higher; three skills give 3, 2, 1.
        int[] Threat = new int[pSkills.Count];
        int debug = DetermineThreat(myCombatant);

        if (debug <= 0)
        {
            if (myCombatant.debugAI)
            {
                Debug.Log("Threat is low, using cheap skills first");
            }
            
            for (int k = 0; k < Threat.Length; k++)
            {
                Threat[k] = 0;
            }
        }

        else
        {
            if (myCombatant.debugAI)
            {
                Debug.Log("Threat is high! Using big skills first");
            }
            
            int count = Threat.Length;
            for (int x = 0; x < Threat.Length; x++)
            {
                Threat[x] = count;
                count--;
            }
        }

        // Skills whose AI category equals the combatant's role gain 2. For example, high threat
        // with three skills and a match at index 2 gives [3,2,3].
        for (int i = 0; i < Threat.Length; i++)
        {
            if (pSkills[i].mAICategory == role)
            {
                Threat[i] = Threat[i] + 2;
            }
        }

        // Bubble sort by score, highest first, swapping skills and scores together so each stays
        // paired. Ties keep their incoming order, so [3,2,3] sorts to [3,3,2] with skill order a,
        // c, b.
        bool loop = true;
        while (loop)
        {
            loop = false;
            for (int j = 1; j < pSkills.Count; j++)
            {
                if (Threat[j] > Threat[j - 1])
                {
                    pSkills = SwapSkills(pSkills, j, j - 1);
                    int _tempInt = Threat[j];
                    Threat[j] = Threat[j - 1];
                    Threat[j - 1] = _tempInt;
                    loop = true;
                }
            }
        }

        if (pSkills.Count == 0)
        {
            return pSkills;
        }

        // After the sort, Threat[l] >= Threat[l-1] holds only for equal scores, so finalSelection
        // gathers the run of skills tied at the top score. If only one skill has the top score,
        // the sorted list is returned unchanged.
        List<SkillActive> finalSelection = new List<SkillActive> { pSkills[0] };

        //------------must pick one of the most-likely-ly good candidates
        int l;
        for (l = 1; l < pSkills.Count; l++)
        {
            if (Threat[l] >= Threat[l - 1])
            {
                finalSelection.Add(pSkills[l]);
            }
            else
            {
                if (finalSelection.Count < 2)
                {
                    return pSkills;
                }
                break;
            }
        }
        
        // The update step swaps entry 0 with a random index after each Remove, which randomizes
        // which tied skill is tried first. AddRange then appends whatever is left of pSkills after
        // the tied group.
        for (int k = 0; k < finalSelection.Count; finalSelection = SwapSkills(finalSelection, 0, Random.Range(0, finalSelection.Count)), k++)
        {
            pSkills.Remove(finalSelection[k]);
        }

        finalSelection.AddRange(pSkills);
        return finalSelection;
    }

    /// <summary>
    /// Chooses the targets based on skill target options.
    /// </summary>
    Encounter PickActualTargets(Encounter targetGroup, SkillActive.SkillTarget targetOption)
    {
        // Narrows an available-target group to the targets a skill will hit, according to its
        // target type. PickRandomTarget and FilterSelfOutOfGroup replace the array of the
        // Encounter they receive, so targetGroup itself changes.
        Debug.Log("looking for victims");

        Encounter _result = new Encounter();
        if (myCombatant.debugAI)
        {
            LogAI("Attack is a " + targetOption + " target type");   
        }
        
        switch (targetOption)
        {
            // SingleEnemy, SingleAlliedWithOneSelf and the three single Erratic types all reduce
            // the group to one random member.
            case SkillActive.SkillTarget.SingleEnemy:
                _result = PickRandomTarget(targetGroup);
                break;

            case SkillActive.SkillTarget.SingleAllied:
                // The caster is removed before drawing, so a single-ally skill never lands on its
                // user.
                targetGroup = FilterSelfOutOfGroup(targetGroup);
                _result = PickRandomTarget(targetGroup);
                break;

            // Hits the whole group except the caster.
            case SkillActive.SkillTarget.AllAllied:
                _result = FilterSelfOutOfGroup(targetGroup);
                break;

            case SkillActive.SkillTarget.OneSelf:
                // Ignores the group and targets only the caster.
                _result.mFighters = new Combatant[1];
                _result.mFighters[0] = myCombatant;
                break;

            case SkillActive.SkillTarget.SingleAlliedWithOneSelf:
                _result = PickRandomTarget(targetGroup);
                break;

            case SkillActive.SkillTarget.Erratic:
                _result = PickRandomTarget(targetGroup);
                break;

            case SkillActive.SkillTarget.ErraticAlly:
                _result = PickRandomTarget(targetGroup);
                break;

            case SkillActive.SkillTarget.ErraticEnemy:
                _result = PickRandomTarget(targetGroup);
                break;

            case SkillActive.SkillTarget.ErraticEnemyGroup:

                // Draws one random target per hit frame from the last skill passed to
                // GetAvailableTargets, with repeats allowed. For example, three frames against
                // [A,B] might give [B,A,B]. Each draw wraps the original array in a new Encounter,
                // because PickRandomTarget overwrites the array of the Encounter it is given.
                var _tempfighters = new Combatant[tempHitFrames];
                for (int i = 0; i < _tempfighters.Length; i++)
                {
                    Encounter _target = new Encounter();
                    _target = PickRandomTarget(new Encounter(targetGroup.mFighters));
                    _tempfighters[i] = _target.mFighters[0];
                }

                _result.mFighters = _tempfighters;
                break;

            default: //All Enemies
                // All other target types, such as all enemies, use the whole group unchanged.
                _result = targetGroup;
                break;
        }

        if (myCombatant.debugAI)
        {
            LogAI(myCombatant.mCombatantID + " will be using a skill on: ");
            foreach (Combatant victim in _result.mFighters)
            {
                LogAI(victim.mCombatantID);
            }
        }
        
        return _result;
    }

    public Encounter FilterSelfOutOfGroup(Encounter group)
    {
        // The new array is one shorter than the input, so the caster must appear in the group
        // exactly once. The result replaces the array of the Encounter passed in, which is also
        // returned.
        Combatant[] _tempresults = new Combatant[group.mFighters.Length - 1];
        int j = 0;

        foreach (Combatant ally in group.mFighters)
        {
            if (ally != myCombatant)
            {
                _tempresults[j++] = ally;
            }
        }
        group.mFighters = _tempresults;
        return group;
    }

    public Encounter FilterUnmatchingOut(SkillActive skill, Encounter group)
    {
        // Keeps the non-null members that the skill's targetSelector allows and writes them back
        // into the given Encounter.
        List<Combatant> _tempResults = new List<Combatant>();

        foreach (Combatant ally in group.mFighters)
        {
            // The null check guards the braceless inner if, so AllowAttack never receives null.
            if(ally != null)
            if (skill.targetSelector.AllowAttack(ally, skill))
            {
                _tempResults.Add(ally);
            }
        }
        group.mFighters = _tempResults.ToArray();

        return group;
    }

    private Encounter GetAvailableTargets(SkillActive skill, Combatant.Alignment myTeam)
    {
        // Builds the candidate targets from the numeric value of mGeneralTarget. Below 2 means the
        // opposing side, 2 to 6 the caster's own side, and 7 to 10 every combatant. ToArray copies
        // the manager's lists, so later filtering leaves them untouched.
        Encounter _res = new Encounter();

        if (myCombatant.debugAI)
        {
            Debug.Log("My Team = " + myTeam + "(" + (int)myTeam + ")");
            Debug.Log("Skill Type = " + skill.mAICategory + "(" + (int)skill.mAICategory + ")");
        }


        if (myTeam == Combatant.Alignment.goodGuy)
            // attacker is playingteam
        {
            // Values 0 and 1 target the bad guys when a good guy acts.
            if ((int)skill.mGeneralTarget < 2)
            {
                //available targets are the culprit team
                _res.mFighters = transform.parent.GetComponent<SequentialEventManager>().manager.combatManager.badGuys.ToArray();
            }

            if ((int)skill.mGeneralTarget > 1 && (int)skill.mGeneralTarget < 7)
            {
                //available targets are goodguys
                _res.mFighters = transform.parent.GetComponent<SequentialEventManager>().manager.combatManager.goodGuys.ToArray();
            }

            // Replaces _res with a new Encounter that holds both sides.
            if ((int)skill.mGeneralTarget > 6 && (int)skill.mGeneralTarget < 11)
            {
                //PartyKilling possible - available targets are all 
                _res = GetAllLivingCombatants();
            }

            // Checked last, so for ErraticEnemyGroup the opposing side overrides any range matched
            // above, and the hit-frame count is stored for PickActualTargets.
            if (skill.mGeneralTarget == SkillActive.SkillTarget.ErraticEnemyGroup)
            {
                _res.mFighters = transform.parent.GetComponent<SequentialEventManager>().manager.combatManager.badGuys.ToArray();
                tempHitFrames = skill.mHitFrames.Length;
            }
        }
        else
        {
            //----- culprit team attacker
            if ((int)skill.mGeneralTarget < 2)
            {
                //available targets are goodguys
                _res.mFighters = transform.parent.GetComponent<SequentialEventManager>().manager.combatManager.goodGuys.ToArray();
            }

            // Mirror of the good-guy branch: for a bad guy, the own side is badGuys and the
            // opposing side is goodGuys.
            if ((int)skill.mGeneralTarget > 1 && (int)skill.mGeneralTarget < 7)
            {
                //available targets are culprits
                _res.mFighters = transform.parent.GetComponent<SequentialEventManager>().manager.combatManager.badGuys.ToArray();
            }

            if ((int)skill.mGeneralTarget > 6 && (int)skill.mGeneralTarget < 11)
            {
                //PartyKilling possible - available targets are all
                _res = GetAllLivingCombatants();
            }

            if (skill.mGeneralTarget == SkillActive.SkillTarget.ErraticEnemyGroup)
            {
                _res.mFighters = transform.parent.GetComponent<SequentialEventManager>().manager.combatManager.goodGuys.ToArray();
                tempHitFrames = skill.mHitFrames.Length;
            }
        }

        if (myCombatant.debugAI)
        {
            LogAI("Combatants available for targeting by skill target type: ");
            foreach (Combatant combat in _res.mFighters)
            {
                LogAI(combat.mCombatantID);
            }
        }
        return _res;
    }

    /// <summary>
	/// Gets all combatants, dead or alive.
	/// </summary>
	/// <returns>The combatants.</returns>
    public Encounter GetAllLivingCombatants()
    {
        if (myCombatant.debugAI)
        {
            LogAI("Filtering dead targets out of available targets");
        }
        
        // Concatenates goodGuys and then badGuys into one array. With 2 good and 3 bad there are 5
        // slots, and the bad guys fill indices 2 to 4.
        Encounter _result = new Encounter();
        int numberOfCombatantsInCombat = transform.parent.GetComponent<SequentialEventManager>().manager.combatManager.goodGuys.Count;
        int numberOfCombatantsInCombat2 = transform.parent.GetComponent<SequentialEventManager>().manager.combatManager.badGuys.Count;
        _result.mFighters = new Combatant[numberOfCombatantsInCombat + numberOfCombatantsInCombat2];

        for (int i = 0; i < numberOfCombatantsInCombat; i++)
        {
            _result.mFighters[i] = transform.parent.GetComponent<SequentialEventManager>().manager.combatManager.goodGuys[i];
        }

        for (int j = numberOfCombatantsInCombat; j < _result.mFighters.Length; j++)
        {
            _result.mFighters[j] = transform.parent.GetComponent<SequentialEventManager>().manager.combatManager.badGuys[j - numberOfCombatantsInCombat];
        }

        return _result;
    }

    public Encounter PickRandomTarget(Encounter group)
    {
        // The integer Random.Range excludes its upper bound, giving 0 to Length-1. For an empty
        // group it returns 0, which then selects the caster inserted below.
        int _rand = Random.Range(0, group.mFighters.Length);
        
        if (group.mFighters.Length == 0)
        {
            group.mFighters = new Combatant[1];
            group.mFighters[0] = myCombatant;
        }

        Combatant _victim = group.mFighters[_rand];
        // Replaces the given Encounter's array with the single chosen combatant and returns that
        // same Encounter.
        group.mFighters = new Combatant[] { _victim };

        return group;
    }
    
    
    /// <summary>
    /// Tests a skill against the targets in a fixed order: provoke, cooldown, self-target,
    /// duplicate buffs, full HP, then ammo and mana, then team fit. The first decisive check
    /// returns.
    /// </summary>
    private bool MakesSense(SkillActive skill, Encounter targets)
    {
        if (myCombatant.debugAI)
        {
            Debug.Log("MakesSense() " + myCombatant + " is checking: ");
            Debug.Log("MakseSense() skill: " + skill.mSkillID);
            // The debug output reads mFighters[0], so it needs at least one target.
            Debug.Log("MaksesSense() target: " + targets.mFighters[0]);
        }
        
        //single handling of provoke
        if (IsProvoked())
        {
            Debug.Log("Provoked = true");
            // IsProvoked has just replaced locals.Targets with the provoking caster. If any target
            // equals locals.Target, the skill is accepted at once, skipping every check below.
            foreach (Combatant victim in targets.mFighters)
            {
                if (victim == locals.Target)
                {
                    if (myCombatant.debugAI)
                    {
                        Debug.Log(skill.mSkillID + " skill makes sense on " + victim + " because " + myCombatant + " is provoked");
                    }
                    
                    return true;
                }
            }
        }
        
        //no use at cool downed skills
        if (skill.CooldownCounter < skill.cooldown)
        {
            // CooldownCounter rises by one per turn in UpdateSkillCooldowns; while it is below
            // cooldown, the skill is rejected.
            if (myCombatant.debugAI)
            {
                Debug.Log(Localization.Get(skill.mSkillID) + " is still cooling down");
            }
            return false;
        }
        
        //single ally skills are not used on oneself
        bool __affectingTarget = false;

        // Notes whether the caster is among the targets; the next check rejects SingleAllied
        // skills in that case.
        foreach (Combatant _target in targets.mFighters)
        {
            if (_target == myCombatant)
            {
                __affectingTarget = true;
            }
        }

        if (__affectingTarget && skill.mGeneralTarget == SkillActive.SkillTarget.SingleAllied)
        {
            return false;
        }

        //doublebuffs
        if (skill.mBuffs.Length > 0)
        {
            // CheckSensicalBuffTarget reads locals.Targets, so the candidates are swapped in
            // temporarily and the previous value is restored afterwards.
            Encounter _storedTargets = locals.Targets;
            locals.Targets = targets;
            bool _sensical = CheckSensicalBuffTarget(skill);
            locals.Targets = _storedTargets;
            if (!_sensical)
            {
                return false;
            }
        }
        
        //wont heal equal or above max
        if (skill.mAICategory == SkillActive.AICategory.Support)
        {
            // Writes the lowest-HP target into locals.Targets.mFighters, which changes whatever
            // Encounter locals.Targets refers to. The skill is rejected if that target's current
            // HP equals CalculateMaxHP(true).
            TargetLowestHPMember(targets);
            if (locals.Targets.mFighters[0].GetCurrentHP() == locals.Targets.mFighters[0].CalculateMaxHP(true))
            {
                if (myCombatant.debugAI)
                {
                    Debug.Log(transform.root.GetComponent<Combatant>().mCombatantID + " wants to heal " + locals.Targets.mFighters[0].mCombatantID + " but their HP is already full. Oh well");
                }
                return false;
            }
        }
        
        
        // Ammo and mana are checked only when the title is not GameTitle.DeadAge.
        if (TitleManager.gameTitle != TitleManager.GameTitle.DeadAge) //Dead Age cannot use Ammo or Mana
        {
            Ammunition ammo = null;
            // The pattern check leaves ammo null when the slot holds something other than
            // Ammunition. A skill that needs ammo then fails.
            if (myCombatant.mEquipment.AmmoSlot is Ammunition) // ammoslot can have various types
            {
                ammo = (Ammunition)myCombatant.mEquipment.AmmoSlot;
            }

            //Missing ammo
            if (ammo == null && skill.mNeededAmmo > 0)
            {
                return false;
            }
            //just too few ammo
            if (ammo != null && skill.mNeededAmmo > ammo.Amount)
            {
                return false;
            }

            //not enough mana for skill
            if (skill.mNeededMana > myCombatant.GetMana())
            {
                return false;
            }
        }

        //Affected team doesnt fit
        foreach (Combatant victim in targets.mFighters)
        {
            // One target rejected by the skill's targetSelector fails the whole skill.
            if (!skill.targetSelector.AllowAttack(victim, skill))
            {
                return false;
            }
        }


        return true;
    }

    /// <summary>
	/// Checks sensical buff target. 
    /// 
    /// No Use in rebuffing a target. Checks if the targets are ported to locals.Targets.mFighters as Array 
    /// or to locals.Target as single!!!
	/// </summary>
	/// <returns><c>true</c>, if sensical buff target was checked, <c>false</c> otherwise.</returns>
    /// <param name="skill">Skill.</param>
    private bool CheckSensicalBuffTarget(SkillActive skill)
    {
        BuffManager bManager = cManager.transform.parent.GetComponent<ManagerSama>().buffManager;
        BuffBase[] buffs;

        // With a single locals.Target, any current General buff sharing an ID with one of the
        // skill's buffs blocks it.
        if (locals.Target != null)//single
        {
            buffs = bManager.GetBuffsByTarget<BuffBase>(locals.Target, BuffBase.BuffBehaviour.General);
            foreach (BuffBase _buff in buffs)
            {
                foreach (BuffBase test in skill.mBuffs)
                {
                    if (_buff.mBuffID == test.mBuffID)
                    {
                        return false;
                    }
                }
            }
        }
        else//multiple
        {
            // _counter counts matching buff-ID pairs, not distinct targets. The skill is blocked
            // only when that count equals the number of targets; for example, 2 matches among 3
            // targets still allow it.
            int _counter = 0;
            foreach (Combatant _victims in locals.Targets.mFighters)
            {
                buffs = bManager.GetBuffsByTarget<BuffBase>(_victims, BuffBase.BuffBehaviour.General);
                foreach (BuffBase _buff in buffs)
                {
                    foreach (BuffBase test in skill.mBuffs)
                    {
                        if (_buff.mBuffID == test.mBuffID)
                        {
                            _counter++;
                        }
                    }
                }
            }
            if (_counter == locals.Targets.mFighters.Length)
            {
                return false;
            }
        }
            
        return true;
    }

    /// <summary>
    /// Picks the lowest-HP target and stores it as the only entry of locals.Targets, which must
    /// already exist.
    /// </summary>
    private void TargetLowestHPMember(Encounter targets)
    {
        Combatant _lowest;

        //order
        List<Combatant> tempOverlord = new List<Combatant>(targets.mFighters);
        // Bubble sort by current HP, lowest first, on a copy, so targets.mFighters keeps its
        // order.
        for (int x = 0; x < tempOverlord.Count - 1; x++)
        {
            for (int y = 0; y < tempOverlord.Count - (1 + x); y++)
            {
                if (tempOverlord[y].GetCurrentHP() > tempOverlord[y + 1].GetCurrentHP())
                {
                    Combatant z = tempOverlord[y];
                    tempOverlord[y] = tempOverlord[y + 1];
                    tempOverlord[y + 1] = z;
                }
            }
        }

        _lowest = tempOverlord[0];

        // if the lowest is self, take the next lowest
        if (_lowest == myCombatant && tempOverlord.Count > 1)
        {
            _lowest = tempOverlord[1];
        }

        if (myCombatant.debugAI)
        {
            LogAI(myCombatant.mCombatantID + " is targeting " + _lowest.mCombatantID + " because it has the lowest HP");
        }

        //put him in target
        locals.Targets.mFighters = new Combatant[1];
        locals.Targets.mFighters[0] = _lowest;
        Debug.Log("TargetLowestMember() is writing " + _lowest.mCombatantID + " to locals.Targets");
    }




    /// <summary>
    /// Stores only the skill; the event is finished later by a SetLocalTarget overload.
    /// </summary>
    public void SetLocalSkill(SkillActive skill)
    {
        locals.Skill = skill;

    }

    /// <summary>
    /// Stores the manually selected targets into localVariables & and sets the SequentialEvent to FinishHim and DeadAgeCombatHUD to invisible
    /// </summary>
    /// <param name="targets"></param>
    public void SetLocalTarget(Encounter targets)
    {
        if (myCombatant.debugAI)
        {
            Debug.Log("Setting " + targets.mFighters[0].name + " & co as local targets");
        }
        
        // Locals are written before FinishHim so that they are set when the event completes.
        locals.Targets = targets;
        locals.SetVariable("attack", "go");
        combatGUI.Visible(false);
        GetComponent<SequentialEvent>().FinishHim();
    }

    /// <summary>
    /// Stores the manually selected targets into localVariables & and sets the SequentialEvent to FinishHim and DeadAgeCombatHUD to invisible
    /// </summary>
    /// <param name="target"></param>
    public void SetLocalTarget(Combatant target)
    {
        // A new Encounter is built so that the previous Targets object is not modified.
        locals.Targets = new Encounter();
        locals.Targets.mFighters = new Combatant[1];
        
        if (myCombatant.debugAI)
        {
            Debug.Log("Assigning " + target + " to locals.Targets");
        }
        locals.Targets.mFighters[0] = target;
        
        locals.SetVariable("attack", "go");
        combatGUI.Visible(false);
        GetComponent<SequentialEvent>().FinishHim();
    }

    /// <summary>
    /// Simple cooldown management. Counts up cooldowns until they reach their maximum
    /// </summary>
    public void UpdateSkillCooldowns()
    {
        // Raises each cooldown counter by one per call, stopping at the skill's cooldown. A
        // cooldown of 2 goes from 0 to 1 to 2 and then stays at 2. Skills with cooldown 0 are
        // skipped.
        List<SkillActive> list = cManager.transform.parent.GetComponent<ManagerSama>().characterManager.GetActiveSkills(myCombatant);

        foreach (SkillActive skill in list)
        {
            if(skill.cooldown > 0) // has a cooldown
            {
                if(skill.CooldownCounter < skill.cooldown) //cooldown is not yet full
                {
                    skill.CooldownCounter += 1; //increase cooldown
                }
            }
        }
    }

    bool IsProvoked()
    {
        BuffManager bManager = cManager.transform.parent.GetComponent<ManagerSama>().buffManager;
        // Looks for the first General buff on the caster that has mForceAttackOnCaster set. As a
        // side effect, locals.Targets becomes a new Encounter holding that buff's caster.
        BuffBase[] buffs = bManager.GetBuffsByTarget<BuffBase>(myCombatant, BuffBase.BuffBehaviour.General);
        foreach (BuffBase buff in buffs)
        {
            if (buff.mForceAttackOnCaster)
            {
                locals.Targets = new Encounter(new Combatant[] { buff.Caster });
                Debug.Log("Provokation found with caster: " + buff.Caster);
                return true;
            }
        }
        return false;
    }
	
	private void ShowBadGuyCombatHUD()
	{
		// Hides the shared HUD and lets OnGUI draw its own list instead.
		DeadAgeCombatHUD.Instance.Visible(false);
		showBadGuyHUD = true;
	}

    void OnGUI()
    {
    	if (showBadGuyHUD)
    	{
    		// The area covers the right fifth of the screen starting 50 pixels down; at 1920
    		// pixels wide it starts at x 1536 and is 384 wide.
    		GUILayout.BeginArea(new Rect(Screen.width - Screen.width / 5, 50, Screen.width / 5, Screen.height));
        	GUILayout.BeginVertical("box");
			
    		foreach (CombatantTalentAB talent in myCombatant.mTalents)
    		{
    			GUILayout.Label(talent.mTalentID);
    			foreach (SkillActive skill in talent.mSkills)
    			{
    				if (GUILayout.Button(skill.mSkillID))
    				{
    					Combatant badGuy = DeadAgeCombatHUD.Instance.WhosTurnIsIt;
    					// The click writes into the LocalVariables on the "CombatAction(Clone)"
    					// child of the combatant whose turn the HUD reports. The skill is looked
    					// up by ID on myCombatant.
    					LocalVariables mLocals = badGuy.transform.FindChild("CombatAction(Clone)").GetComponent<LocalVariables>();
    					mLocals.Skill = myCombatant.FindSkillByID(skill.mSkillID);
    					
    					Encounter mTargets = new Encounter();
    					mTargets.mFighters = new Combatant[1];
    					// The target is always the first good guy, so goodGuys must not be empty.
    					mTargets.mFighters[0] = ZombieManager.GetInstance().combatManager.goodGuys[0];
    					mLocals.Targets = mTargets;
    					
    					GetComponent<SequentialEvent>().FinishHim();
    					// This branch sets "attack" to "go" in the GlobalVariables on gameManager,
    					// not in the local variables.
    					ZombieManager.GetInstance().gameManager.GetComponent<GlobalVariables>().SetVariable("attack", "go");
    				}
    			}
    		}
			
			GUILayout.EndVertical();
			GUILayout.EndArea();
    	}
    }
}
