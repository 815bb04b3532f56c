/*
 * Runs the forest berry encounter. Start shows an icon and queues the "Forest_Berry" dialogue, and
 * the dialogue's keys arrive in OnDataChanged. A "no" choice destroys the event. The done key
 * shows a food popup, and closing that popup finishes the event as a success.
 */
using UnityEngine;

[System.Serializable]
public class BerryProcess : EventProcess
{
    public override string GetId()
    {
        return "Berry";
    }

    public override void Start()
    {
        base.Start();
        GuiPopup.ShowPopup(PopupType.Icon, "explore_forest_berry", string.Empty);
        
        DialogueQueue.GetInstance().AddDialogue("Forest_Berry");
    }

    protected override void OnDataChanged(string key, string value)
    {
        if(key.Contains("Berry_Choice"))
        {
            if(value == "yes")
            {
            }
            else if(value == "no")
            {
                Destroy(true);
            }
        }

        if(key.Contains("Berry_Done"))
        {
            // Unity's integer Random.Range excludes its upper bound, so the reward is 1 or 2 food.
            Item tmpFood = new ZombieResource(Ressource.Food, Random.Range(1,3));
            GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", tmpFood);
        }
    }

    protected override void OnPopupClosed()
    {
        Destroy(false, true);
        Finish(true);
    }
}
