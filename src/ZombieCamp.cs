/*
 * Keeps the camp's shared state on top of PartyManager: two threat levels and three resource
 * counts, serialized as the Threats and Resources XML arrays, plus a job count map that is not
 * serialized. Every resource or threat change is passed on to Stats, the Book overviews and, for
 * gains, the quest manager. AfterLoad replays the loaded values through the same methods so those
 * views match the save. NextDayCalc drops temporary members and then runs each member's job costs,
 * job and day step. CombatantDied removes a member from every list and records the death, and
 * GetReport builds a text list of living and dead members.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

[System.Serializable]
public class ZombieCamp : PartyManager {

    [XmlIgnore]
    private Dictionary<Combatant.Job, int> organisation;

    /// <summary>
    /// Created on first access so the map exists even when the field was skipped by serialization;
    /// CombatantDied checks through this property before using the field directly.
    /// </summary>
    [XmlIgnore]
    public Dictionary<Combatant.Job, int> Organigram{
        get {
            if (organisation == null)
                organisation = new Dictionary<Combatant.Job, int>();
            return organisation;
        }
    }
    

    [XmlArray("Threats"),
    XmlArrayItem("Threat")]
    public int[] threadlevel = new int[2];


    [XmlArray("Resources"),
    XmlArrayItem("Resource")]
    public int[] ressources = new int[3];
    
    public override void AddCombatant (Combatant pComb)
    {
        // Members flagged noCampCharacter are never added to the camp lists; any combatant that is
        // not a ZombieCombatant makes the cast throw.
        if (!((ZombieCombatant)pComb).noCampCharacter)
            base.AddCombatant (pComb);
    }

	public int IncreaseThreat(Race race, int inc, bool fixedValue = false){
        if (fixedValue)
            threadlevel[(int)race] = inc;
        else
		    threadlevel[(int)race] += inc;

		// Clamping after either path keeps the level within 0..100: 95 plus 10 gives 105, which is
		// stored as 100, and a fixed value of -5 is stored as 0.
		threadlevel[(int)race] = Mathf.Clamp (threadlevel[(int)race], 0, 100);
        // Threat control receives the clamped total, not the increment.
        Book.Instance.threatcontrol.IncreaseThread(race, threadlevel[(int)race]);
		return threadlevel[(int)race];
	}

	public int GetThreatLevel(Race race){
		return threadlevel [(int)race];
	}

	public void SetRessource(Ressource res, int value)
	{
		ressources[(int)res] = value;
	}

	public bool UpdateRessource(Ressource res, int value, bool notify=false)
    {
		// A change that would take the stock below zero is rejected and nothing is updated: with 4
		// food, -5 is refused and -4 leaves 0.
		if( ressources[(int)res] + value >= 0 ){ // erlaubt
			ressources[(int)res] += value;
            // Both the stats and the overview get the new total rather than the change.
            ChangeResStat(res, ressources[(int)res]);
            Book.Instance.ressoverview.ChangedResource(res, ressources[(int)res]);

            if (notify)
            {
                ItemNotificationManager.DisplayNotification("Got_Resource", value.ToString() + " " + Localization.Get(res.ToString()), 5.0f);
            }

            // Only gains reach the quest manager, so spending and zero updates such as those in
            // AfterLoad raise no quest events.
            if (value > 0)
            {
                ZombieManager.GetInstance().questManager.CheckQuestTrigger(SDQuestTrigger.TriggerEvent.ResourceGathered, new object[2] { (int)res, value });
                ZombieManager.GetInstance().questManager.CheckAll(null);
            }
			return true;
		}else{// wertung nicht möglich
			return false;
		}
	}

    private void ChangeResStat(Ressource type, int value)
    {
        // A resource with no case here updates no statistic.
        switch (type)
        {
            case Ressource.Food:
                Stats.IncreaseStat(new Statistic(Parameter.Food, value, true), true);
                break;
            case Ressource.Mats:
                Stats.IncreaseStat(new Statistic(Parameter.Mat, value, true), true);
                break;
            case Ressource.Tools:
                Stats.IncreaseStat(new Statistic(Parameter.Utensil, value, true), true);
                break;
        }
    }

	public int GetRessource(Ressource res)
	{ // verzichtet auf funktion um unötige zuweisungsprozesse im bezug auf den variabe-check zu sparen
		return ressources[(int)res];
	}

	#region Day & Night
    /// <summary>
    /// Berechnet Party basierte Vorkommnisse des Tages.
    /// </summary>
    public void NextDayCalc()
    {
        // Platz an Leere Stellen
        for (int i = party.Count - 1; i >= 0; i--)
            if (party[i].temp)
            {
                // Walking backwards keeps the indices valid while removing; each temporary member
                // is taken out of both party and combatants.
                Combatant tempComb = party[i];
                party.Remove(tempComb);
                combatants.Remove(tempComb);
            }

        // A second pass catches temporary members that were in combatants but not in the party.
        for (int i = combatants.Count - 1; i >= 0; i--)
            if (combatants[i].temp)
            {
                party.Remove(combatants[i]);
                combatants.Remove(combatants[i]);
            }
        ResizeParty();
        CheckSurvivorAchievements();

        // Job costs are computed for every member before any job runs, and every job runs before
        // any member moves on to the next day.
        for (int i = 0; i < combatants.Count; i++)
            combatants[i].CalculateJobCosts();

        for (int i = 0; i < combatants.Count; i++)
            ((ZombieCombatant)combatants[i]).DoJob();

        for (int i = 0; i < combatants.Count; i++)
            ((ZombieCombatant)combatants[i]).NextDay();
    }
	#endregion



	public void CombatantDied(Combatant deadguy){
        Debug.Log("Uh " + deadguy.mCombatantID + " died!");
		ZombieCombatant zcDeath = (ZombieCombatant)deadguy;

        zcDeath.ResetState(CombatantState.Death);

        // The count for the member's job drops by one and the entry is removed when it reaches
        // zero, so Organigram keeps only jobs that still have someone assigned.
        if (zcDeath.job != null && Organigram.ContainsKey(zcDeath.job.ident))
        {
            organisation[zcDeath.job.ident]--;
            if (organisation[zcDeath.job.ident] == 0)
                organisation.Remove(zcDeath.job.ident);
        }
		if( party.Contains(deadguy) ){
			party.Remove(deadguy);
		}
		if( combatants.Contains(deadguy) ){
			combatants.Remove(deadguy);
		}
		if( awayCombatants.Contains(deadguy) )
            awayCombatants.Remove(deadguy);

		// Temporary members leave no record; only permanent ones go to the dead list and the
		// manager's raw death list, and they get an adventure death report for the current day
		// unless one was already set.
		if( !deadguy.temp ){
			deadcombatants.Add(deadguy);

			ZombieManager.GetInstance().rawDeathList.Add(deadguy.mCombatantID);
            if (zcDeath.death == null)
                zcDeath.death = new DeathReport(DeathSituation.Adventure, ZombieManager.GetInstance().Day);
		}

        // Losing the main character ends the game and skips the quest checks below.
        if (zcDeath.MainCharacter)
        {
            ZombieManager.GetInstance().GameOver();
        }
        else {
            // Quest Kill
            ZombieManager.GetInstance().questManager.CheckAll(null);
            // The CombatantDied trigger fires only outside a fight, while CheckAll runs in both
            // cases.
            if( !ZombieManager.GetInstance().combatManager.FightActive)
                // während eines Kampfes folgt CheckAll im Anschluss
                ZombieManager.GetInstance().questManager.CheckQuestTrigger(SDQuestTrigger.TriggerEvent.CombatantDied, new object[1] { deadguy.mCombatantID });
        }
    }

	#region Item Hadling
	public bool AddItem(Item i, bool force = false, bool notify=false)
	{   // OK - Zombie
		// Resources never enter the inventory: their amount is logged under the matching loot
		// statistic and added to the stock, and a resource type without a case is logged as food
		// loot.
		if( i is ZombieResource)
        {
			ZombieResource res = (ZombieResource)i;
            Parameter par;
            switch (res.type)
            {
                case Ressource.Food:
                    par = Parameter.Loot_Food;
                    break;
                case Ressource.Mats:
                    par = Parameter.Loot_Materials;
                    break;
                case Ressource.Tools:
                    par = Parameter.Loot_Tools;
                    break;
                default:
                    par = Parameter.Loot_Food;
                    break;
            }
            Stats.IncreaseStat(new Statistic(par, res.currentAmount, false), true);

			return UpdateRessource(res.type, res.currentAmount, notify);
		}

		// Other items go to the base inventory; a failed add shows the inventory-full notice even
		// when notify is false.
		bool added = base.AddItem (i,force);

        if (added == false)
        {
            ItemNotificationManager.DisplayNotification("Inventory_full", string.Empty, 5f);
        }
        else if (added == true && notify)
        {
            ItemNotificationManager.DisplayNotification("Got_Item", i.GetName(), 5f);
        }

		return added;
	}
	
	#endregion

	#region Misc
    public override void AfterLoad()
    {
		// Adding zero leaves each loaded count unchanged but pushes it to the stats and the
		// resource overview.
		for (int i = 0; i < ressources.Length; i++) {
			UpdateRessource((Ressource)i, 0);
		}

		for (int i = 0; i < threadlevel.Length; i++) {
			// Setting each threat to its own loaded value re-clamps it and sends it to threat
			// control.
			IncreaseThreat((Race)i, threadlevel[i], true);
		}

		base.AfterLoad ();
	}

	/// <summary>
	/// Each living member gets one line with name and localized state, then a blank line follows,
	/// then each dead member is listed as Deceased; the main character is named from the Dialogue
	/// System PlayerName variable through Lua, and everyone else by their localized ID.
	/// </summary>
	public string GetReport(){
		string report = "";
		foreach( Combatant comb in combatants ){
			ZombieCombatant zcReport = (ZombieCombatant)comb;
            if (zcReport.MainCharacter)
            {
                report += PixelCrushers.DialogueSystem.Lua.Run("return Variable[\"PlayerName\"]").AsString + " - ";
            }
            else
            {
                report += Localization.Get(zcReport.mCombatantID) + " - ";
            }
			if( zcReport.state == CombatantState.None )
				report += Localization.Get("Alive") + "\n";
			else
                report += Localization.Get(zcReport.state.ToString()) + "\n";
		}
		report += "\n";
		foreach( Combatant comb in deadcombatants ){
            ZombieCombatant zcReport = (ZombieCombatant)comb;
            if (zcReport.MainCharacter)
            {
                report += PixelCrushers.DialogueSystem.Lua.Run("return Variable[\"PlayerName\"]").AsString + " - ";
            }
            else {
                report += Localization.Get(zcReport.mCombatantID) + " - ";
            }
            report += Localization.Get("Deceased") + "\n";

		}
		return report;
	}
    #endregion

} // EOF
