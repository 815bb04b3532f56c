/*
 * Runs the ambulance search for a quest with a fixed outcome: a yes choice sets Result to 1, and
 * the done key then shows an HP consumable of quality 2 in a reward popup, whose closing destroys
 * and finishes the event. A done key with no yes before it leaves Result at 0, which finishes the
 * event as failed and destroys it.
 */
using UnityEngine;

/// <summary>
/// "Ambulance_Quest" event: the ambulance searched for the quest always holds medicine.
/// </summary>
[System.Serializable]
public class AmbulanceQuestProcess : EventProcess
{
	public AmbulanceQuestProcess()
	{
	}

	public override string GetId()
	{
		return "Ambulance_Quest";
	}

	public override void Start()
	{
		base.Start();
		states.Add("Result", "0");
		GuiPopup.ShowPopup(PopupType.Icon, "explore_ambulance", string.Empty);
		DialogueQueue.GetInstance().AddDialogue("Ambulance_Quest");
	}

	protected override void OnDataChanged(string key, string value)
	{
		if (key.Contains("Ambulance_Quest_Choice"))
		{
			if (value == "yes")
				TrySearch();
			else if (value == "no")
				Destroy(true, true);
		}
		if (key.Contains("Ambulance_Quest_Done"))
		{
			this.ResolveEnd();
		}
	}

	void TrySearch()
	{
		states["Result"] = "1";
	}

	void ResolveEnd()
	{
		if (states["Result"] == "1")
		{
			Item item = new Consumable(Consumable.ConsumableType.HP, 2, GuiList.ItemType.consumable);
			GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
		}
		else
		{
			base.Finish(false);
			Destroy(true, true);
		}
	}

	protected override void OnPopupClosed()
	{
		base.Destroy(false, true);
		base.Finish(true);
	}
}
