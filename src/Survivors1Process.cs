/*
 * Runs the survivors encounter in several stages, driven by dialogue keys and combat events.
 * Accepting starts a quest and a fight against survivors with showPostfight turned off. The
 * "Survivors_Combat" key can end that fight early, let it continue, or switch to a new fight
 * against punks. states["Survivors"] records which fight is running, and EndOfCombat uses it to
 * either queue the closing dialogue or fail the event. The "Survivors" done key grants a forged
 * weapon and opens the postfight book.
 */
using UnityEngine;

[System.Serializable]
public class Survivors1Process : EventProcess
{
    public override string GetId()
    {
        return "Survivors_1";
    }

    public override void Start()
    {
        base.Start();
        GuiPopup.ShowPopup(PopupType.Icon, "explore_survivor", string.Empty);

        // Yields 1 to 4. The "Survivors" done step casts it to GuiList.WeaponType for the reward
        // weapon.
        var tmpReward = Random.Range(1, 5);
        states["Reward"] = tmpReward.ToString();

        states["Result"] = "0";
        states["PartySize"] = ZombieManager.GetInstance().partyManager.GetParty().Count.ToString();
        states["Survivors"] = "start";
        states["Kills"] = "0";

        // Line Text5 of the opening conversation is given to the second party member. A one-member
        // party keeps the actor set in the database.
        if (ZombieManager.GetInstance().partyManager.GetParty().Count > 1)
        {
            var name = ZombieManager.GetInstance().partyManager.GetParty()[1].mCombatantID;
            var conv = PixelCrushers.DialogueSystem.DialogueManager.MasterDatabase.GetConversation("Survivors1_Dialogue_1");
            conv.GetDialogueEntry("Text5").ActorID = PixelCrushers.DialogueSystem.DialogueManager.MasterDatabase.GetActor(name).id;
        }
        PixelCrushers.DialogueSystem.DialogueManager.Instance.GetComponent<DialogueQueue>().AddDialogue("Survivors1_Dialogue_1");
    }

    protected override void OnDataChanged(string key, string value)
    {
        switch (key)
        {
            case "Survivors_Choice":
                if(value == "yes")
                {
                    // "1" marks the survivor fight. It becomes "2" on "continue", or may become
                    // "3" when the fight is ended early.
                    states["Result"] = "1";
                    ZombieManager.GetInstance().questManager.StartQuest("Event_Survivors1");

                    CombatManager.CombatEnd += EndOfCombat;
                    // StartOfCombat unhooks itself on the first combat start and turns
                    // showPostfight off for that fight.
                    CombatManager.CombatStart += StartOfCombat;

                    ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter =
                        ZombieManager.GetInstance().adventureManager.currentDungeon.PrepareSurvivors();
                    ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter.lootValue = 3;

                    ZombieManager.GetInstance().adventureManager.Fight();
                    // The icon popup is hidden once the fight has been started.
                    GuiPopup.HidePopup();
                }
                else if(value == "no")
                {
                    Finish(false);
                    Destroy(true, true);
                }
                break;
            case "Survivors_Combat":
                if (value == "over")
                {
                    ZombieManager.GetInstance().combatManager.QuickCombatEnd();
                    if (states["Result"] == "1")
                    {
                        // Range(1, 101) yields 1 to 100, so rolls 76 to 100 turn result "1" into
                        // "3", a 25% chance.
                        var tempRand = Random.Range(1, 101);
                        if (tempRand > 75)
                        {
                            states["Result"] = "3";
                        }
                    }
                }else if(value == "start")
                {
                    Debug.LogError("New fight against punks!");
                    // Pauses the running combat and hooks EndOfCombat again. At the fade's halfway
                    // point, InFade swaps the encounter for punks.
                    ZombieManager.GetInstance().combatManager.Pause = true;
                    CombatManager.CombatEnd += EndOfCombat;
                    // "revenge" makes EndOfCombat fail the event instead of queuing the closing
                    // dialogue.
                    states["Survivors"] = "revenge";
                    FadeScreenBlocker.GetInstance().CustomTransition("Fight", 0.05f);
                    FadeScreenBlocker.OnFadeHalfwayFinished += InFade;
                }
                else if(value == "continue")
                {
                    states["Result"] = "2";
                    ZombieManager.GetInstance().combatManager.Pause = false;
                }
                break;
            case "Survivors":
                if(value == "done")
                {
                    // The weapon type comes from the Reward rolled in Start. The two other random
                    // arguments are 1 to 3 and 1 to 2.
                    ZombieManager.GetInstance().lootManager.SetLoot(
                        LootManager.ForgeItem(GuiList.ItemType.weapon, 
                        Random.Range(1,4),
                        null,
                        (GuiList.WeaponType)int.Parse(states["Reward"]),
                        GuiList.AmmunitionType.none,
                        Random.Range(1,3)));

                    Book.state = Book.State.postfight;
                    Book.OpenBook(BookStates.Overview, BookStates.Postfight);
                    ZombieManager.GetInstance().combatManager.Pause = false;
                    Finish(true);
                    Destroy(true, false);
                }
                break;
            default:
                Debug.LogError("Unhandled: " + key + " - " + value);
                break;
        }
    }

    private void InFade()
    {
        ZombieManager.GetInstance().adventureManager.currentDungeon.OverrideEncounter(ZombieManager.GetInstance().adventureManager.currentDungeon.PreparePunks());
        ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter.lootValue = 3;
        // Unhooked at the first halfway point, so later fades do not replace the encounter again.
        FadeScreenBlocker.OnFadeHalfwayFinished -= InFade;
    }

    private void EndOfCombat()
    {
        CombatManager.CombatEnd -= EndOfCombat;
        // After the survivor fight, the closing dialogue is queued unless the game is over. After
        // the punk fight, the event fails instead.
        if (states["Survivors"] == "start" && !ZombieManager.GetInstance().IsGameOver)
        {
            Debug.Log("Starting End Dialog because combat ended");
            PixelCrushers.DialogueSystem.DialogueManager.Instance.GetComponent<DialogueQueue>().AddDialogue("Survivors1_Dialogue_3");
        }else if(states["Survivors"] == "revenge")
        {
            Finish(false);
            Destroy(true, false);
        }
    }

    private void StartOfCombat()
    {
        // This is a one-shot handler: only the fight started by the "yes" choice has showPostfight
        // turned off here.
        CombatManager.CombatStart -= StartOfCombat;
        ZombieManager.GetInstance().combatManager.showPostfight = false;
    }
}
