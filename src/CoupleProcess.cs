/*
 * Runs an escort event in which two civilian allies join a defense combat, and the reward depends
 * on how many of them survive. Start drops the event when the party is too large; otherwise it
 * queues Couple_Start. A "fight" value starts the defense combat and adds both civilians as allied
 * troops. It also begins a death count in states["Deaths"], which OnDeath increments and
 * OnCombatEnded reads to choose reward text and items. The final "done" value records rescued
 * civilians and finishes the event.
 */
using UnityEngine;
using System;
using PixelCrushers.DialogueSystem;

[Serializable]
public class CoupleProcess : EventProcess
{
	bool night;
	public CoupleProcess()
	{
		
	}

	public CoupleProcess(bool pNight)
	{
        night = pNight;		
	}
	
	public override string GetId()
	{
		return "Couple";
	}

    public override void Start()
    {
        base.Start();
		// With more than two members the event is destroyed before any dialogue or popup is shown.
		if (ZombieManager.GetInstance().partyManager.party.Count > 2)
		{
			Destroy(false,true);
			return;
		}
        DialogueQueue.GetInstance().AddDialogue("Couple_Start");
        GuiPopup.ShowPopup(PopupType.Icon, "explore_couple" + (night ? "_night" : string.Empty), string.Empty, null);
	}
	
	/// <summary>
	/// Notifies this instance when data changed
	/// </summary>
	protected override void OnDataChanged(string key, string value)
	{
		if (key == "Couple" && value == "done")
		{
			int deaths = int.Parse(states["Deaths"]);
            // The rescued count is 2 minus deaths, so 0, 1 or 2; the event finishes successfully
            // only when nobody died.
            Stats.IncreaseStat(new Statistic(Parameter.RescuedCivilians, (2-deaths), false), true);
			Finish(deaths == 0);
			Destroy(false,false);			
		}
		else if (key == "Couple" && value == "no")
		{
			Finish(false);
			Destroy(true, true);	
		}
		else if (key == "Couple" && value == "fight" )
		{
			GuiPopup.HidePopup();
            // Both handlers are attached before combat starts so that every civilian death and the
            // defense end are seen.
            CombatManager.DefenseEnd += OnCombatEnded;
			ZombieCombatant.FighterDeath += OnDeath;
			ZombieManager.GetInstance().adventureManager.StartDefenseCombat(Resources.Load<DefenseCombat>("DefenseQuestCiv"), 3, true);

			var troop = (GameObject.Instantiate(Resources.Load("Civilian_Man")) as GameObject).GetComponent<Combatant>();
			// In dungeons whose ID contains "City", each civilian gets five extra levels.
			if (ZombieManager.GetInstance().adventureManager.currentDungeon.mDungeonID.Contains("City"))
			{
				troop.Level += 5;
			}
            ZombieManager.GetInstance().combatManager.AddAlliedTroop(troop);
			troop = (GameObject.Instantiate(Resources.Load("Civilian_Woman")) as GameObject).GetComponent<Combatant>();
			if (ZombieManager.GetInstance().adventureManager.currentDungeon.mDungeonID.Contains("City"))
			{
				troop.Level += 5;
			}	
            ZombieManager.GetInstance().combatManager.AddAlliedTroop(troop);		
			// Deaths starts at "0" here; OnDeath and the "done" branch read it.
			states.Add("Deaths","0");
			ZombieManager.GetInstance().adventureManager.Fight();
		}
	}
	
	/// <summary>
	/// Called on end of combat
	/// </summary>
	void OnCombatEnded()
	{
        Debug.Log("CombatEnd");
        CombatManager.DefenseEnd -= OnCombatEnded;
		ZombieCombatant.FighterDeath -= OnDeath;
		var deaths  = int.Parse(states["Deaths"]);
		// One death gives text "3". No deaths rolls 0-100 inclusive: below 20 gives text "0" and
		// no item, 20-59 gives text "1" and a MedicalMun, and 60-100 gives text "2" and a
		// SpecialPiece. Two deaths fail the event with no reward dialogue.
		if (deaths == 1)
		{
			states["Text"] = "3";
			DialogueQueue.GetInstance().AddDialogue("Couple_Reward");
		}
		else if (deaths == 0)
		{
			int value = UnityEngine.Random.Range(0,101);
			
			if (value < 20)
			{
				states["Text"] = "0";
			}
			else if (value < 60)
			{
				states["Text"] = "1";
				ZombieManager.GetInstance().partyManager.AddItem(new MedicalMun(1),false, true);	
			}
			else 
			{
				states["Text"] = "2";
				ZombieManager.GetInstance().partyManager.AddItem(new SpecialPiece(0, 2),false, true);		
			}
			DialogueQueue.GetInstance().AddDialogue("Couple_Reward");
		}
		else
		{
			Finish(false);
			Destroy(false,false);
		}
        // Runs on every outcome, removing the civilians added for this combat.
        ZombieManager.GetInstance().combatManager.ClearAlliedTroops();
    }

	/// <summary>
	/// Raises the death event
	/// </summary>
	void OnDeath(Combatant c)
	{
		if (c.mCombatantID == "Civilian_Man" || c.mCombatantID == "Civilian_Woman")
		{
			// A random text of "0" or "1" picks the death line; the second death always uses "2".
			states["Text"] = UnityEngine.Random.Range(0,2).ToString();
			int deaths = int.Parse(states["Deaths"]);
			deaths++;
			states["Deaths"] = deaths.ToString();
			if (deaths == 2)
			{
				states["Text"] = "2";
			}
			
			if (ZombieManager.GetInstance().partyManager.GetParty().Count > 1)
			{
				// Makes the chosen entry's speaker the second party member's actor, which is why
				// this needs at least two members.
				DialogueManager.MasterDatabase.GetConversation("Couple_Death").GetDialogueEntry("Text" + states["Text"]).ActorID = DialogueManager.MasterDatabase.GetActor(ZombieManager.GetInstance().partyManager.GetParty()[1].mCombatantID).id;
				DialogueQueue.GetInstance().AddDialogue("Couple_Death");
			}
		}
	}
}
