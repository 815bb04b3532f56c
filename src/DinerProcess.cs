/*
 * Runs the diner event: Start seeds Result "0", shows the diner icon popup, with the night variant
 * when night is set, and queues the dialogue chosen by quest and questStart. A "Diner_Choice" of
 * yes rolls Result and no ends the event; "Diner_Done" turns Result into a loot popup, a scavenger
 * fight or a plain finish. Closing the loot popup or the fight's CombatEnd finishes the event.
 */
using UnityEngine;

/// <summary>
/// "Diner" special event (day or night): food or tools, or scavengers; the quest diners have their own dialogues.
/// </summary>
[System.Serializable]
public class DinerProcess : EventProcess
{
	bool night;
	bool quest;
	bool questStart;
	public DinerProcess()
	{
	}

	/// <summary>
	/// quest: a diner of the diner quests (questStart: the quest's first visit, otherwise Bill's).
	/// </summary>
	public DinerProcess(bool pNight, bool pQuest, bool pQuestStart)
	{
		night = pNight;
		quest = pQuest;
		questStart = pQuestStart;
	}

	public override string GetId()
	{
		return "Diner";
	}

	public override void Start()
	{
		base.Start();
		states.Add("Result", "0");
		GuiPopup.ShowPopup(PopupType.Icon, "explore_diner" + (night ? "_night" : string.Empty), string.Empty);
		DialogueQueue.GetInstance().AddDialogue(!quest ? "Diner" : (questStart ? "Diner_Quest" : "Diner_Bill"));
	}

	protected override void OnDataChanged(string key, string value)
	{
		if (key.Contains("Diner_Choice"))
		{
			if (value == "yes")
				TrySearch();
			else if (value == "no")
				Destroy(true, true);
		}
		if (key.Contains("Diner_Done"))
		{
			this.ResolveEnd();
		}
	}

	void TrySearch()
	{
		// Range(0, 100) gives 0 to 99: 0 to 44 set Result 1 (45%), 45 to 74 Result 2 (30%), 75 to
		// 99 Result 3 (25%).
		int rnd = UnityEngine.Random.Range(0, 100);
		if (rnd < 45)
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
			// Integer Range excludes its max, so food is 2 to 4 and tools below are 1 or 2.
			Item item = new ZombieResource(Ressource.Food, UnityEngine.Random.Range(2, 5));
			GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
		}
		else if (states["Result"] == "2")
		{
			Item item = new ZombieResource(Ressource.Tools, UnityEngine.Random.Range(1, 3));
			GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
		}
		else if (states["Result"] == "3")
		{
			SurpriseFight();
		}
		else
		{
			// Result "0" means no search was rolled, so the event ends without loot.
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
		// scenarioOverride is 0 only for the Fight call and set back to -1 right after; the
		// scavenger encounter is prepared first with a loot value of 3.
		ZombieManager.GetInstance().adventureManager.scenarioOverride = 0;
		ZombieManager.GetInstance().adventureManager.SurpriseEncounter = true;
		ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter = ZombieManager.GetInstance().adventureManager.currentDungeon.PrepareScavangers();
		ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter.lootValue = 3;
		ZombieManager.GetInstance().adventureManager.Fight();
		ZombieManager.GetInstance().adventureManager.scenarioOverride = -1;
		// Subscribed after the fight starts; CombatEnd removes itself, so it runs once.
		CombatManager.CombatEnd += CombatEnd;
		GuiPopup.HidePopup(true);
	}

	protected override void OnPopupClosed()
	{
		base.Destroy(false, true);
		base.Finish(true);
	}
}
