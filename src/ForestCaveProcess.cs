/*
 * Runs the forest cave encounter. Accepting rolls one of four equally likely outcomes into states,
 * and the done key resolves it. Outcome 1 hurts a random party member, plays an effect on them and
 * ends the event as a failure. Outcomes 2 to 4 show a popup with materials, a gear piece or food,
 * and closing that popup finishes the event as a success. "Who" keeps the hurt member's party
 * index between the two steps.
 */
using UnityEngine;

[System.Serializable]
public class ForestCaveProcess : EventProcess
{
    public override string GetId()
    {
        return "ForestCave";
    }

    public override void Start()
    {
        base.Start();

        states.Add("Result", "0");
        states.Add("Who", "0");

        GuiPopup.ShowPopup(PopupType.Icon, "explore_forestcave", string.Empty);
        DialogueQueue.GetInstance().AddDialogue("Forest_Cave");
    }

    private Item i;
    protected override void OnDataChanged(string key, string value)
    {
        if (key.Contains("ForestCave_Choice"))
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

        if (key.Contains("ForestCave_Done"))
        {
            ResolveEnd();
        }
    }

    private void TryDisarm()
    {
        // Rolls 0–24 give "1", 25–49 give "2", 50–74 give "3" and 75–99 give "4", a 25% chance
        // each.
        var tmpRand = UnityEngine.Random.Range(0, 100);

        if (tmpRand < 25)
        {
            states["Result"] = "1";
            // The upper bound is exclusive, so any party index can be picked. With three members
            // the result is 0, 1 or 2.
            var tmpWho = UnityEngine.Random.Range(0, ZombieManager.GetInstance().partyManager.GetParty().Count);
            UnityEngine.Debug.Log("Person number " + tmpWho + " between 0 and " + ZombieManager.GetInstance().partyManager.GetParty().Count);
            states["Who"] = tmpWho.ToString();
            DialogueQueue.GetInstance().SpecString = ZombieManager.GetInstance().partyManager.GetMemberName(tmpWho);
        }
        else if (tmpRand < 50)
        {
            states["Result"] = "2";
        }
        else if (tmpRand < 75)
        {
            states["Result"] = "3";
        }
        else
        {
            states["Result"] = "4";
        }
    }

    private void ResolveEnd()
    {
        if (states["Result"] == "1")
        {
            // Reads back the index that TryDisarm stored as a string.
            var tmpWho = int.Parse(states["Who"]);
            var tmpComb = ZombieManager.GetInstance().partyManager.GetParty()[tmpWho];

            // The damage is 10% of the member's max HP, for example 12 for a max of 120.
            tmpComb.DealDmgToCurrentHP(new Damage(tmpComb.CalculateMaxHP(true) * 0.1f, 0));
            // Uses SDFX entry 1 when the member survives the hit, and entry 0 when it brought
            // their HP to zero or below.
            if (tmpComb.GetCurrentHP() > 0)
            {
                tmpComb.SDFX[1].FireInTheHole(false, 5);
            }
            else
            {
                tmpComb.SDFX[0].FireInTheHole(false, 5);
            }
            Destroy(true);
            Finish(false);
        }
        else if (states["Result"] == "2")
        {
            // Range(6, 11) gives 6 to 10 materials.
            Item tmpMats = new ZombieResource(Ressource.Mats, UnityEngine.Random.Range(6, 11));
            GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", tmpMats);
        }
        else if (states["Result"] == "3")
        {
            // The GearPiece's second argument is 4, 5 or 6.
            Item tmpGear = new GearPiece(2, (UnityEngine.Random.Range(4, 7)));
            GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", tmpGear);
        }
        else if (states["Result"] == "4")
        {
            // Range(2, 5) gives 2 to 4 food.
            Item tmpFood = new ZombieResource(Ressource.Food, UnityEngine.Random.Range(2, 5));
            GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", tmpFood);
        }
    }

    protected override void OnPopupClosed()
    {
        Destroy(false, true);
        Finish(true);
    }
}
