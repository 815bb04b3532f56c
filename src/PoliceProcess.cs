/*
 * Runs the "Police" event: a "yes" choice rolls the outcome with no talent check, and the done key
 * makes ResolveEnd act on it. Results "1" to "3" show loot that OnPopupClosed finishes, and "4"
 * starts a scavenger fight that CombatEnd finishes.
 */
using UnityEngine;

[System.Serializable]
public class PoliceProcess : EventProcess
{
	bool night;
	public PoliceProcess()
	{
	}
	
	public PoliceProcess(bool pNight)
	{
		night = pNight;
	}
	
	public override string GetId()
	{
		return "Police";
	}
	
	public override void Start()
	{
		base.Start();
		states.Add("Result", "0");
        GuiPopup.ShowPopup(PopupType.Icon, "explore_police" + (night ? "_night" : string.Empty), string.Empty);
		DialogueQueue.GetInstance().AddDialogue("Police");
	}
	
	protected override void OnDataChanged(string key, string value)
	{
		// These keys have no underscore, unlike the other events' "_Choice" and "_Done" keys.
		if (key.Contains("PoliceChoice"))
		{
			if (value == "yes")
				TryDisarm();
			else if (value == "no")
				Destroy(true, true);
		}
		if (key.Contains("PoliceDone"))
		{
			this.ResolveEnd();
		}
	}
	
	void TryDisarm()
	{
		int rnd = UnityEngine.Random.Range(0, 100);
		
		// Chances are 30, 30, 20 and 20 percent for results "1" to "4".
		if (rnd < 30)
			states["Result"] = "1";
		else if (rnd < 60)
			states["Result"] = "2";
		else if (rnd < 80)
			states["Result"] = "3";
		else
			states["Result"] = "4";
	}
	
	void CombatEnd()
	{
		// Unsubscribing first keeps later combats from reaching this process.
		CombatManager.CombatEnd -= CombatEnd;
		base.Finish(false);
		Destroy(false, false);
	}
	
	void ResolveEnd()
	{
		if (states["Result"] == "1")
		{
			// Range(2, 7) gives 2 to 6 pieces.
			Item item = new WeaponPiece(0, UnityEngine.Random.Range(2, 7));
			GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
		}
		else if (states["Result"] == "2")
		{
			Item item = LootManager.ForgeItem(GuiList.ItemType.ammunition, -1, null, (GuiList.WeaponType)UnityEngine.Random.Range(2, 5), (GuiList.AmmunitionType)UnityEngine.Random.Range(1, 3), -1);
			GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
		}
		else if (states["Result"] == "3")
		{
			// Tier is 1 or 2, and the item's second argument is 1 to 4.
			Item item = LootManager.ForgeItem(GuiList.ItemType.weapon, UnityEngine.Random.Range(1, 5), null, (GuiList.WeaponType)UnityEngine.Random.Range(1, 5), (GuiList.AmmunitionType)UnityEngine.Random.Range(1, 5), UnityEngine.Random.Range(1, 3));
			GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
		}
		else if (states["Result"] == "4")
		{
			// scenarioOverride is set to 0 only around the Fight call and is put back to -1 right
			// after it.
			ZombieManager.GetInstance().adventureManager.scenarioOverride = 0;
			ZombieManager.GetInstance().adventureManager.SurpriseEncounter = true;
			ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter = ZombieManager.GetInstance().adventureManager.currentDungeon.PrepareScavangers();
			ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter.lootValue = 3;
			ZombieManager.GetInstance().adventureManager.Fight();
			ZombieManager.GetInstance().adventureManager.scenarioOverride = -1;
			CombatManager.CombatEnd += CombatEnd;
			GuiPopup.HidePopup(true);
		}
	}
	
	protected override void OnPopupClosed()
	{
		base.Destroy(false, true);
		base.Finish(true);
	}
}
