/*
 * Same flow as DinerProcess with the "Diner_Lydia" dialogue and "Diner_Quest_" keys, but a yes
 * always sets Result "1", so the done step always shows a food popup whose closing finishes the
 * event.
 */
using UnityEngine;

/// <summary>
/// "LydiaDiner" event: the diner searched for the quest always holds food.
/// </summary>
[System.Serializable]
public class DinerQuestProcess : EventProcess
{
	public DinerQuestProcess()
	{
	}

	public override string GetId()
	{
		return "Diner_Quest";
	}

	public override void Start()
	{
		base.Start();
		states.Add("Result", "0");
		GuiPopup.ShowPopup(PopupType.Icon, "explore_diner", string.Empty);
		DialogueQueue.GetInstance().AddDialogue("Diner_Lydia");
	}

	protected override void OnDataChanged(string key, string value)
	{
		if (key.Contains("Diner_Quest_Choice"))
		{
			if (value == "yes")
				TrySearch();
			else if (value == "no")
				Destroy(true, true);
		}
		if (key.Contains("Diner_Quest_Done"))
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
			// Integer Range excludes 6, so food is 3 to 5.
			Item item = new ZombieResource(Ressource.Food, UnityEngine.Random.Range(3, 6));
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
