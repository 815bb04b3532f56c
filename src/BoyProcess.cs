/*
 * Runs the "Boy" exploration event: Start shows the icon popup and queues its dialogue,
 * OnDataChanged turns the dialogue's choice into states["Result"], and the done key makes
 * ResolveEnd act on that result. Result "1" or "0" finishes at once, "2" shows loot that
 * OnPopupClosed finishes, and "3" or "4" start a surprise fight that OnCombatEnd finishes.
 */
using UnityEngine;

[System.Serializable]
public class BoyProcess : EventProcess
{
	bool night;
	public BoyProcess()
	{
	}
	
	public BoyProcess(bool pNight)
	{
		night = pNight;
	}
	
	public override string GetId()
	{
		return "Boy";
	}
	
	public override void Start()
	{
		base.Start();
		// "yes2", and the losing half of the "no" rolls, leave this at "0".
		states.Add("Result", "0");
		if (ZombieManager.GetInstance().partyManager.GetRessource(Ressource.Food) >= 2)
		{
			// Set only when the party holds at least 2 food, the amount that "yes1" spends.
			states.Add("Food", "true");
		}
		GuiPopup.ShowPopup(PopupType.Icon, "explore_boy" + (night ? "_night" : string.Empty), string.Empty);
		DialogueQueue.GetInstance().AddDialogue("Boy");
	}
	
	protected override void OnDataChanged(string key, string value)
	{
		if (key.Contains("Boy_Choice"))
		{
			if (value == "yes1")
			{
				ZombieManager.GetInstance().partyManager.UpdateRessource(Ressource.Food, -2, false);
				// Range(0, 100) yields 0 to 99, so rnd < 50 is an even split.
				int rnd = UnityEngine.Random.Range(0, 100);
				if (rnd < 50)
					states["Result"] = "2";
				else
					states["Result"] = "1";
			}
			else if (value == "yes2")
				;
			else if (value == "no")
			{
				int rnd = UnityEngine.Random.Range(0, 100);
				if (rnd < 50)
					states["Result"] = "3";
			}
			else if(int.Parse(value) == 1)
				TryDisarm(0);
			else if(int.Parse(value) == 2)
				TryDisarm(1);
			else if(int.Parse(value) == 3)
				TryDisarm(2);
		}
		if (key.Contains("Boy_Done"))
		{
			this.ResolveEnd();
		}
	}
	
	void TryDisarm(int who)
	{
		DialogueQueue.GetInstance().SpecString = ZombieManager.GetInstance().partyManager.GetMemberName(who);
		// A Medical chance of 30 passes on rolls 0 to 29; a pass splits evenly between "2" and
		// "1", and a failure gives "4".
		if (UnityEngine.Random.Range(0, 100) < GetTalentChance(ZombieManager.GetInstance().partyManager.GetParty()[who], PassiveTalentID.Medical))
		{
			int rnd = UnityEngine.Random.Range(0, 100);
			
			if (rnd < 50)
				states["Result"] = "2";
			else
				states["Result"] = "1";
		}
		else
			states["Result"] = "4";
	}
	
	void ResolveEnd()
	{
		if (states["Result"] == "1")
		{
			this.Finish(true);
			this.Destroy(true, true);
		}
		else if (states["Result"] == "2")
		{
			// Range's upper bound is exclusive, so the weapon type cast is 2 to 4 and the
			// ammunition type is 1 to 4.
			Item item = LootManager.ForgeItem(GuiList.ItemType.ammunition, -1, null, (GuiList.WeaponType)UnityEngine.Random.Range(2, 5), (GuiList.AmmunitionType)UnityEngine.Random.Range(1, 5), -1);
			GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
		}
		else if(states["Result"] == "4")
		{
			ZombieManager.GetInstance().adventureManager.SurpriseEncounter = true;
			ZombieManager.GetInstance().adventureManager.Prepare(true, ZombieManager.GetInstance().adventureManager.currentDungeon.GetPreparedEncounter().index);
			ZombieManager.GetInstance().adventureManager.Fight();
			GuiPopup.HidePopup(true);
			// OnCombatEnd unsubscribes itself so that later combats do not reach this process.
			CombatManager.CombatEnd += OnCombatEnd;
		}
		else if (states["Result"] == "3")
		{
			ZombieManager.GetInstance().adventureManager.SurpriseEncounter = true;
			ZombieManager.GetInstance().adventureManager.Prepare(true, ZombieManager.GetInstance().adventureManager.currentDungeon.GetPreparedEncounter().index);
			ZombieManager.GetInstance().adventureManager.Fight();
			GuiPopup.HidePopup(true);
			CombatManager.CombatEnd += OnCombatEnd;
		}
		else if (states["Result"] == "0")
		{
			base.Finish(false);
			base.Destroy(true, true);
		}
	}
	
	void OnCombatEnd()
	{
		CombatManager.CombatEnd -= OnCombatEnd;
		this.Finish(false);
		this.Destroy(false, false);
	}
	
	protected override void OnPopupClosed()
	{
		base.Destroy(false, true);
		base.Finish(true);
	}
}
