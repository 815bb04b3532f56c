using System;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// SDquestTrigger is used to trigger events. The currently active quests are checked for questtrigger.
/// </summary>
[Serializable()]
public class SDQuestTrigger {

    /// <summary>
    /// All events that can trigger Quests.
    /// </summary>
    public enum TriggerEvent
    {
        LevelReached,
        CombatantDied,
        DungeonEntered,
        ItemLooted,
        StartSpecialEncounter,
        CombatStarted,
        FinishSpecialEncounter,
        ReachedWave,
        ItemCrafted,
        CombatantHealed,
        MapOpened,
		Lua,
		ItemSold,
        NextDayDialogues,
        OnStart,
        OnEnd,
        OnComplete,
        OnFail,
        CombatEnd,
        ResourceGathered,
        GameOver,
        DefenseCombatEnd,
        CombatPreStart,
        TryUnequip,
		EnemiesPrepared
    }

	public TriggerEvent triggerEvent;

	//Arguments for the trigger. Every event can have specific arguments. For more information see the questdesigner script.
	public string[] args = new string[0];
	
	//Is the trigger repeatable?
	public bool repeatable;
	//Is the trigger already triggered?
	public bool triggered;
	
	//Reactions to start when the trigger is triggered.
	public Reaction[] reactions = new Reaction[0];
	
	//Additional conditions to check before triggering the reaction.
	public QuestCondition[] conditions = new QuestCondition[0];

    public SDQuestTrigger() { }

    /// <summary>
    /// Initializes a new instance of the <see cref="SDQuestTrigger"/> class.
    /// </summary>
    /// <param name="pEvent">The TriggerEvent to trigger that quest. E.g. LevelReached</param>
    /// <param name="pArgs">Additional args. The length and use can differ greatly depending on the event.</param>
    /// <param name="pRepeatable">If set to <c>true</c> the trigger will be triggered every time the event occurs. Otherwise only once.</param>
    /// <param name="pConditions">Conditions to check before triggering. Can be null.</param>
    /// <param name="pReactions">Reactions to trigger when the event occurs. Can be null.</param>
    public SDQuestTrigger(TriggerEvent pEvent, string[] pArgs = null, bool pRepeatable = false, QuestCondition[] pConditions = null, Reaction[] pReactions = null)
	{
		triggerEvent = pEvent;
		
		if(pArgs == null)
		{
			args = new string[0];
		}
		
		else
		{
			args = pArgs;
		}
		
		repeatable = pRepeatable;
		
		if(pConditions == null)
		{
			conditions = new QuestCondition[0];
		}
		
		else
		{
			conditions = pConditions;
		}
		
		if(pReactions == null)
		{
			reactions = new Reaction[0];
		}
		
		else
		{
			reactions = pReactions;
		}
	}

    /// <summary>
    /// Tries to trigger the trigger. Returns true when successful.
    /// </summary>
    /// <param name="pEvent">Event to try to trigger with, together with the corresponding arguments.</param>
    /// <param name="pArgs">All additional args corresponding to the TriggerEvent.</param>
    /// <param name="quest">The parent quest reference.</param>
    /// <returns></returns>
	public bool Trigger(TriggerEvent pEvent, object[] pArgs, Quest quest)
	{
        if (pArgs == null)
            pArgs = new object[0];

		if(quest == null)
		{
			return false;
		}
		
		if(pEvent == triggerEvent && ((!repeatable && !triggered) || repeatable))
		{
			if(pArgs.Length != args.Length && pEvent != TriggerEvent.Lua)
			{
				return false;
			}
			
			else
			{	
				//check trigger arguments
				bool check = true;
				for(int i = 0; i < args.Length; i++)
				{
					if(args[i] != "[all]" && (i >= pArgs.Length || args[i] != pArgs[i].ToString()))
					{
                        check = false;
						break;
					}
				}
				//conditions
				foreach(QuestCondition cond in conditions)
				{
					if(!QuestCondition.Check(cond, quest))
					{
                        check = false;
						break;
					}
				}
				
				//trigger reactions
				if(check)
				{
                    triggered = true;
					foreach(Reaction reaction in reactions)
					{
						reaction.Execute(quest);
					}

                    return true;
				}
			}
		}

        return false;
	}
}
