/*
 * Runs the smuggler encounter, which takes resources from the party and can give them back. Start
 * rolls a resource type and amount, deducts it and queues the opening dialogue. It also hooks the
 * end of that conversation and the adventure's level advances. A "yes" choice starts a scavenger
 * fight whose end returns the amount, and a "no" choice fails the event. When a dungeon advance
 * reaches the "Revenge" level, waitForResume is set, and Resume later queues the follow-up
 * dialogue.
 */
using UnityEngine;

[System.Serializable]
public class SmugglerProcess : EventProcess
{
    /// <summary>
    /// Holds the short dungeon name that is appended to the popup icon key. Only the one-argument
    /// constructor sets it.
    /// </summary>
    private string dungeon;

    public SmugglerProcess(string pDungeon)
    {
        // Maps night dungeon IDs to short names. Any unlisted ID falls back to "Highway".
        switch (pDungeon)
        {
            case "Landstrasse_night":
                dungeon = "Highway";
                break;
            case "City_Night":
                dungeon = "City";
                break;
            case "Wald_Night":
                dungeon = "Forest";
                break;
            default:
                dungeon = "Highway";
                break;
        }
    }

    public SmugglerProcess()
    {
    }

    public override string GetId()
    {
        return "Smuggler";
    }

    public override void Start()
    {
        base.Start();
        states["Dungeon"] = dungeon;

        // Yields 0 or 1. The value is stored as "Type" and also cast to Ressource to pick the
        // resource.
        var tmpType = Random.Range(0, 2);

        states["Type"] = tmpType.ToString();
        var amount = 0;

        // The revenge level is the current progress plus 4 to 8. With progress 10, it lands on 14
        // to 18.
        var progress = ZombieManager.GetInstance().adventureManager.currentDungeon.Progress + Random.Range(4, 9);

        states["Revenge"] = progress.ToString();

        // Type 0 asks for 6 to 12 units and type 1 for 2 to 4.
        if (tmpType == 0)
        {
            amount = Random.Range(6, 13);
        }
        else
        {
            amount = Random.Range(2, 5);
        }

        // Handles three cases: the party has the full amount, has none, or has less. With 3
        // requested and 2 held, the amount shrinks to 2 and everything held is taken.
        if(ZombieManager.GetInstance().partyManager.GetRessource((Ressource)tmpType) >= amount)
        {
            states["Amount"] = amount.ToString();
            DialogueQueue.GetInstance().Numbers = new int[] { int.Parse(states["Amount"]) };
            DialogueQueue.GetInstance().AddDialogue("Smuggler_Dialogue_1");

            GuiPopup.ShowPopup(PopupType.Icon, "Explore_Smuggler_" + states["Dungeon"], string.Empty, null, true);

            DialogueQueue.ConversationEndEvent += EndOfDialog;

            // The deduction is a negative update. EndOfCombat later adds the same stored amount
            // back.
            ZombieManager.GetInstance().partyManager.UpdateRessource((Ressource)int.Parse(states["Type"]), -int.Parse(states["Amount"]));
            // NextLevel watches every level advance until the revenge level. Cleanup removes it if
            // the event ends first.
            AdventureManager.AdvanceEvent += NextLevel;
        }
        else if(ZombieManager.GetInstance().partyManager.GetRessource((Ressource)tmpType) == 0)
        {
            // Nothing was hooked on this path, so the event is removed without any events to
            // unhook.
            Destroy(false, true);
        }
        else
        {
            amount = ZombieManager.GetInstance().partyManager.GetRessource((Ressource)tmpType);
            states["Amount"] = amount.ToString();
            DialogueQueue.GetInstance().Numbers = new int[] { int.Parse(states["Amount"]) };
            DialogueQueue.GetInstance().AddDialogue("Smuggler_Dialogue_1");

            GuiPopup.ShowPopup(PopupType.Icon, "Explore_Smuggler_" + states["Dungeon"], string.Empty, null, true);

            DialogueQueue.ConversationEndEvent += EndOfDialog;

            ZombieManager.GetInstance().partyManager.UpdateRessource((Ressource)int.Parse(states["Type"]), -int.Parse(states["Amount"]));
            AdventureManager.AdvanceEvent += NextLevel;
        }
    }

    protected override void OnDataChanged(string key, string value)
    {
        switch (key)
        {
            case "Choice":
                if(value == "yes")
                {
                    Debug.Log("Starting Fight olee");
                    // Hooked before Fight(), so EndOfCombat runs when this scavenger fight ends.
                    CombatManager.CombatEnd += EndOfCombat;

                    ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter =
                        ZombieManager.GetInstance().adventureManager.currentDungeon.PrepareScavangers();

                    // Sets the prepared scavenger encounter's lootValue to 3 before the fight.
                    ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter.lootValue = 3;

                    ZombieManager.GetInstance().adventureManager.Fight();
                }else if(value == "no")
                {
                    Finish(false);
                    Destroy(false, true);
                }
                break;
            case "Smuggler":
                if(value == "done")
                {
                    Finish(true);
                    Destroy(false, false);
                }
                break;
            default:
                // Any key other than "Choice" and "Smuggler" is logged as an error and otherwise
                // ignored.
                Debug.LogError("Unhandled: " + key + " - " + value);
                break;
        }
    }

    protected override void Cleanup()
    {
        AdventureManager.AdvanceEvent -= NextLevel;
    }

    private void EndOfCombat()
    {
        CombatManager.CombatEnd -= EndOfCombat;
        // Uses the amount from states, so the dialogue shows, and the party regains, exactly what
        // Start took.
        DialogueQueue.GetInstance().Numbers = new int[] { int.Parse(states["Amount"]) };
        DialogueQueue.GetInstance().AddDialogue("Smuggler_Dialogue_3");
        ZombieManager.GetInstance().partyManager.UpdateRessource((Ressource)int.Parse(states["Type"]), int.Parse(states["Amount"]));
    }

    private void StartOfCombat()
    {
        CombatManager.CombatStart -= StartOfCombat;
        ZombieManager.GetInstance().combatManager.showPostfight = false;
    }

    private void EndOfDialog()
    {
        ZombieManager.GetInstance().ShowPrefight();
        // This is a one-shot handler: the prefight screen opens only after the first conversation
        // ends.
        DialogueQueue.ConversationEndEvent -= EndOfDialog;
    }

    private void NextLevel(int newLevel, AdventureManager.AdventureType type)
    {
        // Only the exact revenge level matches. A dungeon advance there unhooks this handler and
        // sets waitForResume; other adventure types leave it hooked.
        if(newLevel == int.Parse(states["Revenge"]))
        {
            if (type == AdventureManager.AdventureType.Dungeon)
            {
                Debug.Log("FOUND HIM !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
                AdventureManager.AdvanceEvent -= NextLevel;
                waitForResume = true;
            }
        }
    }

    public override void Resume()
    {
        DialogueQueue.GetInstance().AddDialogue("Smuggler_Dialogue_2");
    }
}
