/*
 * Runs the stray dog encounter. The choice key picks a party member by 1-based number, and that
 * member rolls against their Medical talent chance. The done key acts on the stored result. A
 * failed roll starts a surprise fight, and the end of that fight finishes the event as a failure.
 * A success pays food or tools through a popup, and closing that popup finishes the event as a
 * success.
 */
using UnityEngine;

[System.Serializable]
public class DogProcess : EventProcess
{
    public override string GetId()
    {
        return "Dog";
    }

    public override void Start()
    {
        base.Start();

        // Result starts as "0", the failure value, so a done key before any member was chosen
        // leads into the fight.
        states.Add("Result", "0");

        GuiPopup.ShowPopup(PopupType.Icon, "explore_dog", string.Empty);
        DialogueQueue.GetInstance().AddDialogue("Dog");
    }

    protected override void OnDataChanged(string key, string value)
    {
        if (key.Contains("Dog_Choice"))
        {
            if (value == "yes")
            {
            }
            else if (value == "no")
            {
                Destroy(true);
            }
            else if (int.Parse(value) == 1)
            {
                TryDisarm(0);
            }
            else if (int.Parse(value) == 2)
            {
                TryDisarm(1);
            }
            else if (int.Parse(value) == 3)
            {
                TryDisarm(2);
            }
        }

        if (key.Contains("Dog_Done"))
        {
            ResolveEnd();
        }
    }

    private void TryDisarm(int who)
    {
        // The chosen member's name goes into the DialogueQueue's SpecString before the roll is
        // made.
        DialogueQueue.GetInstance().SpecString = ZombieManager.GetInstance().partyManager.GetMemberName(who);

        var tmpRand = Random.Range(0, 100);
        // Rolls 0–99 against the Medical chance. On a success, a second roll gives "1" for values
        // 0–64 (65%) and "2" for values 65–99 (35%).
        if (tmpRand < EventProcess.GetTalentChance(ZombieManager.GetInstance().partyManager.GetParty()[who], PassiveTalentID.Medical))
        {
            var tmpDisarm = Random.Range(0, 100);
            if(tmpDisarm < 65)
            {
                states["Result"] = "1";
            }
            else
            {
                states["Result"] = "2";
            }
        }
        else
        {
            states["Result"] = "0";
        }
    }

    private void OnCombatEnd()
    {
        CombatManager.CombatEnd -= OnCombatEnd;
        Finish(false);
        Destroy(false, false);
    }

    private void ResolveEnd()
    {
        if(states["Result"] == "0")
        {
            // Hooked before the fight starts, so OnCombatEnd closes the event when this combat
            // ends.
            CombatManager.CombatEnd += OnCombatEnd;

            ZombieManager.GetInstance().adventureManager.SurpriseEncounter = true;
            ZombieManager.GetInstance().adventureManager.Prepare
                (true, ZombieManager.GetInstance().adventureManager.currentDungeon.GetPreparedEncounter().index);
            ZombieManager.GetInstance().adventureManager.Fight();

            GuiPopup.HidePopup();
        }
        else if(states["Result"] == "1")
        {
            // Gives 3 or 4 food. The tools branch below gives 1 or 2, since both upper bounds are
            // exclusive.
            Item tmpFood = new ZombieResource(Ressource.Food, Random.Range(3, 5));
            GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", tmpFood);
        }
        else if(states["Result"] == "2")
        {
            Item tmpFood = new ZombieResource(Ressource.Tools, Random.Range(1, 3));
            GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", tmpFood);
        }
    }

    protected override void OnPopupClosed()
    {
        Destroy(false, true);
        Finish(true);
    }
}
