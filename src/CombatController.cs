/*
 * Drives one combatant's turn and its reactions to incoming hits. StartTurn runs the
 * start-of-action buffs and then arms waitForIdle. Update polls the animator and, once the
 * combatant is idle, calls DecideAction, which shows a player menu or lets the AI pick a skill for
 * DoAction. DoAction plays the attack, rolls the hit, charges costs and makes each target schedule
 * its hits through GetHit, whose Wait timers and hitList stay in step so NextHit applies them in
 * time order. After the longest hit delay, Update waits for idle again and, with a skill set,
 * calls EndTurn, whose end-of-action buffs queue the combat manager's EndTurn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// GetComponent&lt;CombatAI&gt; in Start relies on Unity keeping the required CombatAI on the same
/// GameObject.
/// </summary>
[RequireComponent(typeof(CombatAI))]
public class CombatController : MonoBehaviour
{
	/// <summary>
	/// Taken from the root transform in Start when it has not been assigned or injected before the
	/// turn starts.
	/// </summary>
	public Combatant myCombatant;
	/// <summary>
	/// Damage from this combatant's last DoAction; a miss stores a Damage with Missed set rather
	/// than null.
	/// </summary>
	public Damage damage;
	/// <summary>
	/// Cleared at turn start, so Update treats a non-null skill as proof that the action already
	/// happened and ends the turn instead of deciding again.
	/// </summary>
	public SkillActive skill;
	/// <summary>
	/// Targets that DoAction hands to the attack and hit animations; set by SetTarget or the
	/// bad-guy menu and cleared at turn start.
	/// </summary>
	public Encounter target;
	CombatAI ai;
	/// <summary>
	/// One logger shared by every instance; the Log overloads forward to its Info level, one of
	/// them with a Unity object as context.
	/// </summary>
	public static Logger LOG = Logger.GetLogger(typeof(CombatController));

	public static void Log(object message, Object context)
	{
		LOG.Info(message, context);
	}

	public static void Log(object message)
	{
		LOG.Info(message);
	}

	/// <summary>
	/// Pending delayed calls, kept ordered by remaining time by Wait and advanced in Update.
	/// </summary>
	List<Timer> timerList;
	/// <summary>
	/// Queued hits waiting for their NextHit timer; their order must match the order of NextHit
	/// entries in timerList, which GetHit keeps by inserting at the index Wait returns.
	/// </summary>
	List<IncomingHit> hitList;
	/// <summary>
	/// Set by WaitForIdle; Update then polls every frame until the animator reaches an idle state.
	/// </summary>
	bool waitForIdle;
	/// <summary>
	/// Two-step menu state for a controllable bad guy: first the skill list, then the target list
	/// drawn in OnGUI.
	/// </summary>
	bool showBadGuyHUD;
	bool showBadGuyTargetHUD;

	/// <summary>
	/// Can be called before Unity has run Start; running Start early fills in ai, and because Start
	/// only assigns fields that are still null, a later engine call keeps what was set.
	/// </summary>
	public CombatAI GetAI ()
	{
		if(ai == null)
		{
			Start();
		}
		return ai;
	}

	void Start()
	{
		if(myCombatant == null)
		{
			myCombatant = transform.root.GetComponent<Combatant>();
		}
		if(ai == null)
			ai = GetComponent<CombatAI>();
		// Created lazily here because Update, Wait and GetHit all assume both lists exist.
		if(timerList == null)
			timerList = new List<Timer>();
		if(hitList == null)
			hitList = new List<IncomingHit>();
	}

	void Update()
	{
		// While the manager flags an exception, timers and turn polling are frozen entirely.
		if(ZombieManager.exception)
			return;
		// Finished timers are collected and removed after the loop so removal does not shift
		// indices mid-iteration.
		List<Timer> beDone = new List<Timer>();
		for(int i = 0;i < timerList.Count;i++)
		{
			// A timer counts up by frame time and fires on the first frame where it has already
			// reached its target, so it runs at the earliest one frame after crossing it.
			if(timerList[i].time < timerList[i].target)
			{
				timerList[i].time += Time.deltaTime;
			}
			else
			{
				timerList[i].method();
				beDone.Add(timerList[i]);
			}
		}
		
		for(int i = 0;i < beDone.Count;i++)
		{
			timerList.Remove(beDone[i]);
		}

		if(waitForIdle)
		{
			// A dead combatant, or one in a nonzero buff state (the same value DecideAction writes
			// to the animator's State), goes straight to EndTurn.
			if(myCombatant.GetCurrentHP() <= 0 || ZombieManager.GetInstance().buffManager.GetCombatantState(myCombatant) > 0)
			{
				EndTurn();
				waitForIdle = false;
			}
			else if(skill != null)
			{
				// Reaching idle with a skill set means the attack has played out, so the turn
				// ends.
				if(myCombatant.GetAnimator().GetCurrentAnimatorStateInfo(0).IsTag("Idle") || myCombatant.GetAnimator().GetCurrentAnimatorStateInfo(0).IsTag("Idle2") || HasAlternativeIdle())
				{
					EndTurn();
					waitForIdle = false;
				}
			}
			else
			{
				// With no skill yet, the first idle after StartTurn hands control to DecideAction;
				// every acting branch clears waitForIdle so each idle is consumed once.
				if(myCombatant.GetAnimator().GetCurrentAnimatorStateInfo(0).IsTag("Idle") || myCombatant.GetAnimator().GetCurrentAnimatorStateInfo(0).IsTag("Idle2") || HasAlternativeIdle())
				{
					DecideAction();
					waitForIdle = false;
				}
			}
		}
	}

	/// <summary>
	/// Besides the Idle and Idle2 tagged states, a raised Guard or Geladen bool on the animator
	/// also counts as idle, so those poses do not stall the turn.
	/// </summary>
	bool HasAlternativeIdle()
	{
		if(myCombatant.GetAnimator().GetBool("Guard"))
			return true;
		if(myCombatant.GetAnimator().GetBool("Geladen"))
			return true;
		return false;
	}

	/// <summary>
	/// Callback type for Wait timers.
	/// </summary>
	public delegate void Function();
	/// <summary>
	/// Inserts a timer before the first one with more time left than sec, keeping timerList sorted
	/// by remaining time. For NextHit timers it returns instead how many NextHit timers have less
	/// time left, which is the slot the matching hit must take in hitList. Example: NextHit timers
	/// with 0.2 s and 0.5 s left plus a new 0.3 s one give index 1.
	/// </summary>
	int Wait(float sec, Function method)
	{
		int theIndex = timerList.Count;
		if(timerList.Count == 0)
		{
			timerList.Add(new Timer(sec, method));
		}
		else
		{
			for(int index = 0;index < timerList.Count; index++)
			{
				if(timerList[index].target - timerList[index].time > sec)
				{
					theIndex = index;
					break;
				}
			}
			
			timerList.Insert(theIndex, new Timer(sec, method));
			// Delegate equality here matches the NextHit method of this same instance, which is
			// what GetHit passes.
			if(method == NextHit)
			{
				theIndex = 0;
				for(int i = 0;i < timerList.Count;i++)
				{
					if(timerList[i].target - timerList[i].time < sec && timerList[i].method == NextHit)
					{
						theIndex++;
						continue;
					}
				}
			}
		}
		
		return theIndex;
	}
	/// <summary>
	/// Arms the idle poll in Update; DoAction also uses it as a timer callback.
	/// </summary>
	void WaitForIdle()
	{
		waitForIdle = true;
	}


	/// <summary>
	/// Runs the turn setup as a coroutine so buff effects can take real time before the combatant
	/// acts.
	/// </summary>
	public void StartTurn()
	{
		StartCoroutine(CoStartTurn());
	}
	
	IEnumerator CoStartTurn()
	{
		if ((myCombatant == null) || (timerList == null))
		{
			Start();
			//	ugh ... allies / subgroups sometimes get combatants injected at runtime.  /me bridles. stuipid unity and its no-contructors.
		}
		// Clearing skill and target makes the next idle in Update lead to DecideAction rather than
		// EndTurn.
		target = null;
		skill = null;
		
		// Clears Hit1 and Hit2 triggers left set by earlier hits, so no stale hit reaction plays
		// when this turn begins.
		myCombatant.GetAnimator().ResetTrigger("Hit1");
		myCombatant.GetAnimator().ResetTrigger("Hit2");
		
		// Waits until every start-of-action buff has finished, one after another, before the short
		// pause and the idle poll.
		yield return StartCoroutine(AllBuffBeginActions());
		
		yield return new WaitForSeconds(0.1f);
		
		WaitForIdle();
		
		yield return null;
	}
	
	/// <summary>
	/// noBuffs skips the end-of-action buffs and with them the delayed call to the combat manager's
	/// EndTurn, which only AllBuffEndActions queues. Afterwards it restores the guard pose, turns
	/// the model back to its side's direction and re-equips the ranged weapon, or the melee one
	/// when no ranged weapon is slotted.
	/// </summary>
	public void EndTurn(bool noBuffs = false)
	{
		if(!noBuffs)
		{
			BuffCheckEnd();
		}
		
		// Guard is set again here because TriggerAttackAnimation clears it for most attacks.
		if(ZombieManager.GetInstance().buffManager.HasGuardBuff(myCombatant))
			myCombatant.GetAnimator().SetBool("Guard", true);
		
		ZombieCombatant z = transform.root.GetComponent<ZombieCombatant>();
		
		// RotateModel takes a point to face: one unit left of the model for good guys, one unit
		// right for everyone else.
		Vector3 old = z.GetMyModel.position;
		if(z.alignment == Combatant.Alignment.goodGuy)
			z.RotateModel (old + Vector3.left);
		else
			z.RotateModel (old + Vector3.right);

		if (z.mEquipment.WeaponSlot != null)
		{
			z.EquipWeaponByAmmo (z.mEquipment.WeaponSlot.weaponType);
		}
		else if (z.mEquipment.Melee != null)
		{
			z.EquipWeaponByAmmo (z.mEquipment.Melee.weaponType);
		}
	}

	/// <summary>
	/// Chooses how the turn proceeds once the combatant is idle: skip when dead or held by a buff
	/// state, otherwise hand over to the player HUD, the bad-guy menu or the AI.
	/// </summary>
	public void DecideAction()
	{
		if(myCombatant.GetCurrentHP() <= 0)
		{
			// A dead combatant ends without running end-of-action buffs.
			EndTurn(true);
			return;
		}

		int action = ZombieManager.GetInstance().buffManager.GetCombatantState(myCombatant);
		// The buff state drives the animator's State parameter; any nonzero value ends the turn
		// and discards a pending forced skill.
		myCombatant.GetAnimator().SetInteger("State", action);
		if(action != 0)
		{
			myCombatant.forceSkill = null;
			myCombatant.ForceSkillTarget = null;
			EndTurn();
			return;
		}

		// The HUD is hidden first and only shown again below for a good-guy player turn.
		DeadAgeCombatHUD.Instance.Visible(false);
		
		if(myCombatant.isControllable)
		{
			// A forced skill overrides player control: the AI is asked for the skill and the
			// forced values are cleared after the pick, so they apply to this one turn only.
			if(myCombatant.forceSkill != null)
			{
				SetSkill(ai.AIPickASkill(myCombatant));
				myCombatant.forceSkill = null;
				myCombatant.ForceSkillTarget = null;
				if(skill != null)
				{
					DoAction();
				}
			}
			else if(myCombatant.alignment == Combatant.Alignment.goodGuy)
			{
				// The turn then waits on the HUD; skill stays null and waitForIdle is already
				// cleared, so Update does not act again on its own.
				DeadAgeCombatHUD.Instance.WhosTurnIsIt = myCombatant;
				DeadAgeCombatHUD.Instance.Visible(true);
			}
			else
			{
				//	ugh ... badguy-players.
				ShowBadGuyCombatHUD();
			}
		}
		else
		{
			// AI-driven turn; no action is taken when the AI returns no skill.
			SetSkill(ai.AIPickASkill(myCombatant));
			myCombatant.forceSkill = null;
			myCombatant.ForceSkillTarget = null;
			
			if (skill != null)
			{
				DoAction();
			}
		}
	}
	/// <summary>
	/// Preconditions: skill and target are set and the skill carries an sdFX, whose hitDelay array
	/// sets the hit timing. The roll uses Random.Range(0, 100), an integer from 0 to 99, so
	/// hitChance 75 hits on 0..74 (75%), 100 or more always hits and 0 or less never does. A miss
	/// still goes through TriggerHitAnimation with a Damage marked Missed.
	/// </summary>
	public void DoAction()
	{
		sdFX theFX = skill.GetComponent<sdFX>();
		
		TriggerAttackAnimation(myCombatant, target, skill.animationTrigger, skill);
		// Only non-standard skills show their localized name as a grey floater.
		if (!SkillIsStandardAttack(skill))
		{
			ZombieManager.GetInstance().combatManager.DoATextFloater(myCombatant, Color.grey, Localization.Get(skill.mSkillID));
		}

		theFX.FireInTheHole(false, 5);
		if(Random.Range(0,100) < skill.hitChance)
		{
			damage = ZombieManager.GetInstance().combatManager.DoDamage(skill, myCombatant, target);
			// Self buffs are applied only when the attack hits.
			foreach(BuffBase bb in skill.selfBuffs)
			{
				ZombieManager.GetInstance ().buffManager.InstantiateBuff (bb, myCombatant, myCombatant, skill);
			}
		}
		else
		{
			damage = new Damage();
			damage.Missed = true;
			damage.Attacker = myCombatant;
			ZombieManager.GetInstance().combatManager.DoAText2Floater(myCombatant, Color.yellow, Localization.Get("Skill_Miss"));
		}

		TriggerHitAnimation(target, theFX, damage);
		
		// The turn resumes after the longest hit delay plus 0.5 s; hitDelay {0.2, 0.6, 0.4} gives
		// WaitForIdle after 1.1 s, after which Update ends the turn because skill is set.
		float maxTime = 0;
		for(int i = 0;i < theFX.hitDelay.Length;i++)
		{
			if(theFX.hitDelay[i] > maxTime)
				maxTime = theFX.hitDelay[i];
		}
		
		// Costs are charged whether the attack hit or missed.
		skill.CooldownCounter = 0;
		myCombatant.AdjustMana(-skill.mNeededMana);
		myCombatant.IncreaseStamina(-skill.stamina, false);
		
		Ammunition myAmmo = null;
		// Only an Ammunition in the ammo slot is charged, and the slot is emptied once its amount
		// reaches zero or below.
		if (myCombatant.mEquipment.AmmoSlot is Ammunition)
		{
			myAmmo = (Ammunition)myCombatant.mEquipment.AmmoSlot;
		}
		
		if (myAmmo != null)
		{
			myAmmo.Amount -= skill.mNeededAmmo;
			if (myAmmo.Amount <= 0)
			{
				myCombatant.mEquipment.AmmoSlot = null;
			}
		}
		
		TrapMun mun = null;
		if (myCombatant.mEquipment.TechSlot is TrapMun)
		{
			mun = (TrapMun)myCombatant.mEquipment.TechSlot;
		}
		
		// Trap and medical charges apply only when the skill needs more than zero, and they empty
		// their slots the same way.
		if (mun != null && skill.mNeededTrapAmmoQuali > 0)
		{
			mun.currentAmount -= skill.mNeededTrapAmmoQuali;
			if (mun.currentAmount <= 0)
			{
				myCombatant.mEquipment.TechSlot = null;
			}
		}
		
		MedicalMun med = null;
		if (myCombatant.mEquipment.SaniSlot is MedicalMun)
		{
			med = (MedicalMun)myCombatant.mEquipment.SaniSlot;
		}
		
		if (med != null && skill.mNeededMedicAmmoQuali > 0)
		{
			med.currentAmount -= skill.mNeededMedicAmmoQuali;
			if (med.currentAmount <= 0)
			{
				myCombatant.mEquipment.SaniSlot = null;
			}
		}
		
		Wait(maxTime + 0.5f,WaitForIdle);
	}
	/// <summary>
	/// Queues a hit to land after delay; the index from Wait keeps hitList in the order the NextHit
	/// timers will fire, so each NextHit pops the hit that belongs to it.
	/// </summary>
	public void GetHit(float delay, Damage dmg, BuffOnRecDmg counter)
	{
		int index = Wait(delay, NextHit);
		hitList.Insert(index, new IncomingHit(dmg, counter, string.Empty));
	}
	/// <summary>
	/// Applies a hit at once with no counter buff; prop counters use this path.
	/// </summary>
	public void GetHit(Damage dmg)
	{
		DoHitAnimation(myCombatant, dmg, null);
	}

	public void SetSkill(SkillActive s)
	{
		skill = s;
	}

	public void SetTarget(Encounter t)
	{
		target = t;
	}
		
	void AfterAttack()
	{
	}

	/// <summary>
	/// These standard attack IDs get no skill-name floater in DoAction.
	/// </summary>
	bool SkillIsStandardAttack(SkillActive skill)
	{
		if(skill.mSkillID == "Skill_Angriff" || skill.mSkillID == "Skill_Pistol" || 
		   skill.mSkillID == "Skill_Rifle" || skill.mSkillID == "Skill_Shotgun")
		{
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// For the DeadAge title, melee triggers show the melee weapon and all other triggers the
	/// ranged one, or none when that slot is empty; hideWeapon skills then hide it. The attacker
	/// faces one target, picked at random when there are several, and does not turn when that
	/// target is itself or the skill has dontRotate.
	/// </summary>
	void TriggerAttackAnimation(Combatant dude, Encounter targets, string trigger, SkillActive skill = null)
	{
		Log (dude.mCombatantID + " is passing the attack trigger '" + trigger + "'");
		if (TitleManager.gameTitle == TitleManager.GameTitle.DeadAge)
		{
			var z = dude.GetComponent<ZombieCombatant>();
			
			if (trigger == "Melee_Attack" || trigger == "Melee_Spec1" || trigger == "Melee_Spec2" || trigger == "Melee_Spec3" || trigger == "Melee_Spec4")
			{
				if (z.mEquipment.Melee != null)
				{
					z.EquipWeaponByAmmo (z.mEquipment.Melee.weaponType);
				}
				else
				{
					z.EquipWeaponByAmmo (GuiList.WeaponType.none);
				}
			}
			else
			{
				if (z.mEquipment.WeaponSlot != null)
				{
					z.EquipWeaponByAmmo (z.mEquipment.WeaponSlot.weaponType);
				}
				else
				{
					z.EquipWeaponByAmmo (GuiList.WeaponType.none);
				}
			}
			
			if (skill != null && skill.hideWeapon)
				z.HideWeapon();
		}
		
		// One fighter gives index 0; three fighters give Random.Range(0, 3), that is 0, 1 or 2.
		var newTarget = targets.mFighters.Length > 1 ? UnityEngine.Random.Range(0, targets.mFighters.Length) : 0;
		if (targets.mFighters[newTarget] != dude)
		{
			// Both attacker and target are cast to ZombieCombatant here, so rotation needs that
			// type on each.
			if (skill == null || skill.dontRotate == false)
				((ZombieCombatant)dude).RotateModel(((ZombieCombatant)targets.mFighters[newTarget]).GetMyModel.position);
		}
		
		// Any trigger other than the two basic attacks drops the guard pose; EndTurn sets it again
		// while the guard buff lasts.
		if(ZombieManager.GetInstance().buffManager.HasGuardBuff(dude)&& trigger != "Attack_Norm" && trigger != "Melee_Attack")
			dude.GetAnimator().SetBool("Guard", false);
		
		if(!dude.GetAnimator())
		{
			Debug.Log(dude.name + " does not appear to have an animator");
		}
		else
		{
			dude.GetAnimator().SetTrigger(trigger);
		}
		// Fires every sdFX component on the skill, not only the first.
		if (skill != null && skill.GetComponent<sdFX>()!= null)
		{
			foreach (var item in skill.GetComponents<sdFX>())
			{
				item.FireInTheHole(false, 5);
			}
		}
	}
	
	/// <summary>
	/// Makes each target schedule its hits through GetHit. A counter buff is attached only when the
	/// target has a receive-damage buff matching the skill's attack type (melee, psi or ranged),
	/// and in the multi-hit paths only while counter is 0, so only the first scheduled hit can
	/// carry a counter.
	/// </summary>
	void TriggerHitAnimation(Encounter dudes, sdFX skillFX, Damage theDmg)
	{
		int hitDelayLength;
		// Without an FX the attack counts as a single hit.
		if (skillFX != null)
		{
			hitDelayLength = skillFX.hitDelay.Length;
		}
		else
		{
			hitDelayLength = 1;
		}
		
		int counter = 0;
		BuffOnRecDmg theCounter = null;
		
		if (hitDelayLength > 1)
		{
			// SERIES OF HITS
			List<Combatant> hitList = new List<Combatant>();
			while (counter < hitDelayLength)
			{
				// Random-hit skills pick a fresh random target for each hit delay, so the same
				// fighter can be hit several times.
				if (theDmg.Skill != null && theDmg.Skill.mRandomHits)
				{
					var tmpCombatant = dudes.mFighters[UnityEngine.Random.Range(0, dudes.mFighters.Length)];
					theCounter = null;
					foreach (var bdoRD in ZombieManager.GetInstance().buffManager.GetBuffsByTarget<BuffOnRecDmg>(tmpCombatant, BuffBase.BuffBehaviour.OnRecDmg))
					{
						//	chk skill for type cause we might get cheated on
						if (skillFX.GetComponent<SkillActive>() != null &&
						    ((bdoRD.mCounterOnMelee && (skillFX.GetComponent<SkillActive>().mAttackType == SkillActive.AttackType.Melee))
						 || (bdoRD.mCounterOnPsi && (skillFX.GetComponent<SkillActive>().mAttackType == SkillActive.AttackType.Psi))
						 || (bdoRD.mCounterOnRanged && (skillFX.GetComponent<SkillActive>().mAttackType == SkillActive.AttackType.Ranged))))
						{
							if (counter == 0)
							{
								theCounter = bdoRD;
							}
						}
					}
					
					float delay = 0.6f;
					if (skillFX.hitDelay.Length > counter)
					{
						delay = skillFX.hitDelay[counter];
					}
					
					
					// Each hit gets its own Damage copy; repeat hits on a fighter already hit
					// clear firstHitFrame, which in DoHitAnimation stops the skill's buffs and
					// counters from applying again.
					Damage dmgOneMoreFrame = theDmg.CloneCopy();
					if (hitList.Contains(tmpCombatant))
					{
						dmgOneMoreFrame.firstHitFrame = false;
					}
					
					tmpCombatant.GetCombatController().GetHit(delay, dmgOneMoreFrame, theCounter);
					
					if (!hitList.Contains(tmpCombatant))
					{
						hitList.Add (tmpCombatant);
					}
					
					counter++;
				}
				else
				{
					
					// Every fighter is hit in turn, each taking the next delay, and the pass
					// repeats until counter reaches the number of delays; the foreach always
					// finishes its pass, so counter can run past the array and the 0.6 s default
					// covers it. Example: two fighters and three delays give A delay[0], B
					// delay[1], A delay[2], B 0.6.
					foreach(Combatant c in dudes.mFighters)
					{
						theCounter = null;
						foreach(BuffOnRecDmg bdoRD in ZombieManager.GetInstance().buffManager.GetBuffsByTarget<BuffOnRecDmg>(c, BuffBase.BuffBehaviour.OnRecDmg))
						{
							//	chk skill for type cause we might get cheated on
							if (skillFX.GetComponent<SkillActive>() != null &&
							    ((bdoRD.mCounterOnMelee && (skillFX.GetComponent<SkillActive>().mAttackType == SkillActive.AttackType.Melee)) 
							 || (bdoRD.mCounterOnPsi && (skillFX.GetComponent<SkillActive>().mAttackType == SkillActive.AttackType.Psi)) 
							 || (bdoRD.mCounterOnRanged && (skillFX.GetComponent<SkillActive>().mAttackType == SkillActive.AttackType.Ranged))))
							{
								if (counter == 0)
								{
									theCounter = bdoRD;
								}
							}
						}
						
						float delay = 0.6f;
						if (skillFX.hitDelay.Length > counter)
						{
							delay = skillFX.hitDelay[counter];
						}

						Damage dmgOneMoreFrame = theDmg.CloneCopy();
						if (hitList.Contains(c))
						{
							dmgOneMoreFrame.firstHitFrame = false;
						}
						
						c.GetCombatController().GetHit(delay, dmgOneMoreFrame, theCounter);
						
						if (!hitList.Contains(c))
						{
							hitList.Add (c);
						}
						
						
						counter++;
					}
				}
			}
		}
		else
		{
			// Single hit: every fighter gets the same Damage object and the first delay, as
			// counter stays 0; if several buffs match, the last one found is used.
			foreach(Combatant c in dudes.mFighters)
			{
				theCounter = null;
				foreach(BuffOnRecDmg bdoRD in ZombieManager.GetInstance().buffManager.GetBuffsByTarget<BuffOnRecDmg>(c, BuffBase.BuffBehaviour.OnRecDmg))
				{
					//	chk skill for type cause we might get cheated on
					if (skillFX.GetComponent<SkillActive>() != null &&
					    ((bdoRD.mCounterOnMelee && (skillFX.GetComponent<SkillActive>().mAttackType == SkillActive.AttackType.Melee)) 
					 || (bdoRD.mCounterOnPsi && (skillFX.GetComponent<SkillActive>().mAttackType == SkillActive.AttackType.Psi)) 
					 || (bdoRD.mCounterOnRanged && (skillFX.GetComponent<SkillActive>().mAttackType == SkillActive.AttackType.Ranged))))
					{
						theCounter = bdoRD;
					}
				}
				float delay = 0.6f;
				// An FX with an empty hitDelay array falls back to 0.6 s.
				if (skillFX != null && hitDelayLength > 0)
				{
					delay = skillFX.hitDelay[counter];
				}
				c.GetCombatController().GetHit(delay, theDmg, theCounter);
			}
		}
	}
	
	/// <summary>
	/// Applies one hit to dude, which is myCombatant because both NextHit and GetHit(Damage) pass
	/// it. Healing goes straight to TakeHealing; positive physical plus psi damage is first
	/// reshaped by the attacker's deal-damage buffs, then by the victim's receive-damage buffs,
	/// before TakeDamage returns hitIndex.
	/// </summary>
	void DoHitAnimation(Combatant dude, Damage dmg, BuffOnRecDmg counter)
	{
		bool hasTakenDamage = false;
		// Stays {0, 0} when no damage is taken, so the buff roll below then uses the normal
		// chance.
		float[] hitIndex = new float[2];
		if (dmg.HealAmount > 0)
		{
			ZombieManager.GetInstance().combatManager.TakeHealing(dmg, dude);
		}
		else
		{
			hasTakenDamage = true;
		}
		
		if (dude.GetCurrentHP() > 0)
		{
			if (dmg.HealAmount > 0)
			{
			}
			else if(dmg.PhysicalDamage + dmg.PsiDamage > 0)
			{
				dmg = BuffCheckDealDmg(dmg, dude);
				dmg = BuffCheckRecDmg(dmg, dude);
				hitIndex = ZombieManager.GetInstance().combatManager.TakeDamage(dmg, dude);
				ChooseDieAnimation(dude,dmg);
				if (dude.GetCurrentHP() > 0)
				{
					//	do some more randomization on the hit animation type
					int howMany = UnityEngine.Random.Range(1,3);
					if ((howMany == 1) && (dude.GetAnimator().GetBool("Hit2") == false))
					{
						dude.GetAnimator().SetTrigger("Hit1");
					}
					else if (dude.GetAnimator().GetBool("Hit1") == false)
					{
						dude.GetAnimator().SetTrigger("Hit2");
					}
					// The code reads hitIndex[1] as a hit class: SDFX[1] fires unless it is 1, and
					// SDFX[2], [3] or [4] fires for 0, 1 or 2. A combatant with too few SDFX
					// entries only logs an error.
					try
					{
						if (hitIndex[1] != 1)
							dude.SDFX[1].FireInTheHole(false, 5);
						if (hitIndex[1] == 0)
							dude.SDFX[2].FireInTheHole(false, 5);
						if (hitIndex[1] == 1)
							dude.SDFX[3].FireInTheHole(false, 5);
						if (hitIndex[1] == 2)
							dude.SDFX[4].FireInTheHole(false, 5);
					}
					catch
					{
						Debug.LogError(dude + " has no hit sdFX to fire");
					}
				}
				if (dude.GetCurrentHP() <= 0)
				{
					// The death effect fires only if the animator is not already in a Death-tagged
					// state.
					AnimatorStateInfo currentState = dude.GetAnimator().GetCurrentAnimatorStateInfo(0);
					if(!currentState.IsTag("Death"))
					{
						try
						{
							dude.SDFX[0].FireInTheHole(false, 5);
						}
						catch
						{
							Debug.LogWarning(dude + " has no Death sdFX to fire!");
						}
					}
				}
			}
			if (dmg.Skill != null)
			{
				// Skill buffs are rolled only on the first hit frame per target; blockable buffs
				// are skipped when hitIndex[1] is 1 and the critical chance is used when it is 2.
				// Random.Range(1, 101) yields 1 to 100, so a chance of 30 lands on 1..30 (30%) and
				// 100 always lands.
				if (dmg.Skill.mBuffs != null && dmg.firstHitFrame)
				{
					for(int i = 0;i < dmg.Skill.mBuffs.Length;i++)
					{
						if(hitIndex[1]==1 && dmg.Skill.mBuffs[i].blockable == true)
							continue;
						int chance = 100;
						if (hitIndex[1] == 2)
						{
							chance = dmg.skill.mBuffChanceOnCritical;
						}
						else
						{
							chance = dmg.skill.mBuffChanceOnNormal;
						}
						
						if(UnityEngine.Random.Range(1, 101) <= chance)
						{
							
							BuffBase built = ZombieManager.GetInstance().buffManager.InstantiateBuff(dmg.Skill.mBuffs[i], dmg.Attacker, dude, dmg.Skill);
							if (built != null && built.mForcedSkillOnDecay != null)
							{
								// A buff that forces a skill when it decays is aimed back at the
								// combatant it was applied to.
								built.ForcedSkillTarget = new Encounter(new Combatant[]{dude});
							}
						}
					}
				}
			}
		}
		
		// Counters need a counter buff, a living victim, opposing alignments and the first hit
		// frame, so an attack triggers at most one counter per target.
		if(counter != null && dude.GetCurrentHP() > 0 && dmg.Attacker.alignment != dude.alignment && dmg.firstHitFrame)
		{
			Damage counterDmg = ZombieManager.GetInstance().combatManager.DoCounterDamage(counter, dude);
			// A melee counter needs the victim in buff state 0; it schedules hits on the attacker
			// through TriggerHitAnimation and plays Melee_Attack.
			if(counterDmg.Type == SkillActive.AttackType.Melee && ZombieManager.GetInstance().buffManager.GetCombatantState(dude) == 0)
			{
				{
					counter.mCounterSDFX.specialTarget = dude;
					counter.mCounterSDFX.FireInTheHole(false, 5);
					
					TriggerHitAnimation(new Encounter(new Combatant[] {dmg.attacker}), counter.mCounterSDFX, counterDmg);

					TriggerAttackAnimation(dude, new Encounter(new Combatant[] {dmg.attacker}), "Melee_Attack", null);
				}
			}
			else if(counterDmg.Type == SkillActive.AttackType.Ranged && dude.mEquipment.WeaponSlot != null && ZombieManager.GetInstance().buffManager.GetCombatantState(dude) == 0)
			{
				// A ranged counter also needs a ranged weapon; only good guys are checked for and
				// charged mCounterAmmo, and the attack animation follows after a 0.3 s delay.
				Debug.Log ("countering ranged attack");
				
				Ammunition myAmmo = null;
				if (myCombatant.mEquipment.AmmoSlot is Ammunition)
				{
					myAmmo = (Ammunition)myCombatant.mEquipment.AmmoSlot;
				}
				
				if (myCombatant.alignment == Combatant.Alignment.goodGuy && (myAmmo == null || myAmmo.Amount < counter.mCounterAmmo))
				{
					Debug.Log("Not enough ammo for counter attack!");
					ZombieManager.GetInstance().combatManager.DoAText2Floater(myCombatant, Color.yellow, Localization.Get("NoAmmo"));
				}
				else
				{
					TriggerHitAnimation(new Encounter(new Combatant[] {dmg.attacker}), counter.mCounterSDFX, counterDmg);
					if (myCombatant.alignment == Combatant.Alignment.goodGuy)
					{
						
						myAmmo.Amount -= counter.mCounterAmmo;
					}
					base.StartCoroutine(DelayedCounter(dude, dmg, counter));
				}
			}
			else if(counterDmg.Type == SkillActive.AttackType.Prop)
			{
				Debug.Log ("Triggering hit animation through counter prop");
				TriggerPropCounter(dude, new Encounter(new Combatant[] {dmg.attacker}), counter.mCounterSDFX);
			}
			
			// Counter buffs carried by the incoming Damage are applied by the victim to the
			// attacker.
			if(dmg.counterBuffs != null)
			{
				foreach(BuffBase b in dmg.counterBuffs)
				{
					BuffBase built = ZombieManager.GetInstance().buffManager.InstantiateBuff(b, dude, dmg.Attacker, null);
				}
			}
		}
	}
	
	/// <summary>
	/// Plays the ranged counter's attack only if the countering combatant is still alive after the
	/// 0.3 s wait; its hits were already scheduled.
	/// </summary>
	IEnumerator DelayedCounter(Combatant dude, Damage dmg, BuffOnRecDmg counter)
	{
		yield return new WaitForSeconds(0.3f);
		if (dude.GetCurrentHP() > 0)
		{
			TriggerAttackAnimation(dude, new Encounter(new Combatant[] {dmg.attacker}), "Attack_Norm", null);
			counter.mCounterSDFX.specialTarget = dude; 
			counter.mCounterSDFX.FireInTheHole(false, 5);
		}
		yield return null;
	}
	
	/// <summary>
	/// For each attacker in dudes, every receive-damage buff on bruceLee that has an active prop
	/// deals an immediate Prop hit through GetHit(Damage), which carries no counter buff, so prop
	/// counters do not chain. Psi damage is the value CheckBuffOnAttribute returns for
	/// intelligence, scaled by mCounterPsiPercent: 20 at 50 gives 10. mTrapOnlyOnce buffs are
	/// destroyed after firing.
	/// </summary>
	void TriggerPropCounter(Combatant bruceLee, Encounter dudes, sdFX effect = null)
	{
		Debug.Log("TriggerPropCounter() called");
		Damage dmg = new Damage();
		
		foreach(Combatant c in dudes.mFighters)
		{
			foreach(BuffOnRecDmg bdoRD in ZombieManager.GetInstance().buffManager.GetBuffsByTarget<BuffOnRecDmg>(bruceLee, BuffBase.BuffBehaviour.OnRecDmg))
			{
				if (bdoRD.ActiveProp != null)
				{
					dmg.PsiDamage = ZombieManager.GetInstance().buffManager.CheckBuffOnAttribute(bruceLee, GuiList.Attribute.Attrib_Intelligence);
					dmg.PhysicalDamage *= (float)bdoRD.mCounterPhysPercent/100.0f;
					dmg.PsiDamage *= (float)bdoRD.mCounterPsiPercent/100.0f;
					dmg.Type = bdoRD.mCounterType;
					dmg.Attacker = c;
					dmg.Skill = null;
					dmg.Type = SkillActive.AttackType.Prop;
					c.GetCombatController().GetHit(dmg);
					bdoRD.PlayCounterParticle(bruceLee.GetComponent<ZombieCombatant>().GetMyModel.transform);
					if (effect != null)
					{
						Debug.Log (bdoRD.mBuffID+" is creating an SDFX");
						sdFX.CreateSDEffect(effect); 
					}
					
					if (bdoRD.mTrapOnlyOnce)
					{
						ZombieManager.GetInstance().buffManager.DestroyBuff(bdoRD);
					}
				} 
				else
				{
					Debug.Log (bdoRD.mBuffID+" has no active prop");
				}
			}
		}
	}
	
	/// <summary>
	/// Fired by a NextHit timer; pops the front of hitList, which the index from Wait keeps paired
	/// with the timer that just fired.
	/// </summary>
	void NextHit()
	{
		if(hitList.Count > 0)
		{
			DoHitAnimation(myCombatant, hitList[0].dmg, hitList[0].counter);
			hitList.RemoveAt(0);
		}
	}
	
	/// <summary>
	/// Runs the start-of-action buffs on their own, without the rest of StartTurn.
	/// </summary>
	public void BuffCheckBegin()
	{
		StartCoroutine (AllBuffBeginActions());
	}
	
	/// <summary>
	/// Runs each start-of-action buff only after the previous one has finished.
	/// </summary>
	IEnumerator AllBuffBeginActions()
	{
		foreach(BuffOnActionBegin b in ZombieManager.GetInstance().buffManager.GetBuffsByTarget<BuffOnActionBegin>(myCombatant, BuffBase.BuffBehaviour.OnActionBegin))
		{
			yield return StartCoroutine(SingleBuffBeginAction(b));
		}
		yield return null;
	}

	//	takes a single buff and processes it
	IEnumerator SingleBuffBeginAction(BuffOnActionBegin b)
	{
			// Waits the buff's ParticleDelay, then applies it only if the fight is still active,
			// not about to end and this combatant is alive, since any of these can change during
			// the wait.
			if (b.ParticleDelay > 0 )
			{
				yield return new WaitForSeconds(b.ParticleDelay);
			}
			else
			{
				yield return new WaitForSeconds(b.ParticleDelay);
			}
			if (b != null && ZombieManager.GetInstance().combatManager.FightEndInSight == false && ZombieManager.GetInstance().combatManager.FightActive && myCombatant.GetCurrentHP() > 0)
			{
				ZombieManager.GetInstance().buffManager.CheckBuffOnActionBegin(b);
			}
			yield return null;
	}
	
	public void BuffCheckEnd()
	{
		StartCoroutine (AllBuffEndActions());
	}
	
	/// <summary>
	/// After every end-of-action buff has run, the combat manager's EndTurn is queued 0.2 s later
	/// on this controller's timer list, so it depends on Update ticking here.
	/// </summary>
	IEnumerator AllBuffEndActions()
	{
		foreach(BuffOnActionEnd b in ZombieManager.GetInstance().buffManager.GetBuffsByTarget<BuffOnActionEnd>(myCombatant, BuffBase.BuffBehaviour.OnActionEnd))
		{
			yield return StartCoroutine(SingleBuffEndAction(b));
		}
		
		Wait(0.2f, ZombieManager.GetInstance().combatManager.EndTurn);
		yield return null;
	}

	IEnumerator SingleBuffEndAction(BuffOnActionEnd b)
	{
		// Without a positive ParticleDelay the wait defaults to one second.
		if (b.ParticleDelay > 0)
		{
			yield return new WaitForSeconds(b.ParticleDelay);
		}
		else
		{
			yield return new WaitForSeconds(1);
		}
		if(b != null && ZombieManager.GetInstance().combatManager.FightActive && ZombieManager.GetInstance().combatManager.FightEndInSight == false && myCombatant.GetCurrentHP() > 0)
		{
			ZombieManager.GetInstance().buffManager.CheckBuffOnActionEnd(b);
		}
		yield return null;
	}
	
	/// <summary>
	/// Each of the attacker's deal-damage buffs may replace the Damage and the result feeds the
	/// next buff, so buff order matters.
	/// </summary>
	Damage BuffCheckDealDmg(Damage dmg, Combatant victim)
	{
		foreach(BuffOnDealDmg b in ZombieManager.GetInstance().buffManager.GetBuffsByTarget<BuffOnDealDmg>(dmg.attacker, BuffBase.BuffBehaviour.OnDealDmg))
		{
			dmg = ZombieManager.GetInstance().buffManager.CheckBuffOnDealDmg(b, dmg, victim);
		}
		
		return dmg;
	}
	
	/// <summary>
	/// Same chaining over the victim's receive-damage buffs, each given the attacker.
	/// </summary>
	Damage BuffCheckRecDmg(Damage dmg, Combatant vicitm)
	{
		foreach(BuffOnRecDmg b in ZombieManager.GetInstance().buffManager.GetBuffsByTarget<BuffOnRecDmg>(vicitm, BuffBase.BuffBehaviour.OnRecDmg))
		{
			dmg = ZombieManager.GetInstance().buffManager.CheckBuffOnRecDmg(b, dmg, dmg.attacker);
		}
		
		return dmg;
	}
	
	/// <summary>
	/// Death Index defaults to 1 and changes only when a skill caused the hit: ranged or psi give
	/// 3, while melee or a shotgun weapon roll 1 or 2, which overrides the 3 for a ranged shotgun
	/// skill.
	/// </summary>
	void ChooseDieAnimation(Combatant c, Damage d)
	{
		int deadIndex = 1;
		
		if (d.Skill != null)
		{
			if (d.Skill.mAttackType == SkillActive.AttackType.Ranged || d.Skill.mAttackType == SkillActive.AttackType.Psi)
			{
				deadIndex = 3;
			}
			
			if (d.Skill.mAttackType == SkillActive.AttackType.Melee || 
			    (d.weapon != null && d.weapon.weaponType == GuiList.WeaponType.shotgun))
			{
				deadIndex = UnityEngine.Random.Range(1, 3);
			}
		}
		
		c.GetAnimator().SetInteger("Death Index", deadIndex);
	}
	
	/// <summary>
	/// Controllable bad guys use an IMGUI menu instead of the HUD; OnGUI draws it while the flag is
	/// set.
	/// </summary>
	void ShowBadGuyCombatHUD()
	{
		DeadAgeCombatHUD.Instance.Visible(false);
		showBadGuyHUD = true;
	}
	
	/// <summary>
	/// Draws in the right fifth of the screen, first the skills of each talent, then target buttons
	/// for the chosen skill's target type. From a bad guy's side, allies are badGuys and enemies
	/// are goodGuys; each target button sets the target, calls DoAction and closes the menu.
	/// </summary>
	void OnGUI()
	{
		if(showBadGuyHUD)
		{
			GUILayout.BeginArea(new Rect(Screen.width - Screen.width / 5, 50, Screen.width / 5, Screen.height));
			GUILayout.BeginVertical("box");
			foreach(CombatantTalentAB t in myCombatant.mTalents)
			{
				GUILayout.Label(t.mTalentID);
				foreach(SkillActive s in t.mSkills)
				{
					if(GUILayout.Button(s.mSkillID))
					{
						Combatant goodGuy = DeadAgeCombatHUD.Instance.WhosTurnIsIt;
						skill = myCombatant.FindSkillByID(s.mSkillID);
						showBadGuyHUD = false;
						showBadGuyTargetHUD = true;
					}
				}
			}
			GUILayout.EndVertical();
			GUILayout.EndArea();
		}
		
		if(showBadGuyTargetHUD)
		{
			CombatManager m = ZombieManager.GetInstance().combatManager;
			
			GUILayout.BeginArea(new Rect(Screen.width - Screen.width / 5, 50, Screen.width / 5, Screen.height));
			GUILayout.BeginVertical("box");

			switch(skill.mGeneralTarget)
			{
			case SkillActive.SkillTarget.AllAllied:
				if(GUILayout.Button(Localization.Get("Target_AllAllied")))
				{
					Encounter target = new Encounter();
					Combatant[] fighters = new Combatant[m.badGuys.Count];
					for(int i = 0;i < m.badGuys.Count;i++)
					{
						fighters[i] = m.badGuys[i];
					}
					target.mFighters = fighters;
					SetTarget(target);
					DoAction();
					showBadGuyTargetHUD = false;
				}
				break;
			case SkillActive.SkillTarget.AllAlliedWithOneSelf:
				if(GUILayout.Button(Localization.Get("Target_AllAlliedWithOneSelf")))
				{
					Encounter target = new Encounter();
					Combatant[] fighters = new Combatant[m.badGuys.Count];
					for(int i = 0;i < m.badGuys.Count;i++)
					{
						fighters[i] = m.badGuys[i];
					}
					target.mFighters = fighters;
					SetTarget(target);
					DoAction();
					showBadGuyTargetHUD = false;
				}
				break;
			case SkillActive.SkillTarget.AllEnemies:
				if(GUILayout.Button(Localization.Get("Target_AllEnemies")))
				{
					Encounter target = new Encounter();
					Combatant[] fighters = new Combatant[m.goodGuys.Count];
					for(int i = 0;i < m.goodGuys.Count;i++)
					{
						fighters[i] = m.goodGuys[i];
					}
					target.mFighters = fighters;
					SetTarget(target);
					DoAction();
					showBadGuyTargetHUD = false;
				}
				break;
			// Erratic pools both sides and then keeps one random combatant.
			case SkillActive.SkillTarget.Erratic:
				if(GUILayout.Button(Localization.Get("Target_Erratic")))
				{
					Encounter target = new Encounter();
					Combatant[] fighters = new Combatant[m.goodGuys.Count + m.badGuys.Count];
					for(int i = 0;i < m.goodGuys.Count;i++)
					{
						fighters[i] = m.goodGuys[i];
					}
					int count = m.goodGuys.Count;
					for(int i = 0;i < m.badGuys.Count;i++)
					{
						fighters[count] = m.badGuys[i];
						count++;
					}
					target.mFighters = fighters;
					SetTarget(PickRandomTarget(target));
					DoAction();
					showBadGuyTargetHUD = false;
				}
				break;
			case SkillActive.SkillTarget.ErraticAlly:
				if(GUILayout.Button(Localization.Get("Target_ErraticAlly")))
				{
					Encounter target = new Encounter();
					Combatant[] fighters = new Combatant[m.badGuys.Count];
					for(int i = 0;i < fighters.Length;i++)
					{
						fighters[i] = m.badGuys[i];
					}
					target.mFighters = fighters;
					SetTarget(PickRandomTarget(target));
					DoAction();
					showBadGuyTargetHUD = false;
				}
				break;
			case SkillActive.SkillTarget.ErraticEnemy:
				if(GUILayout.Button(Localization.Get("Target_ErraticEnemy")))
				{
					Encounter target = new Encounter();
					Combatant[] fighters = new Combatant[m.goodGuys.Count];
					for(int i = 0;i < fighters.Length;i++)
					{
						fighters[i] = m.goodGuys[i];
					}
					target.mFighters = fighters;
					SetTarget(PickRandomTarget(target));
					DoAction();
					showBadGuyTargetHUD = false;
				}
				break;
			// One random good guy per hit frame, so repeats are possible: three hit frames and two
			// good guys could yield A, A, B.
			case SkillActive.SkillTarget.ErraticEnemyGroup:
				if(GUILayout.Button(Localization.Get("Target_ErraticEnemyGroup")))
				{
					Encounter target = new Encounter();
					Combatant[] fighters = new Combatant[m.goodGuys.Count];
					for(int i = 0;i < fighters.Length;i++)
					{
						fighters[i] = m.goodGuys[i];
					}
					Combatant[] Erratic = new Combatant[skill.mHitFrames.Length];
					target.mFighters = fighters;
					for(int i = 0;i < Erratic.Length;i++)
					{
						Encounter enc = new Encounter();
						enc.mFighters = fighters;
						enc = PickRandomTarget(enc);
						Erratic[i] = enc.mFighters[0];
					}
					target.mFighters = Erratic;
					SetTarget(target);
					DoAction();
					showBadGuyTargetHUD = false;
				}
				break;
			case SkillActive.SkillTarget.Everyone:
				if(GUILayout.Button(Localization.Get("Target_Everyone")))
				{
					Encounter target = new Encounter();
					Combatant[] fighters = new Combatant[m.goodGuys.Count + m.badGuys.Count];
					for(int i = 0;i < m.goodGuys.Count;i++)
					{
						fighters[i] = m.goodGuys[i];
					}
					int count = m.goodGuys.Count;
					for(int i = 0;i < m.badGuys.Count;i++)
					{
						fighters[count] = m.badGuys[i];
						count++;
					}
					target.mFighters = new Combatant[fighters.Length];
					target.mFighters = fighters;
					SetTarget(target);
					DoAction();
					showBadGuyTargetHUD = false;
				}
				break;
			case SkillActive.SkillTarget.OneSelf:
				if(GUILayout.Button(Localization.Get(myCombatant.mCombatantID)))
				{
					Encounter target = new Encounter();
					Combatant[] fighters = new Combatant[1];
					fighters[0] = myCombatant;
					target.mFighters = fighters;
					SetTarget(target);
					DoAction();
					showBadGuyTargetHUD = false;
				}
				break;
			// The ally list is rebuilt and filtered on every OnGUI call; the caster is excluded
			// here but included for SingleAlliedWithOneSelf.
			case SkillActive.SkillTarget.SingleAllied:
				Encounter tgt = new Encounter();
				Combatant[] allies = new Combatant[m.badGuys.Count];
				for(int i = 0;i < allies.Length;i++)
				{
					allies[i] = m.badGuys[i];
				}
				tgt.mFighters = allies;
				tgt = FilterSelfOutOfGroup(tgt);
				foreach(Combatant c in tgt.mFighters)
				{
					if(GUILayout.Button(Localization.Get(c.mCombatantID)))
					{
						Combatant[] target = new Combatant[1];
						target[0] = c;
						tgt.mFighters = target;
						SetTarget(tgt);
						DoAction();
						showBadGuyTargetHUD = false;
					}
				}
				break;
			case SkillActive.SkillTarget.SingleAlliedWithOneSelf:
				Encounter target2 = new Encounter();
				Combatant[] alliesAndSelf = new Combatant[m.badGuys.Count];
				for(int i = 0;i < alliesAndSelf.Length;i++)
				{
					alliesAndSelf[i] = m.badGuys[i];
				}
				target2.mFighters = alliesAndSelf;
				foreach(Combatant c in target2.mFighters)
				{
					if(GUILayout.Button(Localization.Get(c.mCombatantID)))
					{
						Combatant[] target = new Combatant[1];
						target[0] = c;
						target2.mFighters = target;
						SetTarget(target2);
						DoAction();
						showBadGuyTargetHUD = false;
					}
				}
				break;
			case SkillActive.SkillTarget.SingleEnemy:
				Encounter target3 = new Encounter();
				Combatant[] enemies = new Combatant[m.goodGuys.Count];
				for(int i = 0;i < enemies.Length;i++)
				{
					enemies[i] = m.goodGuys[i];
				}
				foreach(Combatant c in enemies)
				{
					if(GUILayout.Button(Localization.Get(c.mCombatantID)))
					{
						Combatant[] target = new Combatant[1];
						target[0] = c;
						target3.mFighters = target;
						SetTarget(target3);
						DoAction();
						showBadGuyTargetHUD = false;
					}
				}
				break;
			}
			
			GUILayout.EndVertical();
			GUILayout.EndArea();
		}
	}

	/// <summary>
	/// Reduces the group to one random fighter, changing and returning the same Encounter. An empty
	/// group falls back to this combatant; r is then 0 because Random.Range(0, 0) returns 0.
	/// </summary>
	public Encounter PickRandomTarget(Encounter group)
	{
		int r = UnityEngine.Random.Range(0, group.mFighters.Length);
		if(group.mFighters.Length == 0)
		{
			group.mFighters = new Combatant[1];
			group.mFighters[0] = myCombatant;
		}
		
		Combatant theOne = group.mFighters[r];
		group.mFighters = new Combatant[1];
		group.mFighters[0] = theOne;
		
		return group;
	}

	/// <summary>
	/// Precondition: myCombatant appears exactly once in the group, since the new array is one
	/// shorter than the old. Other members keep their order, and the same Encounter is changed and
	/// returned.
	/// </summary>
	public Encounter FilterSelfOutOfGroup(Encounter group)
	{
		Combatant[] newGroup = new Combatant[group.mFighters.Length - 1];
		int i = 0;
		foreach(Combatant c in group.mFighters)
		{
			if(c != myCombatant)
			{
				newGroup[i++] = c;
			}
		}
		group.mFighters = newGroup;
		return group;
	}
}
