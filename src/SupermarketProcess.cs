/*
 * Runs the supermarket event as a small state machine. Start stores Result "0" and queues the
 * dialogue. A "yes" in the Supermarket_Choice variable rolls Result, and Supermarket_Done turns it
 * into food, snacks or a scavenger fight. Closing the loot popup finishes with true, the fight
 * finishes with false, and a "no" only destroys the process.
 */
using UnityEngine;

/// <summary>
/// "Supermarket" special event (day or night): food or snacks, or scavengers.
/// </summary>
[System.Serializable]
public class SupermarketProcess : EventProcess
{
	bool night;
	public SupermarketProcess()
	{
	}

	public SupermarketProcess(bool pNight)
	{
		night = pNight;
	}

	public override string GetId()
	{
		return "Supermarket";
	}

	public override void Start()
	{
		base.Start();
		// Result stays "0" until a search is rolled, and ResolveEnd reads "0" as nothing found.
		states.Add("Result", "0");
		GuiPopup.ShowPopup(PopupType.Icon, "explore_supermarket" + (night ? "_night" : string.Empty), string.Empty);
		DialogueQueue.GetInstance().AddDialogue("Supermarket");
	}

	protected override void OnDataChanged(string key, string value)
	{
		if (key.Contains("Supermarket_Choice"))
		{
			if (value == "yes")
				TrySearch();
			else if (value == "no")
				Destroy(true, true);
		}
		if (key.Contains("Supermarket_Done"))
		{
			this.ResolveEnd();
		}
	}

	void TrySearch()
	{
		// Range(0, 100) yields 0 to 99. That gives 0–49 food (50%), 50–79 snacks (30%) and 80–99 a
		// fight (20%).
		int rnd = UnityEngine.Random.Range(0, 100);
		if (rnd < 50)
			states["Result"] = "1";
		else if (rnd < 80)
			states["Result"] = "2";
		else
			states["Result"] = "3";
	}

	void ResolveEnd()
	{
		if (states["Result"] == "1")
		{
			// Unity's integer Range excludes its maximum, so this gives 2 to 4 food, and the snack
			// count below is 1 or 2.
			Item item = new ZombieResource(Ressource.Food, UnityEngine.Random.Range(2, 5));
			GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
		}
		else if (states["Result"] == "2")
		{
			Item item = new Snack(10, UnityEngine.Random.Range(1, 3));
			GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
		}
		else if (states["Result"] == "3")
		{
			SurpriseFight();
		}
		else
		{
			base.Finish(false);
			Destroy(true, true);
		}
	}

	void CombatEnd()
	{
		// The handler removes itself first, so a later combat cannot finish this event again.
		CombatManager.CombatEnd -= CombatEnd;
		base.Finish(false);
		Destroy(false, false);
	}

	void SurpriseFight()
	{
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
