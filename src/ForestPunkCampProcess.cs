/*
 * Runs the "PunkCamp" special event. Start sets Result to "0", shows the event's icon popup and
 * queues the "Forest_PunkCamp" dialogue. Changes to the dialogue's data drive the rest: a
 * "PunkCamp_Choice" of yes rolls Result, and no ends the event. "PunkCamp_Done" then hands out the
 * outcome: Result 1 gives materials, 2 gives ammunition pieces, and 3 starts a fight with
 * scavengers that finishes the event when combat ends. Closing a reward popup destroys the event
 * and finishes it.
 */
using UnityEngine;

/// <summary>
/// "PunkCamp" special event: an empty punk camp with materials and ammunition pieces, or its punks.
/// </summary>
[System.Serializable]
public class ForestPunkCampProcess : EventProcess
{
	public ForestPunkCampProcess()
	{
	}

	public override string GetId()
	{
		return "PunkCamp";
	}

	public override void Start()
	{
		base.Start();
		states.Add("Result", "0");
		GuiPopup.ShowPopup(PopupType.Icon, "explore_punkcamp", string.Empty);
		DialogueQueue.GetInstance().AddDialogue("Forest_PunkCamp");
	}

	protected override void OnDataChanged(string key, string value)
	{
		if (key.Contains("PunkCamp_Choice"))
		{
			if (value == "yes")
				TrySearch();
			else if (value == "no")
				Destroy(true, true);
		}
		if (key.Contains("PunkCamp_Done"))
		{
			this.ResolveEnd();
		}
	}

	void TrySearch()
	{
		int rnd = UnityEngine.Random.Range(0, 100);
		// The roll is 0..99: 0-34 (35%) gives materials, 35-59 (25%) gives ammunition, and 60-99
		// (40%) gives a fight.
		if (rnd < 35)
			states["Result"] = "1";
		else if (rnd < 60)
			states["Result"] = "2";
		else
			states["Result"] = "3";
	}

	void ResolveEnd()
	{
		// If Result is still "0", no search happened, so the else branch finishes the event
		// without a reward.
		if (states["Result"] == "1")
		{
			// Integer Random.Range excludes its max, so this gives 3 to 6 materials; the
			// ammunition line gives type 0 or 1 and 2 to 4 pieces.
			Item item = new ZombieResource(Ressource.Mats, UnityEngine.Random.Range(3, 7));
			GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
		}
		else if (states["Result"] == "2")
		{
			Item item = new AmmoPiece(UnityEngine.Random.Range(0, 2), UnityEngine.Random.Range(2, 5));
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
		CombatManager.CombatEnd -= CombatEnd;
		base.Finish(false);
		Destroy(false, false);
	}

	void SurpriseFight()
	{
		// The override is 0 only while Fight() runs and is put back to -1 right after.
		ZombieManager.GetInstance().adventureManager.scenarioOverride = 0;
		ZombieManager.GetInstance().adventureManager.SurpriseEncounter = true;
		ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter = ZombieManager.GetInstance().adventureManager.currentDungeon.PrepareScavangers();
		ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter.lootValue = 3;
		ZombieManager.GetInstance().adventureManager.Fight();
		ZombieManager.GetInstance().adventureManager.scenarioOverride = -1;
		// CombatEnd removes itself on its first call, so it finishes this event only once.
		CombatManager.CombatEnd += CombatEnd;
		GuiPopup.HidePopup(true);
	}

	protected override void OnPopupClosed()
	{
		base.Destroy(false, true);
		base.Finish(true);
	}
}
