/*
 * When enabled as a step of a sequential event, finds every on-received-damage buff on the acting
 * combatant, builds a damage value from each buff's caster and passes it to the buff manager, then
 * finishes the event.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class BuffCheckRecDmg : MonoBehaviour
{
    BuffManager bMan;
    Combatant dude;

    [SerializeField]
    SequentialEvent myEvent;
    [SerializeField]
    CombatAction myCombatAction;
    [SerializeField]
    LocalVariables myLocals;

    void OnEnable()
    {
        Debug.Log("BuffCheckRecDmg on Buffchech_Rundenstart enabled");
        bMan = ManagerSama.GetInstance().buffManager;
        dude = myCombatAction.GetCombatant();
        StartCoroutine(IterateStatusEffects());
    }

    IEnumerator IterateStatusEffects()
    {
        Debug.Log("Checking if " + dude.mCombatantID + " has RecDmg buffs");
        foreach (BuffOnRecDmg b in bMan.GetBuffsByTarget<BuffOnRecDmg>(dude, BuffBase.BuffBehaviour.OnRecDmg))
        {
            Damage debuffDmg = new Damage();
            // The physical part is the caster's base strength plus weapon damage, and the psi part
            // is the caster's base intelligence.
            debuffDmg.PhysicalDamage = b.Caster.baseStrength + b.Caster.mEquipment.WeaponSlot.Damage();
            debuffDmg.PsiDamage = b.Caster.baseIntelligence;
            bMan.CheckBuffOnRecDmg(b, debuffDmg, dude);
        }
        
        // The event is finished after the loop, so the sequence continues only once every buff has
        // been checked.
        myEvent.FinishHim();
        yield return null;
    }
}
