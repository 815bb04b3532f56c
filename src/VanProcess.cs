/*
 * Runs the van event. A "yes" in the Van_Choice variable rolls Result, and Van_Done turns it into
 * ammunition, materials or a scavenger fight. Closing the loot popup finishes the event with true.
 */
using UnityEngine;

/// <summary>
/// "Van" special event: a van that holds ammunition or materials, or scavengers.
/// </summary>
[System.Serializable]
public class VanProcess : EventProcess
{
	public VanProcess()
	{
	}

	public override string GetId()
	{
		return "Van";
	}

	public override void Start()
	{
		base.Start();
		states.Add("Result", "0");
		GuiPopup.ShowPopup(PopupType.Icon, "explore_van", string.Empty);
		DialogueQueue.GetInstance().AddDialogue("Van");
	}

	protected override void OnDataChanged(string key, string value)
	{
		if (key.Contains("Van_Choice"))
		{
			if (value == "yes")
				TrySearch();
			else if (value == "no")
				Destroy(true, true);
		}
		if (key.Contains("Van_Done"))
		{
			this.ResolveEnd();
		}
	}

	void TrySearch()
	{
		// Range(0, 100) yields 0 to 99. That gives 0–39 ammunition (40%), 40–74 materials (35%)
		// and 75–99 a fight (25%).
		int rnd = UnityEngine.Random.Range(0, 100);
		if (rnd < 40)
			states["Result"] = "1";
		else if (rnd < 75)
			states["Result"] = "2";
		else
			states["Result"] = "3";
	}

	void ResolveEnd()
	{
		if (states["Result"] == "1")
		{
			Item item = LootManager.ForgeItem(GuiList.ItemType.ammunition, -1, null, (GuiList.WeaponType)UnityEngine.Random.Range(2, 5), (GuiList.AmmunitionType)UnityEngine.Random.Range(1, 3), -1);
			GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
		}
		else if (states["Result"] == "2")
		{
			// Range(3, 7) gives 3 to 6 materials.
			Item item = new ZombieResource(Ressource.Mats, UnityEngine.Random.Range(3, 7));
			GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
		}
		else if (states["Result"] == "3")
		{
			SurpriseFight();
		}
		else
		{
			// A Result still at "0" means no search was rolled, so the event ends without success.
			base.Finish(false);
			Destroy(true, true);
		}
	}

	void CombatEnd()
	{
		CombatManager.CombatEnd -= CombatEnd;
		base.Finish(false);
		Destroy(false, false);
	}

	void SurpriseFight()
	{
		// The scenario override is 0 only around Fight and is set back to -1 after it. The
		// CombatEnd handler is added once the fight has started; it removes itself, finishes with
		// false and destroys the process.
		ZombieManager.GetInstance().adventureManager.scenarioOverride = 0;
		ZombieManager.GetInstance().adventureManager.SurpriseEncounter = true;
		ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter = ZombieManager.GetInstance().adventureManager.currentDungeon.PrepareScavangers();
		ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter.lootValue = 3;
		ZombieManager.GetInstance().adventureManager.Fight();
		ZombieManager.GetInstance().adventureManager.scenarioOverride = -1;
		CombatManager.CombatEnd += CombatEnd;
		GuiPopup.HidePopup(true);
	}

	protected override void OnPopupClosed()
	{
		base.Destroy(false, true);
		base.Finish(true);
	}
}
