/*
 * Keeps every live buff and debuff in combat, creates them from prefabs, and works out their
 * effects whenever the combat code asks. InstantiateBuff clones a buff, binds it to caster and
 * target, enforces same-ID replacement and the per-combatant cap, then adds it to the active list.
 * Most queries build on GetMergedBuffList, which filters by target, caster or behaviour. The
 * per-behaviour Check methods turn a buff's tuning fields into damage, healing, spawns, bombs and
 * attribute values. UpdateBuffs advances turn counters and expires buffs, and GetCombatantState
 * feeds the animator's "State" integer after buffs are added or removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuffManager : MonoBehaviour
{

    /// <summary>
    /// Buffs created by InstantiateBuff; removal paths take entries out of this list before or
    /// while destroying their GameObjects.
    /// </summary>
    List<BuffBase> mActiveBuffList;
    /// <summary>
    /// Untyped list that GetMergedBuffList places ahead of the active buffs; every entry must be a
    /// BuffBase or the merge loop's cast throws.
    /// </summary>
    ArrayList mPartyBuffList;
    /// <summary>
    /// Taken from the parent transform in BuffManagerLoadStart; used for floaters and for the side
    /// lists in CheckBuffOnTurnEnd.
    /// </summary>
    ManagerSama mSama;
    [SerializeField]
    private bool showDebugs;
	/// <summary>
	/// Once a target holds this many buffs, InstantiateBuff evicts the one with the highest
	/// ActualTurn before adding a new one.
	/// </summary>
	public int maxBuffsPerCombatant = 6;

    /// <summary>
    /// When UseManagerConstructor is set, something else must call BuffManagerLoadStart first,
    /// because both lists stay null until then.
    /// </summary>
    void Start () {
        if (!ZombieManager.GetInstance().UseManagerConstructor)
        {
            BuffManagerLoadStart();
        }
    }

    /// <summary>
    /// Must run before any other method; it resets both lists, so calling it again drops references
    /// to existing buffs without destroying them.
    /// </summary>
    public void BuffManagerLoadStart()
    {
        mActiveBuffList = new List<BuffBase>();
        mPartyBuffList = new ArrayList();
        mSama = transform.parent.GetComponent<ManagerSama>();
    }

    /// <summary>
    /// Party buffs are copied first and active buffs second; the result is a new array, so callers
    /// may remove or destroy buffs while looping over it.
    /// </summary>
    public BuffBase[] GetMergedBuffList()
    {
        BuffBase[] buffs = new BuffBase[mActiveBuffList.Count + mPartyBuffList.Count];
        int i = 0;
        foreach (BuffBase b in mPartyBuffList)
        {
            buffs[i++] = b;
        }
        
        foreach (BuffBase b in mActiveBuffList)
        {
            buffs[i++] = b;
        }

        return buffs;
    }

    /// <summary>
    /// General matches every buff. Each match is cast to T, so T must fit every buff of the chosen
    /// behaviour, such as BuffBase for General, or the cast throws.
    /// </summary>
    public T[] GetBuffs<T>(BuffBase.BuffBehaviour pBehaviour) where T : BuffBase
    {
        List<T> buffs = new List<T>();
        foreach (BuffBase b in GetMergedBuffList())
        {           
            // Unlike GetBuffsByTarget, this filter does not skip null entries.
            if (b.WhatAmI() == pBehaviour || pBehaviour == BuffBase.BuffBehaviour.General)
            {
                buffs.Add((T)b);
            }
        }
        return buffs.ToArray();
    }

    /// <summary>
    /// True as soon as any buff on the combatant has the given state; false when it has none.
    /// </summary>
    public bool MatchBuffState(BuffBase.BuffState pState, Combatant buffed)
    {
        foreach (BuffBase b in GetBuffsByTarget<BuffBase>(buffed, BuffBase.BuffBehaviour.General))
        {
            if (b.state == pState)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Same filtering as GetBuffs, narrowed to one target. Null entries are skipped, and Unity's
    /// overloaded equality also treats destroyed buff objects as null.
    /// </summary>
    public T[] GetBuffsByTarget<T>(Combatant pTarget, BuffBase.BuffBehaviour pBehaviour) where T : BuffBase
    {
        List<T> buffs = new List<T>();
        foreach (BuffBase b in GetMergedBuffList())
        {
            if (b != null)
            {
                if (b.WhatAmI() == pBehaviour || pBehaviour == BuffBase.BuffBehaviour.General)
                {
                    if (b.Target==pTarget)
                    {
                        buffs.Add((T)b);
                    }
                }
            }
        }
        return buffs.ToArray();
    }

    /// <summary>
    /// Every behaviour on one target, with no null check; the same cast rule for T applies.
    /// </summary>
    public T[] GetBuffsByTargetOnly<T> (Combatant pTarget) where T : BuffBase
    {
        List<T> buffs = new List<T>();
        foreach (BuffBase b in GetMergedBuffList())
        {
            if (b.Target == pTarget)
            {
                buffs.Add((T)b);
            }
            
        }
        return buffs.ToArray();
    }

    /// <summary>
    /// Matches on the buff's Caster instead of its Target, with the same behaviour filter as
    /// GetBuffs.
    /// </summary>
    public T[] GetBuffsByCaster<T>(Combatant pCaster, BuffBase.BuffBehaviour pBehaviour) where T : BuffBase
    {
        List<T> buffs = new List<T>();
        foreach (BuffBase b in GetMergedBuffList())
        {
            if (b.WhatAmI() == pBehaviour || pBehaviour == BuffBase.BuffBehaviour.General)
            {
                if (b.Caster == pCaster)
                {
                    buffs.Add((T)b);
                }
            }
        }
        return buffs.ToArray();
    }

    /// <summary>
    /// Returns the new buff, or null when the prefab is null or the target is immune. The order
    /// matters: replacement and capping happen before the add so the new buff never counts against
    /// itself.
    /// </summary>
    public BuffBase InstantiateBuff(BuffBase pBuff, Combatant pCaster, Combatant pTarget, SkillActive cause = null)
    {
        if (pBuff == null)
        {
            Debug.LogError(pCaster.mCombatantID + " did something to spawn a buff that doesn't exist!");
        }

        if (pBuff == null)
            return null;

        if (IsImmuneToBuff(pTarget,pBuff))
        {
            mSama.combatManager.DoAText2Floater(pTarget, Color.yellow, Localization.Get("Skill_Immune"));
            return null; // immune to effect.
        }

        // Works on a clone so the prefab's fields stay untouched; later reads of tuning values
        // still go to the prefab, while runtime state goes to the clone.
        BuffBase b = Instantiate(pBuff) as BuffBase;

        // A decay skill gets a one-fighter encounter holding only the buffed target.
        if (pBuff.mForcedSkillOnDecay != null)
        {
            Encounter enc = new Encounter();
            enc.mFighters = new Combatant[1];
            enc.mFighters[0] = pTarget;
            b.ForcedSkillTarget = enc;
        }

        b.causingSkill = cause;
        b.Caster = pCaster;
        b.Target = pTarget;

        // CheckBuffOnActionBegin measures spawn intervals from this round.
        b.CastRound = ZombieManager.GetInstance().combatManager.Round;

        if (pBuff.mGeladen)
        {
            if (b.Target.debugAI || b.Caster.debugAI)
            {
                b.Target.GetAnimator().SetBool("Geladen", true);
            }
        }

        // Parenting under this manager keeps every buff object together in the hierarchy.
        b.transform.parent = transform;
        
        // Example: an absolute value of 50 gives 50 HP. Otherwise a percent of 20 with a caster at
        // 100 HP gives (1 + 0.2) * 100 = 120, and a percent of 0 copies the caster's current HP.
        if (pBuff.mHealthPointsAbsolute > 0)
        {
            b.HealthPoints = pBuff.mHealthPointsAbsolute;
        }
        else
        {
            b.HealthPoints = (1f + pBuff.mHealthPointsPercent / 100f) * pCaster.GetCurrentHP();
        }
        

        // Buffs of the same type override previously casted ones
        BuffBase sameBuff = GetSameBuff(pTarget, b);
        // The old copy is removed before the cap check, so refreshing a buff never evicts an
        // unrelated one.
        if (sameBuff != null)
        {
            mActiveBuffList.Remove(sameBuff);
            Destroy(sameBuff.gameObject);
        }


        // Limit number of buffs per combatant
		if (GetBuffsByTargetOnly<BuffBase>(pTarget).Length >= maxBuffsPerCombatant)
		{
		    // GetOldestBuff cannot be empty here because the count reached the cap. The evicted
		    // buff skips OnDecay, unlike DestroyBuff.
		    BuffBase oldest = GetOldestBuff(pTarget);
		    Destroy(oldest.gameObject);
			mActiveBuffList.Remove(oldest);
		}
	
        mActiveBuffList.Add(b);
        if (pBuff.Prop)
        {
            Debug.Log("Buff has a prop it will now instantiate");
            Debug.Log("Buff: " + pBuff.mBuffID);
            Debug.Log("Caster: " + b.Caster.mCombatantID);
            Debug.Log("Caster Alignment: " + b.Caster.alignment.ToString());
            
            // The prop goes 2 units left of the target's model for a good-guy caster and 2 units
            // right otherwise, at a fixed height of 0.2 and nudged 0.01 toward the camera on z.
            Vector3 propPos;
            //Caster is a good guy
            if (b.Caster.alignment == Combatant.Alignment.goodGuy)
            {
                propPos.x = b.Target.GetComponent<ZombieCombatant>().GetMyModel.transform.position.x - 2f;
            }
            //Caster is a bad guy
            else
            {
                propPos.x = b.Target.GetComponent<ZombieCombatant>().GetMyModel.transform.position.x + 2f;
            }
            propPos.z = b.Target.GetComponent<ZombieCombatant>().GetMyModel.transform.position.z-.01f;
            propPos.y = .2f;
            Debug.Log("Prop spawning at " + propPos.x + ", " + propPos.y + ", " + propPos.z);
            b.ActiveProp = (GameObject)Instantiate(b.Prop, propPos, b.Target.transform.rotation);
        }
        // Buffs whose particle repeats each turn play it in the Check methods instead; here only
        // one-shot particles play, once at creation.
        if(b.BuffParticle && !b.ParticleEveryTurn)
        {
            DebugLog(pBuff.mBuffID + " is playing the instantiation "+ b.BuffParticle.ToString() + " particle");
			b.StartCoroutine(b.PlayParticle(pTarget.GetEmissionPointByString(b.GetEmissionPointAsString())));
            DebugLog(pBuff.mBuffID + " is attempting to play a sound!");
			if(b.SDFX!=null)
				b.SDFX.FireInTheHole (false, 5f);
        }
        // OnInit runs only after the buff has its caster, target, HP and list entry.
        b.OnInit();

        // The animator receives the highest state among all the target's buffs, the new one
        // included.
        if (pTarget.GetAnimator() != null)
        {
            pTarget.GetAnimator().SetInteger("State", GetCombatantState(pTarget));
        }
        
        // Any non-idle state strips idle-override buffs such as guard, and that can include the
        // buff just created if it has an override.
        if (GetCombatantState(pTarget) > 0)
        {
            RemoveIdleAlterningBuffs(pTarget);
        }

        return b;
    }
	
	/// <summary>
	/// ActualTurn rises by one per UpdateBuffs pass, so the highest value marks the buff held
	/// longest. The first buff wins a tie, and null comes back when the target has none.
	/// </summary>
	public BuffBase GetOldestBuff(Combatant c)
	{
		BuffBase oldest = null;
		int maxInt=-1;
		
		foreach (BuffBase b in GetBuffsByTargetOnly<BuffBase>(c))
        {
			if (b.ActualTurn>maxInt)
			{
				oldest=b;
				maxInt=b.ActualTurn;
			}
		}
		
		return oldest;
	}

    /// <summary>
    /// Compares by mBuffID. When several match, the last one in merged order is returned.
    /// </summary>
    public BuffBase GetSameBuff(Combatant c, BuffBase b)
    {
        BuffBase sameBuff = null;

        foreach(BuffBase bb in GetBuffsByTargetOnly<BuffBase>(c))
        {
            if (b.mBuffID == bb.mBuffID)
            {
                sameBuff = bb;
            }
        }
        
        return sameBuff;
    }

    /// <summary>
    /// Unlike the Clear methods, this path runs OnDecay before destroying.
    /// </summary>
    public void DestroyBuff (BuffBase b)
    {

        mActiveBuffList.Remove(b);
        b.OnDecay();

        Destroy(b.gameObject);
    }


    /// <summary>
    /// Every buff of the given behaviour ages by one turn. Expired ones are gathered first and torn
    /// down in a second pass, after all counters have moved.
    /// </summary>
    public void UpdateBuffs (BuffBase.BuffBehaviour type)
    {
        ArrayList killList = new ArrayList();


        foreach (BuffBase b in GetBuffs<BuffBase>(type))
        {
            
            b.ActualTurn++;
            
            // A buff on a dead or missing target is removed whatever its duration.
            if (!HasLivingTarget(b))
            {
                killList.Add(b);
            }
            else if (b.ActualTurn > b.mDuration)
            {
                // A duration of 0 or less means the buff never expires by time. Example: duration
                // 3 survives ActualTurn 3 and goes when the counter reaches 4.
                if(b.mDuration>0)
                    killList.Add(b);
            }
        }

        foreach (BuffBase b in killList)
        {
            b.OnDecay();

            mActiveBuffList.Remove(b);

            // After removal the animator state is recomputed from the buffs that remain, and the
            // hit triggers are cleared so no stale hit animation plays.
            if (b.Target != null && b.Target.GetAnimator()!=null)
            {

                b.Target.GetAnimator().ResetTrigger("Hit1");
                b.Target.GetAnimator().ResetTrigger("Hit2");
                b.Target.GetAnimator().SetInteger("State", GetCombatantState(b.Target));
                if (b.mGeladen)
                {
                    b.Target.GetAnimator().SetBool("Geladen", false);
                }
            }

            // Death-on-decay buffs finish off a living target with a damage value large enough to
            // exceed any normal HP pool.
            if (b is BuffOnActionBegin)
            {
                BuffOnActionBegin buff = (BuffOnActionBegin)b;
                if (buff.mDeathOnDecay && HasLivingTarget(buff))
                {
                    buff.Target.DealDmgToCurrentHP(new Damage(100000000, 100000000, buff.Caster));
                }
            }
            if(b is BuffOnActionEnd)
            {
                BuffOnActionEnd buff = (BuffOnActionEnd)b;
                if (buff.mDeathOnDecay && HasLivingTarget(buff))
                {
                    buff.Target.DealDmgToCurrentHP(new Damage(100000000, 100000000, buff.Caster));
                }
            }
            Destroy(b.gameObject);
        }
    }

    /// <summary>
    /// Destroys only the active list, without OnDecay; party buffs stay.
    /// </summary>
    public void ClearBuffs ()
    {
        foreach (BuffBase b in mActiveBuffList)
        {
            Destroy(b.gameObject);
        }
        mActiveBuffList.Clear();
    }

    /// <summary>
    /// Removes every buff on the combatant without OnDecay and without updating the animator.
    /// </summary>
    public void ClearAllBuffsFrom (Combatant c)
    {
        List<BuffBase> list = new List<BuffBase>();

        foreach (BuffBase b in GetBuffsByTargetOnly<BuffBase>(c))
        {
            list.Add(b);
        }

        foreach (BuffBase b in list)
        {
            mActiveBuffList.Remove(b);
            Destroy(b.gameObject);
        }
    }

    /// <summary>
    /// Only buffs with mPositiveBuff false go; positive buffs stay.
    /// </summary>
    public void ClearDebuffsFrom(Combatant c)
    {
        Debug.Log("Removing debuffs");
        List<BuffBase> list = new List<BuffBase>();

        foreach (BuffBase b in GetBuffsByTargetOnly<BuffBase>(c))
        {
            if (!b.mPositiveBuff)
            {
                list.Add(b);
            }
        }

        foreach (BuffBase b in list)
        {
            mActiveBuffList.Remove(b);
            Destroy(b.gameObject);
        }
    }
	
	

    /// <summary>
    /// Starts from the raw attribute and applies each matching OnAttribute buff in list order. Each
    /// buff adds its absolute part and then scales the running total, so later buffs also scale
    /// earlier additions.
    /// </summary>
    public float CheckBuffOnAttribute(Combatant c, GuiList.Attribute a)
    {
        float buffedValue = c.GetAttribute(a);
        foreach (BuffOnAttribute b in GetBuffsByTarget<BuffOnAttribute>(c, BuffBase.BuffBehaviour.OnAttribute))
        {
            BuffOnAttribute bb = b;
            if (bb.mAttribute == a)
            {
                // Condition gate: with a condition of 50 the buff only counts at or below half of
                // lastMaxHp, and 100 makes it count at or below full HP.
                if (bb.Target.GetCurrentHP() <= bb.Target.lastMaxHp * bb.mMaxLifePercentCondition / 100f)
                {
                    float totalModifier = 1f;
                    float multiply = 1f;
                    float increase = 0f;

                    // The multiplier defaults to 1. Allies count the target's side minus one for
                    // the target itself, and enemies count the other side. Each later check
                    // overwrites the earlier one, so counter-based buffs win over both.
                    if (bb.multiplyWithAllied)
                    {
                        if (bb.Target.alignment == Combatant.Alignment.badGuy)
                        {
                            multiply = ZombieManager.GetInstance().combatManager.badGuys.Count - 1;
                        }
                        else
                        {
                            multiply = ZombieManager.GetInstance().combatManager.goodGuys.Count -1;
                        }
                    }
                    if (bb.multiplyWithEnemies)
                    {
                        if(bb.Target.alignment == Combatant.Alignment.goodGuy)
                        {
                            multiply = ZombieManager.GetInstance().combatManager.badGuys.Count;
                        }
                        else
                        {
                            multiply = ZombieManager.GetInstance().combatManager.goodGuys.Count;
                        }
                    }
                    if(bb.increaseWithAlliedDeath || bb.increaseWithEnemyDeath || bb.increaseWithHits)
                    {
                        multiply = bb.Counter;
                    }

                    // Incremented by turn
                    if (bb.mIncrementsByTurns)
                    {
                        increase += bb.mAbsoluteValue * bb.ActualTurn;
                        totalModifier = Mathf.Pow(1f + (bb.mPercentValue * multiply) / 100f, bb.ActualTurn);
                    }
                    else
                    {
                        increase += bb.mAbsoluteValue;
                        totalModifier = 1f + (bb.mPercentValue * multiply) / 100f;
                    }

                    buffedValue += increase;
                    buffedValue *= totalModifier;
                }
            }
        }

        // Logs only when the buffs changed the value.
        if (c.GetAttribute(a) != buffedValue)
            Damage.Log("Buffed " + a.ToString() + " of " + c.mCombatantID + " is " + buffedValue.ToString());

        return buffedValue;
    }

    /// <summary>
    /// Applies one start-of-turn buff: damage over time, spawns, the final-turn bomb, regeneration
    /// and the per-turn particle, in that order. It returns 1 on every path.
    /// </summary>
    public int CheckBuffOnActionBegin(BuffOnActionBegin pBuff)
    {
        DebugLog("Checking what " + pBuff.mBuffID + " is doing at start of turn");
        // DebugBreak pauses the editor only when showDebugs is set.
        DebugBreak();
        int stunned = 1;

        // Dot Effects
        float dotFinalValue = 0f;
        
        if (pBuff.mDotValue > 0f)
        {
            dotFinalValue += pBuff.mDotValue;
        }
        // A percent DOT replaces any absolute DOT value with a share of the caster's buffed
        // attribute. Example: 20 percent of 50 gives 10.
        if (pBuff.mDotPercent > 0)
        {
            if (pBuff.mDotIncreasingPercent > 0)
            {
                dotFinalValue =(pBuff.mDotPercent) / 100f * pBuff.Caster.GetBuffedAttribute(pBuff.mAttribute);
            }
            else
            {
                dotFinalValue = (pBuff.mDotPercent) / 100f * pBuff.Caster.GetBuffedAttribute(pBuff.mAttribute);
            }
        }

        // Growth compounds per turn. Example: 10 at 10 percent growth on ActualTurn 2 gives 10 *
        // 1.21 = 12.1.
        if (pBuff.mDotIncreasingPercent > 0)
        {
            dotFinalValue = dotFinalValue*Mathf.Pow(1f+(pBuff.mDotIncreasingPercent/100f),pBuff.ActualTurn);
        }

        if (dotFinalValue > 0f)
        {
            DebugLog(pBuff.mBuffID + " will be doing " + dotFinalValue.ToString() + " dot damage");
            Damage d = new Damage();
			d.Type = SkillActive.AttackType.Psi;
			d.PsiDamage = dotFinalValue;
			d.Attacker = pBuff.Caster;
            // DOT always lands as Psi damage credited to the caster.
            pBuff.Target.GetCombatController().GetHit(d);
        }

        //spawn a baddie at start of turn
        if (pBuff.spawnInterval > 0 && pBuff.spawn != null)
        {
			// Example: cast in round 3 with an interval of 2, this spawns in rounds 3, 5, 7 and so
			// on.
			if((ZombieManager.GetInstance().combatManager.Round-pBuff.CastRound) % pBuff.spawnInterval == 0)
			{
                pBuff.spawn.Spawn();
            }
        }

        //spawn on hp lost
        if (pBuff.spawnOnHpLower > 0 && pBuff.spawn != null)
        {
            // The ratio is rounded to a whole percent before the strict less-than test, so a
            // threshold of 50 fires from 49 percent down.
            int hpPercent = Mathf.RoundToInt(pBuff.Target.GetCurrentHP() / pBuff.Target.CalculateMaxHP(true) * 100f);

            if (!pBuff.SpawndedOnce && hpPercent < pBuff.spawnOnHpLower)
            {
                pBuff.spawn.Spawn();
            }
        }

        // The bomb fires on the turn equal to the duration, one UpdateBuffs pass before such a
        // buff would expire.
        if (pBuff.ActualTurn == pBuff.mDuration)
        {
            if (pBuff.mBombPercent > 0)
            {
                Damage d = new Damage();
                d.PhysicalDamage = 0f;
				// Bomb damage scales with the caster's unbuffed Intelligence. Example: 150 percent
				// of 40 gives 60.
				d.PsiDamage = (pBuff.mBombPercent/100f) * pBuff.Caster.GetAttribute(GuiList.Attribute.Attrib_Intelligence);
				d.Type = SkillActive.AttackType.Psi;
                d.Attacker = pBuff.Caster;

                DebugLog(pBuff.mBuffID + " is detonating a bomb for "+ d.psiDamage+" damage");

                if (!pBuff.bombAll)
                {
                    pBuff.Target.GetCombatController().GetHit(d);
                    // Random.Range on integers returns 0 to 99, so a chance of 100 always applies
                    // the effect and 0 never does.
                    if (pBuff.mBombEffect && UnityEngine.Random.Range(0, 100) < pBuff.mBombEffectChance)
                    {
                        InstantiateBuff(pBuff.mBombEffect, pBuff.Caster, pBuff.Target, pBuff.causingSkill);
                    }
                }
                else
                {
                    // Hits every combatant on the target's own side, not only the target.
                    DoBombDmg(d, pBuff.Target.alignment, pBuff.mBombEffect, pBuff.mBombEffectChance, pBuff.Caster, pBuff.causingSkill);
                }
                pBuff.mBombFx.specialTarget = pBuff.Target;
                sdFX.CreateSDEffect(pBuff.mBombFx);
                pBuff.mVisible = false;
            }

        }

        float regFinalValue = pBuff.mRegValue;
        if (pBuff.mRegPercent > 0)
        {
            // A percent overrides the absolute value as a fraction; HealAmount below multiplies it
            // back by 100, so 5 percent yields a HealAmount of 5.
            regFinalValue = pBuff.mRegPercent / 100f;
        }
        if (pBuff.mRegIncreasingePercent > 0)
        {
            regFinalValue = regFinalValue * Mathf.Pow(1f + (pBuff.mRegIncreasingePercent / 100f), pBuff.ActualTurn);
        }
        
        if(regFinalValue > 0f)
        {
            Damage d = new Damage(0f, 0f, pBuff.Caster);
            d.HealAmount = regFinalValue * 100f;
            DebugLog(pBuff.mBuffID + " regenerates " + d.healAmount + " of " + pBuff.Target.mCombatantID + "'s health");
            ManagerSama.GetInstance().combatManager.TakeHealing(d, pBuff.Target);
        }

        if (pBuff.BuffParticle && pBuff.ParticleEveryTurn)
        {
            DebugLog(pBuff.mBuffID + " is playing the start-of-every-turn " + pBuff.BuffParticle.ToString() + " particle");
            pBuff.StartCoroutine(pBuff.PlayParticle(pBuff.Target.GetEmissionPointByString(pBuff.GetEmissionPointAsString())));
            DebugLog(pBuff.mBuffID + " is attempting to play a sound!");
            pBuff.SDFX.FireInTheHole(false, 5f);
        }
        // The HUD refresh runs whether or not any effect fired.
        DeadAgeCombatHUD.Instance.UpdateUI();

        DebugBreak();
        return stunned;
    }

    /// <summary>
    /// Deals the same Damage object to every combatant of the given alignment and rolls the
    /// secondary buff separately for each.
    /// </summary>
    public void DoBombDmg(Damage dmg, Combatant.Alignment alignment, BuffBase bombEffect, int bombEffectChance, Combatant caster, SkillActive cause)
    {
        if (alignment == Combatant.Alignment.goodGuy)
        {
            // Copies the side list first, since hits or new buffs that change the combat manager's
            // list during a foreach would otherwise throw.
            List<Combatant> cList = new List<Combatant>(ZombieManager.GetInstance().combatManager.goodGuys);
            foreach (Combatant c in cList)
            {
                if (c != null)
                {
                    c.GetCombatController().GetHit(dmg);
                    if (bombEffect != null && UnityEngine.Random.Range(0, 100) < bombEffectChance)
                    {
                        InstantiateBuff(bombEffect, caster, c, cause);
                    }
                }
            }
        }
        else
        {
            List<Combatant> cList = new List<Combatant>(ZombieManager.GetInstance().combatManager.badGuys);
            foreach (Combatant c in cList)
            {
                if (c != null)
                {
                    c.GetCombatController().GetHit(dmg);
                    if (bombEffect != null && UnityEngine.Random.Range(0, 100) < bombEffectChance)
                    {
                        InstantiateBuff(bombEffect, caster, c, cause);
                    }
                }
            }

        }
    }

    /// <summary>
    /// Mirrors CheckBuffOnActionBegin for end-of-turn buffs without spawning. It also hides the
    /// buff whenever the final turn is reached, bomb or not, and plays its sound through sdFX. It
    /// returns 1 on every path.
    /// </summary>
    public int CheckBuffOnActionEnd(BuffOnActionEnd pBuff)
    {
        DebugLog("Checking what " + pBuff.mBuffID + " is doing at end of "+pBuff.Target.mCombatantID+"'s turn");
        DebugBreak();
        int stunned = 1;

        // Dot Effects

        float dotFinalValue = 0f;

        if (pBuff.mDotValue > 0f)
        {
            dotFinalValue += pBuff.mDotValue;
        }
        if (pBuff.mDotPercent > 0)
        {
            UnityEngine.Debug.Log(pBuff.mBuffID + " has a dotPercent value of " + pBuff.mDotPercent);
            if (pBuff.mDotIncreasingPercent > 0)
            {
                dotFinalValue = (pBuff.mDotPercent) / 100f * pBuff.Caster.GetBuffedAttribute(pBuff.mAttribute);
            }
            else
            {
                dotFinalValue = (pBuff.mDotPercent) / 100f * pBuff.Caster.GetBuffedAttribute(pBuff.mAttribute);
            }
            UnityEngine.Debug.Log("That makes the value of dot " + dotFinalValue);
        }

        if (pBuff.mDotIncreasingPercent > 0)
        {
            dotFinalValue = dotFinalValue * Mathf.Pow(1f + (pBuff.mDotIncreasingPercent / 100f), pBuff.ActualTurn);
        }

        if (dotFinalValue > 0f)
        {
            Damage d = new Damage();
            d.PhysicalDamage = 0f;
            d.PsiDamage = dotFinalValue;
            d.Type = SkillActive.AttackType.Psi;
            d.Attacker = pBuff.Caster;
            UnityEngine.Debug.Log(pBuff.mBuffID + " does " + dotFinalValue + " dot damage");
            pBuff.Target.GetCombatController().GetHit(d);
        }

        if(pBuff.ActualTurn == pBuff.mDuration)
        {
            DebugLog(pBuff.mBuffID+" detonates a bomb effect!");
            if (pBuff.mBombPercent > 0)
            {
                Damage d = new Damage();
                d.PhysicalDamage = 0f;
                d.PsiDamage = (pBuff.mBombPercent / 100f) * pBuff.Caster.GetAttribute(GuiList.Attribute.Attrib_Intelligence);
                d.Type = SkillActive.AttackType.Psi;
                d.Attacker = pBuff.Caster;

                if (!pBuff.bombAll)
                {
                    pBuff.Target.GetCombatController().GetHit(d);
                    if (pBuff.mBombEffect && UnityEngine.Random.Range(0, 100) < pBuff.mBombEffectChance)
                    {
                        UnityEngine.Debug.Log(pBuff.mBuffID + " is giving " + pBuff.mBombEffect.mBuffID + " effect to " + pBuff.Target.mCombatantID);
                        InstantiateBuff(pBuff.mBombEffect, pBuff.Caster, pBuff.Target, pBuff.causingSkill);
                    }
                }
                else
                {
                    DoBombDmg(d, pBuff.Target.alignment, pBuff.mBombEffect, pBuff.mBombEffectChance, pBuff.Caster, pBuff.causingSkill);
                }
                pBuff.mBombFx.specialTarget = pBuff.Target;
                sdFX.CreateSDEffect(pBuff.mBombFx);
            }
            pBuff.mVisible = false;
        }

        float regFinalValue = pBuff.mRegValue;
        if (pBuff.mRegPercent > 0)
        {
            regFinalValue = pBuff.mRegPercent / 100f;
        }
        if (pBuff.mRegIncreasingePercent > 0)
        {
            regFinalValue = regFinalValue * Mathf.Pow(1f + (pBuff.mRegIncreasingePercent / 100f), pBuff.ActualTurn);
        }
        if(regFinalValue > 0f)
        {
            Damage d = new Damage(0f, 0f, pBuff.Caster);
            d.HealAmount = regFinalValue * 100f;
            DebugLog(pBuff.mBuffID + " regenerates " + d.healAmount + " of " + pBuff.Target.mCombatantID + "'s health");
            ManagerSama.GetInstance().combatManager.TakeHealing(d, pBuff.Target);
        }
        
        if (pBuff.BuffParticle && pBuff.ParticleEveryTurn)
        {
            DebugLog(pBuff.mBuffID + " is playing the end-of-every-turn " + pBuff.BuffParticle.ToString() + " particle");
            // This coroutine runs on the manager instead of on the buff, so it keeps going if the
            // buff is destroyed first.
            StartCoroutine(pBuff.PlayParticle(pBuff.Target.GetEmissionPointByString(pBuff.GetEmissionPointAsString())));
            DebugLog(pBuff.mBuffID + " is attempting to play a sound!");
            pBuff.SDFX.specialTarget = pBuff.Target;
            sdFX.CreateSDEffect(pBuff.SDFX);
        }

        DeadAgeCombatHUD.Instance.UpdateUI();

        DebugBreak();
        return stunned;
    }

    /// <summary>
    /// Changes the outgoing damage in place and returns it. The percent changes apply before any
    /// conversion, so a +50 physical adjustment turns 100 physical into 150, and that can then move
    /// fully to Psi.
    /// </summary>
    public Damage CheckBuffOnDealDmg(BuffOnDealDmg pBuff, Damage dmg, Combatant pVictim)
    {

        // PERCENT MODIFIERS

        dmg.PhysicalDamage *= (1f + pBuff.mAdjustPhysDmgPercent / 100f);
        dmg.PsiDamage *= (1f + pBuff.mAdjustPsiDmgPercent / 100f);

        if (pBuff.mPhysToMagic)
        {
            dmg.PsiDamage += dmg.PhysicalDamage;
            dmg.PhysicalDamage = 0f;
        }
        else if (pBuff.mMagicToPhys)
        {
            dmg.PhysicalDamage += dmg.PsiDamage;
            dmg.PsiDamage = 0f;
        }

        float finalDamage = dmg.PhysicalDamage + dmg.PsiDamage;

        // STEAL LIFE

        if (UnityEngine.Random.Range(0, 100) < pBuff.mStealLifeChance)
        {
            // Life steal uses the total after conversion and truncates to an int before healing
            // the caster.
            float stolenLife = finalDamage * pBuff.mStealLifePercent / 100f;

            if (stolenLife > 0f)
            {
                pBuff.Caster.HealCurrentHP((int)stolenLife);
            }
        }

        //BUFFS TO APPLY
        for (int i = 0; i < pBuff.mBuffs.Length; i++)
        {
            if (UnityEngine.Random.Range(0, 100) < pBuff.mBuffChance[i])
            {
                // Secondary buffs are cast by this buff's holder, the attacker, onto the victim.
                // mBuffChance must hold at least as many entries as mBuffs.
                InstantiateBuff(pBuff.mBuffs[i], pBuff.Target, pVictim, pBuff.causingSkill);
            }
        }

        return dmg;
    }

    /// <summary>
    /// Applies a defensive buff to incoming damage and returns it. Reflections go straight to the
    /// attacker, and rolled counter buffs are only gathered into dmg.counterBuffs for the caller to
    /// apply.
    /// </summary>
    public Damage CheckBuffOnRecDmg(BuffOnRecDmg pBuff, Damage dmg, Combatant pAttacker)
    {
        Debug.Log("Activating " + pBuff.mBuffID + " on " + pAttacker.mCombatantID);
        // Absolute Modifiers
        float finalDamage = dmg.PhysicalDamage + dmg.PsiDamage;


        // A melee counter plays the buff's particle at its spawned prop.
        if (pBuff.mCounterOnMelee && dmg.Type == SkillActive.AttackType.Melee && pBuff.Prop != null)
        {
            Debug.Log("Playing counter particle on prop");
            pBuff.StartCoroutine(pBuff.PlayParticle(pBuff.ActiveProp.transform));
        }

        if (pBuff.mCounterOnRanged && dmg.Type == SkillActive.AttackType.Ranged)
        {

        }

        if (pBuff.mCounterOnPsi && dmg.Type == SkillActive.AttackType.Psi)
        {

        }
        // PERCENT MODIFIERS
        if (pBuff.mReflectMeleePercent > 0 && dmg.Type == SkillActive.AttackType.Melee)
        {
            float reflect = dmg.PhysicalDamage * pBuff.mReflectMeleePercent / 100f;
            pAttacker.DealDmgToCurrentHP(new Damage(reflect, 0, pBuff.Target));
        }
        if (pBuff.mReflectRangedPercent > 0 && dmg.Type == SkillActive.AttackType.Ranged)
        {
            float reflect = dmg.PhysicalDamage * pBuff.mReflectRangedPercent / 100f;
            pAttacker.DealDmgToCurrentHP(new Damage(reflect, 0, pBuff.Target));
        }
        // Psi reflection goes into the same first Damage argument that the melee and ranged
        // reflections use.
        if (pBuff.mReflectPsiPercent > 0 && dmg.Type == SkillActive.AttackType.Psi)
        {
            float reflect = dmg.PsiDamage * pBuff.mReflectPsiPercent / 100f;
            pAttacker.DealDmgToCurrentHP(new Damage(reflect, 0, pBuff.Target));
        }
        if (pBuff.mBlockPhysDmg)
        {
            dmg.PhysicalDamage = 0f;
        }
        if (pBuff.mBlockPsiDmg)
        {
            dmg.PsiDamage = 0f;
        }

        // The shield uses the total taken before any blocking and absorbs the whole hit even when
        // it breaks. Example: a 120 HP shield hit for 150 drops to -30, passes 0 damage on, and is
        // destroyed.
        if (pBuff.shieldPercentFromHp > 0)
        {
            pBuff.HealthPoints -= finalDamage;
            dmg.PhysicalDamage = 0f;
            dmg.PsiDamage = 0f;
            dmg.blockingBuff = pBuff;
            if (pBuff.HealthPoints <= 0)
            {
                DestroyBuff(pBuff);
            }
        }

        List<BuffBase> buffList = new List<BuffBase>();

        // Counter buffs already on the damage are kept, and this buff's rolls are added after
        // them.
        if (dmg.counterBuffs!=null)
        {
            buffList.AddRange(dmg.counterBuffs);
        }

        if (pBuff.mBuffs.Length > 0)
        {
            for (int i = 0; i < pBuff.mBuffs.Length; i++)
            {
                if (UnityEngine.Random.Range(0, 100) < pBuff.mBuffChance[i])
                {
                    buffList.Add(pBuff.mBuffs[i]);
                }
            }
        }

        dmg.counterBuffs = buffList.ToArray();

        return dmg;
    }

    /// <summary>
    /// Optionally deals damage equal to the caster's buffed Intelligence to a random enemy. A
    /// failed roll may hit a random member of the caster's own side instead, possibly the caster.
    /// The prop's Action trigger fires every time, and 1 is returned.
    /// </summary>
    public int CheckBuffOnTurnEnd(BuffOnTurnEnd pBuff)
    {
        int stunned = 1;

        if (pBuff.mDmgRandomEnemyPercent > 0)
        {
            float dmg = CheckBuffOnAttribute(pBuff.Caster, GuiList.Attribute.Attrib_Intelligence);
            if (UnityEngine.Random.Range(0, 100) < pBuff.mDmgRandomEnemyChance)
            {
                if (pBuff.Caster.alignment == Combatant.Alignment.badGuy)
                {
                    int whichPlayer = UnityEngine.Random.Range(0, mSama.combatManager.goodGuys.Count);
                    mSama.combatManager.goodGuys[whichPlayer].DealDmgToCurrentHP(new Damage(dmg,0,pBuff.Caster));
                } else
                {
                    int whichPlayer = UnityEngine.Random.Range(0,mSama.combatManager.badGuys.Count);
                    mSama.combatManager.badGuys[whichPlayer].DealDmgToCurrentHP(new Damage(dmg, 0, pBuff.Caster));
                }
            }
            else
            {
                if (pBuff.mHitOwnPartyOtherwise)
                {
                    if (pBuff.Caster.alignment == Combatant.Alignment.goodGuy)
                    {
                        int whichPlayer = UnityEngine.Random.Range(0, mSama.combatManager.goodGuys.Count);
                        mSama.combatManager.goodGuys[whichPlayer].DealDmgToCurrentHP(new Damage(dmg, 0, pBuff.Caster));
                    }
                    else
                    {
                        int whichPlayer = UnityEngine.Random.Range(0, mSama.combatManager.badGuys.Count);
                        mSama.combatManager.badGuys[whichPlayer].DealDmgToCurrentHP(new Damage(dmg, 0, pBuff.Caster));
                    }
                }
            }
        }

        if (pBuff.ActiveProp)
        {
            pBuff.ActiveProp.GetComponent<Animator>().SetTrigger("Action");
        }
        return stunned;
    }

    /// <summary>
    /// Explicit immunities are checked by buff ID first. Then any buff flagged immuneToNagatives
    /// blocks every buff not marked positive.
    /// </summary>
    public bool IsImmuneToBuff(Combatant c, BuffBase b)
    {
        foreach (BuffBase bb in GetBuffsByTarget<BuffBase>(c, BuffBase.BuffBehaviour.General))
        {
            foreach (BuffBase good in bb.mImmunities)
            {
                if (good.mBuffID == b.mBuffID)
                    return true;
            }
        }
        foreach (BuffBase bb in GetBuffsByTarget<BuffBase>(c, BuffBase.BuffBehaviour.General))
        {
            if (bb.immuneToNagatives)
            {
                if (!b.mPositiveBuff)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// False for a missing target or one at 0 HP or below.
    /// </summary>
    public bool HasLivingTarget(BuffBase pBuff)
    {
        if (pBuff.Target != null && pBuff.Target.GetCurrentHP() > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Any buff on the combatant that blocks melee is enough.
    /// </summary>
    public bool IsTooStunnedForMelee(Combatant bagwell)
    {
        foreach (BuffBase b in GetBuffsByTarget<BuffBase>(bagwell, BuffBase.BuffBehaviour.General))
        {
            if (b.mBlockMyMelee)
                return true;
        }
        return false;
    }

    /// <summary>
    /// DestroyBuff runs OnDecay for each reeling buff; the loop walks a fresh array, so destruction
    /// during it is harmless. The animator calls that follow assume the combatant has one.
    /// </summary>
    public void RemoveSleepBuffs(Combatant c)
    {
        foreach (BuffBase bb in GetBuffsByTarget<BuffBase>(c, BuffBase.BuffBehaviour.General))
        {
            if (bb.state == BuffBase.BuffState.reeling)
            {
                DestroyBuff(bb);
            }
        }
        c.GetAnimator().ResetTrigger("Hit1");
        c.GetAnimator().ResetTrigger("Hit2");
        c.GetAnimator().SetInteger("State", GetCombatantState(c));

    }

    /// <summary>
    /// Any buff with a non-empty idle override is removed through DestroyBuff, so OnDecay runs.
    /// </summary>
    public void RemoveIdleAlterningBuffs(Combatant c)
    {
        foreach (BuffBase bb in GetBuffsByTarget<BuffBase>(c, BuffBase.BuffBehaviour.General))
        {
            if (!string.IsNullOrEmpty(bb.mIdleOverride))
            {
                DestroyBuff(bb);
            }
        }
    }

    public bool HasGuardBuff(Combatant c)
    {
        foreach(BuffBase bb in GetBuffsByTarget<BuffBase>(c, BuffBase.BuffBehaviour.General))
        {
            // Guard status depends only on the idle-override string matching exactly.
            if(bb.mIdleOverride == "Guard")
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the highest state value among the combatant's buffs, or 0 with none. Example: states
    /// 0, 2 and 1 give 2.
    /// </summary>
    public int GetCombatantState(Combatant c)
    {
        int state = 0;
        foreach (BuffBase bb in GetBuffsByTarget<BuffBase>(c, BuffBase.BuffBehaviour.General))
        {
            if (state < (int)bb.state)
            {
                state = (int)bb.state;
            }
        }
        return state;
    }

    /// <summary>
    /// Returns the causing skill's ID for the first buff that spawned a prop, or null when none
    /// did.
    /// </summary>
    public string GetCombatantTrap(Combatant c)
    {
        foreach (BuffBase bb in GetBuffsByTarget<BuffBase>(c, BuffBase.BuffBehaviour.General))
        {
            if (bb.ActiveProp != null)
            {
                return bb.causingSkill.mSkillID;
            }
        }
        return null;
    }
    #region DEBUGZONE
    /// <summary>
    /// Logs only when showDebugs is set in the inspector.
    /// </summary>
    void DebugLog(string whatToWrite)
    {
        if (showDebugs)
        {
            Debug.Log(whatToWrite);
        }
    }
    /// <summary>
    /// Debug.Break pauses play mode in the editor so a buff step can be inspected.
    /// </summary>
    void DebugBreak ()
    {
        if (showDebugs)
        {
            Debug.Break();
        }
    }
    #endregion
}
