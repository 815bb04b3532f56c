/*
 * Trigger system. TriggerEvents collected under this object are filtered by engine event, a day
 * filter and an optional stored variable. Their condition syntax is then evaluated, and their
 * effects run when it is true. The shown conditions and effects read and change HP through
 * DebugTriggerTester.
 */
using UnityEngine;
using System.Collections.Generic;

public class TriggerManager : MonoBehaviour {

	public enum EngineEvent{General, 
							ResourceChanged, 
							InventarChanged, 
							HpChanged, 
							XpChanged,
							DungeonEntered,
							DungeonLeft,
							LevelEntered,
							ItemBought,
							ItemCrafted,
							ItemFound,
							ItemThrown,
							ItemSold,
							EnemyKilled,
							CombatWon,
							CombatStarted,
							QuestFullfilled,
							EventStarted,
							EventExpired};


	private static TriggerManager instance;
	private Dictionary<string, string> stringStorage;
	private List<TriggerEvent> triggers;

    public TriggerManager()
    {
    }

	// Use this for initialization
	void Awake () 
	{
		instance = this;
		stringStorage = new Dictionary<string, string>();
		triggers = new List<TriggerEvent>();

		// Only active TriggerEvents present at Awake are collected, including any on this object
		// itself.
		triggers.AddRange( GetComponentsInChildren<TriggerEvent>() );
	}
	
	void Start () 
	{
	
	}

	public static TriggerManager Instance()
	{
		return instance;
	}

	public void CheckTriggers(EngineEvent pEventFilter)
	{
		foreach( TriggerEvent tE in triggers )
		{
			bool dayFilterPassed = false;
			// A trigger passes when its filter matches the event or is General, its dayFilter is 0
			// or -1, and any filter variable's stored string equals the expected value.
			if(tE.engineEventFilter == pEventFilter || tE.engineEventFilter == EngineEvent.General)
			{
				if(tE.dayFilter == 0 || tE.dayFilter == -1)
				{
					if(string.IsNullOrEmpty(tE.filterVariable))
					{
						dayFilterPassed = true;
					}else
					{
						string storedValue;
						if(this.stringStorage.TryGetValue(tE.filterVariable, out storedValue) && storedValue == tE.filterVariableValue)
						{
							dayFilterPassed = true;
						}
					}
				}
			}
			if(dayFilterPassed && ExamineTriggerConditions(tE))
			{
				ExecuteTriggerEffects(tE);
			}
		}
	}
	
	private bool ExamineTriggerConditions(TriggerEvent pTrigger)
	{
		TriggerCondition[] conditions = pTrigger.conditions;
		string syntax = pTrigger.conditionSyntax;
		 
		//replace all condition evaluations with true of false
		for(int i = conditions.Length - 1; i >= 0; i--)
		{
			// Replacing from the highest index down turns "10" into True or False before "1" could
			// split it. For example, "0 && 1" with true and false becomes "True && False" for this
			// object's ExpressionParser.
			syntax = syntax.Replace( i.ToString(), ResolveCondition(conditions[i]).ToString() );
		}
		//parse via expression parsers
		if(GetComponent<ExpressionParser>().Parse( syntax ))
		{
			return true;
		}
		return false;
	}
	
	private bool ResolveCondition(TriggerCondition pCond)
	{
		// Only CombatantAHpFull is resolved: true when the named combatant's HP is exactly 100.
		// Every other condition is false.
		if( pCond.condition == TriggerCondition.Condition.CombatantAHpFull)
		{
			if(DebugTriggerTester.Instance().GetHp( pCond.paraStrings[0] ) == 100)
			{
				return true;
			}
			return false;
		}else
		{
			return false;
		}
	}
	
	private void ExecuteTriggerEffects(TriggerEvent pTrigger)
	{
		TriggerEffect[] effects = pTrigger.effects;
		
		foreach( TriggerEffect eff in effects )
			{
			// Only HealCombatantByNHp runs; the first string is the name and the first int the
			// amount.
			if( eff.effect == TriggerEffect.Effect.HealCombatantByNHp )
			{
				string whom = eff.paraStrings[0];
				int howMuch = eff.paraInts[0];
				DebugTriggerTester.Instance().HealOne( whom, howMuch );
			}		
		}
	}
	
	public void ResourceChanged(string id, int value)
	{
		// ResourceChanged("gold", 20), for example, stores "20" under gold, so a trigger filtered
		// on gold with "20" passes.
		stringStorage[id] = value.ToString();
		CheckTriggers(EngineEvent.ResourceChanged);
	}
}
