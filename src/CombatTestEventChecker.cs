using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Optional component on the CombatManager that records what happens in a fight (turn start,
/// attack, hit, turn end, death), for checking a fight step by step.
/// </summary>
public class CombatTestEventChecker : MonoBehaviour
{
	public enum Situation
	{
		OnTurnStart,
		OnAttack,
		OnGetHit,
		OnEndTurn,
		OnDie
	}

	public class CombatSituationInfo
	{
		public Combatant[] combatants;
		public Situation situation;
		public Combatant actor;
		public Damage damage;

		public CombatSituationInfo(Combatant[] pCombatants, Situation pSituation, Combatant pActor)
			: this(pCombatants, pSituation, pActor, null)
		{
		}

		public CombatSituationInfo(Combatant[] pCombatants, Situation pSituation, Combatant pActor, Damage pDamage)
		{
			combatants = pCombatants;
			situation = pSituation;
			actor = pActor;
			damage = pDamage;
		}
	}

	public bool logSituations;
	public List<CombatSituationInfo> situations = new List<CombatSituationInfo>();

	public void Check(CombatSituationInfo info)
	{
		situations.Add(info);
		if (logSituations)
			Debug.Log(info.situation + ": " + (info.actor != null ? info.actor.mCombatantID : "-"));
	}

	public void ClearTests()
	{
		situations.Clear();
	}
}
