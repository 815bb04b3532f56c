/*
 * Runs the rescue of a civilian man as a defense combat in which he fights as an allied troop. The
 * first combat start after Start queues the opening dialogue and hooks the defense end and fighter
 * deaths. If he dies, the death is kept in states and the event fails when the defense ends. If he
 * survives, a random reward is granted and a reward dialogue queued. The "CivMan" key then
 * finishes the event, fails it or starts the fight.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CivManProcess : EventProcess
{
    public override string GetId()
    {
        return "Civ_Man";
    }

    public override void Start()
    {
        // Used in place of base.Start(). The event puts itself at the front of
        // EventProcess.currentEvents and starts with an empty states dictionary.
        EventProcess.currentEvents.Insert(0, this);
        states = new Dictionary<string, string>();
        // Hooked before the combat is set up, so the next combat start reaches OnCombatStarted.
        CombatManager.CombatStart += OnCombatStarted;

        ZombieManager.GetInstance().adventureManager.StartDefenseCombat(Resources.Load<DefenseCombat>("DefenseQuestCiv"), 2, true);
        var tmpAlly = ((GameObject)GameObject.Instantiate(Resources.Load("Civilian_Man"))).GetComponent<Combatant>();
        // In dungeons whose ID contains "City", the civilian joins five levels higher.
        if (ZombieManager.GetInstance().adventureManager.currentDungeon.mDungeonID.Contains("City"))
        {
            tmpAlly.Level += 5;
        }
        ZombieManager.GetInstance().combatManager.AddAlliedTroop(tmpAlly);
        ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter.mEncounterType = Encounter.EncounterType.Combat;
        Book.OpenBook(BookStates.Overview, BookStates.Prefight);
    }

    protected override void OnDataChanged(string key, string value)
    {
        if(key == "CivMan" && value == "done")
        {
            Finish(true);
            Stats.IncreaseStat(new Statistic(Parameter.RescuedCivilians, 1));
            Destroy(false, false);
        }
        else if(key == "CivMan" && value == "fail")
        {
            Finish(false);
            Destroy(false, false);
        }
        else if(key == "CivMan" && value == "fight")
        {
            ZombieManager.GetInstance().adventureManager.Fight();
        }
    }

    protected override void Cleanup()
    {
        // Removing a handler that is not attached does nothing for C# events, so this can run at
        // any stage of the event.
        CombatManager.CombatStart -= OnCombatStarted;
        CombatManager.DefenseEnd -= OnCombatEnded;
        ZombieCombatant.FighterDeath -= OnDeath;
    }

    private void OnCombatStarted()
    {
        // This is a one-shot handler: only the first combat start queues the opening dialogue.
        CombatManager.CombatStart -= OnCombatStarted;
        DialogueQueue.GetInstance().AddDialogue("CivMan_Start");

        CombatManager.DefenseEnd += OnCombatEnded;
        ZombieCombatant.FighterDeath += OnDeath;
    }

    private void OnCombatEnded()
    {
        CombatManager.DefenseEnd -= OnCombatEnded;
        ZombieCombatant.FighterDeath -= OnDeath;
        // Checks "Death", which OnDeath sets when the civilian falls during the defense.
        if (states.ContainsKey("Death") && states["Death"] == "true")
        {
            Finish(false);
            Destroy(false, false);
        }
        else
        {
            // Range(0, 101) yields 0 to 100. Rolls 0–19 record text "0" with no item, 20–59 record
            // text "1" with 6 materials, and 60–100 record text "2" with one tool.
            var tmpR = UnityEngine.Random.Range(0, 101);

            if (tmpR < 20)
            {
                states["Text"] = "0";
            }
            else if (tmpR < 60)
            {
                states["Text"] = "1";
                ZombieManager.GetInstance().partyManager.AddItem(new ZombieResource(Ressource.Mats, 6));
            }
            else
            {
                states["Text"] = "2";
                ZombieManager.GetInstance().partyManager.AddItem(new ZombieResource(Ressource.Tools, 1));
            }

            DialogueQueue.GetInstance().AddDialogue("CivMan_Reward");
        }
        // Runs on both paths, so the civilian leaves the allied troops whether he lived or died.
        ZombieManager.GetInstance().combatManager.ClearAlliedTroops();
    }

    private void OnDeath(Combatant c)
    {
        // Deaths of any other fighter are ignored.
        if (c.mCombatantID == "Civilian_Man")
        {
            // Picks one of the death lines Text0 to Text2 and flags the death for OnCombatEnded.
            states["Text"] = UnityEngine.Random.Range(0, 3).ToString();
            states["Death"] = "true";
            ZombieCombatant.FighterDeath -= OnDeath;

            // The death line's actor is set to the second party member by ID. With a one-member
            // party, no death dialogue is queued.
            if (ZombieManager.GetInstance().partyManager.GetParty().Count > 1)
            {
                PixelCrushers.DialogueSystem.DialogueManager.MasterDatabase.GetConversation("CivMan_Death")
                    .GetDialogueEntry("Text" + states["Text"]).ActorID = PixelCrushers.DialogueSystem.DialogueManager.MasterDatabase.GetActor(ZombieManager.GetInstance().partyManager.GetParty()[1].mCombatantID).id;
                DialogueQueue.GetInstance().AddDialogue("CivMan_Death");
            }
        }
    }
}
