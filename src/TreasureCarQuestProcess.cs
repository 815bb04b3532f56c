/*
 * Runs the car event like the other search events, but a "yes" always sets Result to "1".
 * Resolving therefore gives a forged chest item, and only an unrolled Result ends with
 * Finish(false).
 */
using UnityEngine;

/// <summary>
/// "Treasure_Car_Quest" event: the car searched for the quest always holds gear.
/// </summary>
[System.Serializable]
public class TreasureCarQuestProcess : EventProcess
{
	public TreasureCarQuestProcess()
	{
	}

	public override string GetId()
	{
		return "Treasure_Car_Quest";
	}

	public override void Start()
	{
		base.Start();
		states.Add("Result", "0");
		GuiPopup.ShowPopup(PopupType.Icon, "explore_car", string.Empty);
		DialogueQueue.GetInstance().AddDialogue("Treasure_Car_Quest");
	}

	protected override void OnDataChanged(string key, string value)
	{
		if (key.Contains("Treasure_Car_Quest_Choice"))
		{
			if (value == "yes")
				TrySearch();
			else if (value == "no")
				Destroy(true, true);
		}
		if (key.Contains("Treasure_Car_Quest_Done"))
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
			// Range(1, 5) gives 1 to 4 and Range(1, 3) gives 1 or 2, because Unity's integer Range
			// excludes its maximum.
			Item item = LootManager.ForgeItem(GuiList.ItemType.chest, UnityEngine.Random.Range(1, 5), null, GuiList.WeaponType.none, GuiList.AmmunitionType.none, UnityEngine.Random.Range(1, 3));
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
		// Closing the loot popup is the successful end: the process is destroyed, then finished
		// with true.
		base.Destroy(false, true);
		base.Finish(true);
	}
}
