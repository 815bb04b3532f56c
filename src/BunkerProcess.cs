/*
 * Runs the bunker encounter in two steps. The choice key rolls an outcome into states["Result"],
 * and the later done key acts on it. Outcome 1 heals the party and ends the event. Outcome 2 heals
 * and shows a materials popup, and closing that popup ends the event. Outcome 3 starts a surprise
 * fight, and the end of that fight finishes the event as a failure.
 */
using UnityEngine;

[System.Serializable]
public class BunkerProcess : EventProcess
{
    public override string GetId()
    {
        return "Bunker";
    }

    public override void Start()
    {
        base.Start();

        // "0" means no roll has been made yet. ResolveEnd matches only "1" to "3", so a done key
        // without a "yes" choice does nothing.
        states.Add("Result", "0");

        GuiPopup.ShowPopup(PopupType.Icon, "explore_bunker", string.Empty);
        DialogueQueue.GetInstance().AddDialogue("Bunker");
    }


    protected override void OnDataChanged(string key, string value)
    {
        if (key.Contains("Bunker_Choice"))
        {
            if (value == "yes")
            {
                TryDisarm();
            }
            else if (value == "no")
            {
                Destroy(true);
            }
        }

        if (key.Contains("Bunker_Done"))
        {
            ResolveEnd();
        }
    }

    private void TryDisarm()
    {
        // Range(0, 100) yields 0 to 99. Rolls 0–49 give "1" (50%), 50–79 give "2" (30%) and 80–99
        // give "3" (20%).
        var tmpRand = UnityEngine.Random.Range(0, 100);

        if (tmpRand < 50)
        {
            states["Result"] = "1";
        }
        else if (tmpRand < 80)
        {
            states["Result"] = "2";
        }
        else
        {
            states["Result"] = "3";
        }
    }

    private void OnCombatEnd()
    {
        // Unhooks itself first, so it reacts only to the end of the one fight this event started.
        CombatManager.CombatEnd -= OnCombatEnd;
        Finish(false);
        Destroy(false, false);
    }

    private void ResolveEnd()
    {
        if (states["Result"] == "1")
        {
            ZombieManager.GetInstance().partyManager.HealParty(25f);
            AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.heal));

            Finish(true);
            Destroy(true);
        }
        else if (states["Result"] == "2")
        {
            ZombieManager.GetInstance().partyManager.HealParty(25f);
            // Range(6, 11) gives 6 to 10 materials.
            Item tmpMats = new ZombieResource(Ressource.Mats, UnityEngine.Random.Range(6, 11));
            AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.heal));
            GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", tmpMats);
        }
        else if (states["Result"] == "3")
        {
            ZombieManager.GetInstance().adventureManager.SurpriseEncounter = true;
            ZombieManager.GetInstance().adventureManager.Prepare
                (true, ZombieManager.GetInstance().adventureManager.currentDungeon.GetPreparedEncounter().index);
            ZombieManager.GetInstance().adventureManager.Fight();

            GuiPopup.HidePopup();

            // OnCombatEnd closes the event as a failure once this surprise fight ends.
            CombatManager.CombatEnd += OnCombatEnd;
        }
    }

    protected override void OnPopupClosed()
    {
        Destroy(false, true);
        Finish(true);
    }
}
