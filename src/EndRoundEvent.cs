/*
 * When enabled, waits one second of scaled time, then has the parent's CombatManager sort attack
 * order and end the round, and finishes this object's SequentialEvent.
 */
using UnityEngine;
using System.Collections;

public class EndRoundEvent : MonoBehaviour 
{
    void OnEnable()
    {
        StartCoroutine(DelayEnd());
    }

    IEnumerator DelayEnd()
    {
        yield return new WaitForSeconds(1);
        
        transform.parent.GetComponent<CombatManager>().SortByAttackOrder();
        transform.parent.GetComponent<CombatManager>().EndRound();
        GetComponent<SequentialEvent>().FinishHim();

    }
}
