/*
 * Runs the forest deer hunt. Start shows an icon and queues the "Forest_Deer" dialogue. The choice
 * key either declines or names a hunter by number, and the hunter's Body talent decides the
 * result. The done key shows a food popup after a successful hunt, or ends the event as a failure
 * otherwise. Closing the popup finishes the event as a success.
 */
using UnityEngine;

[System.Serializable]
public class DeerProcess : EventProcess
{
    public override string GetId()
    {
        return "Deer";
    }

    public override void Start()
    {
        base.Start();

        // "0" is the failure result, so a done key before any hunt also ends the event as a
        // failure.
        states.Add("Result", "0");

        GuiPopup.ShowPopup(PopupType.Icon, "explore_forest_deer", string.Empty);
        DialogueQueue.GetInstance().AddDialogue("Forest_Deer");
    }

    protected override void OnDataChanged(string key, string value)
    {
        if(key.Contains("Deer_Choice"))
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
        if (key.Contains("Deer_Test"))
        {
            Debug.Log("DeerTest");
        }

        if(key.Contains("Deer_Done"))
        {
            if(states["Result"] == "1")
            {
                // Gives 3 or 4 food, because the upper bound is exclusive.
                Item tmpFood = new ZombieResource(Ressource.Food, Random.Range(3,5));
                GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", tmpFood);
            }
            else
            {
                Finish(false);
                Destroy(true);
            }
        }
    }

    private void TryDisarm(int who)
    {
        // Range(1, 100) yields 1 to 99. A talent chance of 40 succeeds on rolls 1 to 39, which is
        // 39 times in 99.
        var tmpRand = Random.Range(1, 100);

        if (tmpRand < EventProcess.GetTalentChance(ZombieManager.GetInstance().partyManager.GetParty()[who], PassiveTalentID.Body))
        {
            states["Result"] = "1";
            Debug.Log("Jagd erfolgreich!!");
        }
        else
        {
            states["Result"] = "0";
        }

        Debug.Log("DeerDisarmded");
    }

    protected override void OnPopupClosed()
    {
        Destroy(false, true);
        Finish(true);
    }
}
