/*
 * A Unity component for one status effect on a combatant. Inspector fields set what the effect
 * does. The methods run its visual and gameplay side effects while it is active. Start and
 * OnEnable prepare state. OnInit switches on an animator bool and a knockout sound. OnDecay
 * reverses that, hands any forced skill to the caster or the target, and destroys the prop and
 * particle that PlayParticle or outside code created. OnDestroy repeats that cleanup when the
 * object goes away during play. Target, and for positive buffs with a forced skill also Caster,
 * must be set before OnInit or OnDecay runs.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class BuffBase : MonoBehaviour
{
    /// <summary>
    /// Created empty in Start, so it is null until Start has run.
    /// </summary>
    private Dictionary<string, int> mIntProperties;

    public string mBuffID;

    [Tooltip("Duration in a single combat")] public int mDuration = 3;

    [Tooltip("Last for this many combat encounters")]
    public int mCombatDuraton;

    public BuffBase[] mImmunities;

    public bool immuneToNagatives;
    public bool mVisible = true;
    public bool mPositiveBuff;
    public bool blockable = true;
    public bool mBlockMyMelee;
    public bool mBlockMyRanged;
    public bool mBlockMyPsi;
    public bool mDecayOnCasterDeath;

    public int mHealthPointsAbsolute;
    public int mHealthPointsPercent;

    public bool mGetAttacks;

    public bool reduceDmgMelee;
    public bool reduceDmgRange;
    public bool reduceDmgMagic;
    public bool mGetGroupAttacks;
    public bool mForceAttackOnCaster;
    public bool mForceCasterToAttack;
    public bool mTargetOneSelf;
    public int mSendDmgToCasterPercent;

    public int mDoubleRoundChance;
    public bool mDoubleRoundOnBlocked;
    public bool mGeladen;

    [Tooltip("Forces this skill to be used when buff decays")]
    public SkillActive mForcedSkillOnDecay;

    [Tooltip("Forced skill will be used on this target")] [SerializeField]
    private Encounter mForcedSkillTarget;

    [Tooltip("Sets a bool in the animator controller of the target combatant")]
    public string mIdleOverride;

    [Tooltip("Sets a trigger in the animator controller of the target combatant")] [SerializeField]
    private string animatorTrigger;

    [Tooltip("Object to be instantiated while buff is activ")] [SerializeField]
    private GameObject prop;

    public enum BuffIcon
    {
        aufladen_waffe,
        Ausdauer,
        Ausdauer_stark,
        baerenfalle,
        block,
        bombe,
        crit,
        dot_blutung,
        dot_blutung_stark,
        dot_blutung_wachsend,
        dot_brennen,
        dot_brennen_stark,
        dot_gift,
        dot_gift_stark,
        initiative,
        initiative_debuff,
        initiatve_stark,
        initiative_stark_debuff,
        intelligence_debuff,
        intelligence_stark_debuff,
        konter_fernkampf,
        konter_melee,
        nagelfalle,
        phys,
        phys_debuff,
        phys_debuff_stark,
        phys_stark,
        Regeneration,
        res,
        res_debuff,
        res_stark,
        res_stark_debuff,
        Schattenschild,
        schrei,
        staerke,
        staerke_debuff,
        staerke_stark,
        staerke_stark_debuff,
        Stille,
        stun,
        wahrnehmung_debuff,
        wahrnehmung_stark_debuff,
        zombie_stacheln,
        Zorn,
        wahrnehmung_stark
    }

    public BuffIcon icon;

    /// <summary>
    /// Live instance of the prop, exposed as ActiveProp; OnDecay and OnDestroy destroy it when
    /// present.
    /// </summary>
    protected internal GameObject iProp;

    public Combatant Target { get; set; }

    public Combatant Caster { get; set; }

    public SkillActive causingSkill;

    public BuffSpawn spawn;

    [SerializeField] private sdFX sdfx;
    public sdFX SDFX => sdfx;

    [SerializeField] private ParticleSystem buffParticle;
    public ParticleSystem BuffParticle => buffParticle;
    [SerializeField] private bool particleEveryTurn;
    public bool ParticleEveryTurn => particleEveryTurn;
    [SerializeField] private float particleDelay;
    public float ParticleDelay => particleDelay;

    /// <summary>
    /// Holds the instance spawned by PlayParticle; each call replaces the reference, and OnDecay
    /// and OnDestroy destroy its GameObject.
    /// </summary>
    protected ParticleSystem myParticle;

    /// <summary>
    /// Reset to 1 by OnEnable each time the component is enabled.
    /// </summary>
    public int ActualTurn { get; set; }
    public int CastRound { get; set; }


    public enum BuffState
    {
        none,
        KO,
        reeling
    }

    public BuffState state;

    public enum BuffBehaviour
    {
        General,
        OnAttribute,
        OnRecDmg,
        OnActionBegin,
        OnActionEnd,
        OnDealDmg,
        OnTurnEnd,
        OnDetonate
    }

    public enum EmissionPoint
    {
        none,
        head,
        middle,
        foot,
        floor,
        launcher,
        weapon1,
        weapon2
    }

    public EmissionPoint emissionPoint = EmissionPoint.middle;

    public float HealthPoints { get; set; }

    public int Counter { get; set; }


    /// <summary>
    /// Write-only; OnDecay passes the stored encounter to whichever combatant receives
    /// mForcedSkillOnDecay.
    /// </summary>
    public Encounter ForcedSkillTarget
    {
        set => mForcedSkillTarget = value;
    }

    public GameObject Prop
    {
        get => prop;
        set => prop = value;
    }

    public GameObject ActiveProp
    {
        get => iProp;
        set => iProp = value;
    }

    /// <summary>
    /// sdfx falls back to an sdFX on the same GameObject only when none was assigned; if neither
    /// exists it stays null.
    /// </summary>
    void Start()
    {
        mIntProperties = new Dictionary<string, int>();

        if (sdfx == null)
        {
            if (GetComponent<sdFX>())
            {
                sdfx = GetComponent<sdFX>();
            }
        }
    }

    /// <summary>
    /// Unity calls this on every enable, including before the first Start, so a re-enabled buff
    /// restarts its turn count at 1.
    /// </summary>
    void OnEnable()
    {
        ActualTurn = 1;
    }

    /// <summary>
    /// Subclasses override this to report the hook they react to; the base buff reports General.
    /// </summary>
    public virtual BuffBehaviour WhatAmI()
    {
        return BuffBehaviour.General;
    }

    /// <summary>
    /// The animator bool named by mIdleOverride is set to true and stays on until OnDecay or
    /// OnDestroy clears it. For a KO buff, effect 5 of the target plays unless combat is in its
    /// preparation phase. The try/catch swallows any exception from that call, such as a missing
    /// index or a null reference, so initialisation goes on.
    /// </summary>
    public virtual void OnInit()
    {
        if (!string.IsNullOrEmpty(mIdleOverride))
        {
            Target.GetAnimator().SetBool(mIdleOverride, true);
        }

        if (state == BuffState.KO && !ZombieManager.GetInstance().combatManager.preparerationPhase)
        {
            try
            {
                Target.SDFX[5].FireInTheHole();
            }
            catch
            {
            }
        }
    }

    void OnDestroy()
    {
        // Skipped outside play mode, so editor teardown does not touch animators or props; unlike
        // OnDecay, this also checks that Target still exists before clearing the bool.
        if (Application.isPlaying)
        {
            if (iProp)
            {
                Destroy(iProp);
            }

            if (myParticle != null)
            {
                Destroy(myParticle.gameObject);
            }

            if (!string.IsNullOrEmpty(mIdleOverride) && Target)
            {
                Target.GetAnimator().SetBool(mIdleOverride, false);
            }
        }
    }

    /// <summary>
    /// Teardown run when the buff expires. A KO buff plays target effect 6, with exceptions
    /// swallowed.
    /// </summary>
    public virtual void OnDecay()
    {
        if (state == BuffState.KO)
        {
            try
            {
                Target.SDFX[6].FireInTheHole();
            }
            catch
            {
            }
        }

        if (mForcedSkillOnDecay != null)
        {
            // A positive buff forces the caster to use the skill; any other buff forces the
            // target. Both get mForcedSkillTarget as the target encounter.
            if (mPositiveBuff)
            {
                // Logging only; it reads mFighters[0] of the forced target, so it needs that
                // encounter set while debugAI is on.
                if (Caster.debugAI)
                {
                    Debug.Log(mForcedSkillOnDecay.mSkillID + " is being passed to combatant.forceSkill of " +
                              Caster.mCombatantID);
                    Debug.Log("Forced skill will be carried out on " + mForcedSkillTarget.mFighters[0].mCombatantID);
                }

                Caster.ForceSkill = mForcedSkillOnDecay;
                Caster.ForceSkillTarget = mForcedSkillTarget;
                if (Caster.debugAI)
                {
                    if (Caster.ForceSkillTarget.mFighters[0] == null)
                    {
                        Debug.LogError(Caster.mCombatantID + ".ForceSkillTarget.mFighters[0] is null");
                    }
                    else
                    {
                        Debug.Log("First target is " + Caster.ForceSkillTarget.mFighters[0].mCombatantID);
                    }
                }
            }
            else
            {
                // Logged through LogError on every call, whatever the debug setting.
                Debug.LogError(mForcedSkillOnDecay.mSkillID + " is being passed to combatant.forceSkill of " +
                               Target.mCombatantID);
                Target.ForceSkill = mForcedSkillOnDecay;
                Target.ForceSkillTarget = mForcedSkillTarget;
            }
        }

        // Undoes the animator bool set in OnInit.
        if (!string.IsNullOrEmpty(mIdleOverride))
        {
            Target.GetAnimator().SetBool(mIdleOverride, false);
        }

        if (iProp)
        {
            Destroy(iProp);
        }

        if (myParticle != null)
        {
            Debug.Log("Destroying my particle on decay!");
            Destroy(myParticle.gameObject);
        }
    }


    /// <summary>
    /// Coroutine that does nothing when ep is null. Otherwise it waits particleDelay seconds and
    /// spawns buffParticle at ep's position with the prefab's own rotation. The particle becomes a
    /// child of ep only if sdfx exists and its AttachToParent is true; otherwise it stays at the
    /// spawn point. With particleDelay 0.5 the particle appears half a second after StartCoroutine.
    /// </summary>
    public IEnumerator PlayParticle(Transform ep)
    {
        if (ep != null)
        {
            yield return new WaitForSeconds(particleDelay);
            ParticleSystem bang = Instantiate(buffParticle, ep.position, buffParticle.transform.rotation) as ParticleSystem;
            myParticle = bang;
            if (sdfx != null)
            {
                if (sdfx.AttachToParent)
                {
                    bang.transform.parent = ep;
                }
            }
        }
    }


    /// <summary>
    /// Fires sdfx at once and then yields one frame; sdfx must be non-null.
    /// </summary>
    public IEnumerator PlaySound()
    {
        sdfx.FireInTheHole();
        yield return null;
    }

    /// <summary>
    /// Returns the lowercase name of emissionPoint, for example weapon2 gives "weapon2". For none,
    /// and any value not listed, it returns null.
    /// </summary>
    public string GetEmissionPointAsString()
    {
        switch (emissionPoint)
        {
            case EmissionPoint.floor:
                return "floor";
            case EmissionPoint.foot:
                return "foot";
            case EmissionPoint.head:
                return "head";
            case EmissionPoint.launcher:
                return "launcher";
            case EmissionPoint.middle:
                return "middle";
            case EmissionPoint.weapon1:
                return "weapon1";
            case EmissionPoint.weapon2:
                return "weapon2";
        }

        return null;
    }
}
