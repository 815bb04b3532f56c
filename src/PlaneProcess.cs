/*
 * Runs the "Plane" event: a "yes" choice rolls the outcome at once and, for the four loot results,
 * builds the item into the loot field. The done key then either shows that item, which
 * OnPopupClosed finishes, or for Result "5" starts a scavenger fight that CombatEnd finishes.
 */
using UnityEngine;

[System.Serializable]
public class PlaneProcess : EventProcess
{
	bool night;
    /// <summary>
    /// Holds the item chosen in TryDisarm until the done key shows it.
    /// </summary>
    Item loot;
	public PlaneProcess()
	{
		
	}
	
	public PlaneProcess(bool pNight)
	{
		night = pNight;
	}
	
	public override string GetId()
	{
		return "Plane";
	}
	
	public override void Start()
	{
		base.Start();
		states.Add("Result", "0");
        GuiPopup.ShowPopup(PopupType.Icon, "explore_plane" + (night ? "_night" : string.Empty), string.Empty);
		DialogueQueue.GetInstance().AddDialogue("Plane");
	}
	
	protected override void OnDataChanged(string key, string value)
	{
		if (key.Contains("Plane_Choice"))
		{
			if (value == "yes")
				TryDisarm();
			else if (value == "no")
				Destroy(true, true);
		}
		else if (key.Contains("Plane_Done"))
		{
            if (states["Result"] != "5")
                GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", loot);
			else
			{
                ZombieManager.GetInstance().adventureManager.SurpriseEncounter = true;
                ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter = ZombieManager.GetInstance().adventureManager.currentDungeon.PrepareScavangers();
                // The freshly prepared scavenger encounter replaces the dungeon's prepared one and
                // gets loot value 3 before the fight starts.
                ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter.lootValue = 3;
                ZombieManager.GetInstance().adventureManager.Fight();
                CombatManager.CombatEnd += CombatEnd;
				GuiPopup.HidePopup(true);
			}
		}
	}
	
	void TryDisarm()
	{
		int rnd = UnityEngine.Random.Range(0, 100);
		
		// Bands of 20 rolls give results "1" to "4", with an HP consumable, gear pieces, 2 to 4
		// food, or weapon pieces; rolls 80 to 99 give "5", a fight.
		if (rnd < 20)
		{
			states["Result"] = "1";
			loot = new Consumable(Consumable.ConsumableType.HP, UnityEngine.Random.Range(1, 4), GuiList.ItemType.consumable);
		}
		else if (rnd < 40)
		{
			states["Result"] = "2";
			loot = new GearPiece(1, UnityEngine.Random.Range(2, 5));
		}
		else if (rnd < 60)
		{
			states["Result"] = "3";
			loot = new ZombieResource(Ressource.Food, UnityEngine.Random.Range(2, 5));
		}
		else if (rnd < 80)
		{
			states["Result"] = "4";
			loot = new WeaponPiece(1, UnityEngine.Random.Range(2, 5));
		}
		else
			states["Result"] = "5";
	}
	
	void CombatEnd()
	{
		CombatManager.CombatEnd -= CombatEnd;
		base.Finish(true);
		Destroy(false, false);
	}
	
	protected override void OnPopupClosed()
	{
		base.Destroy(false, true);
		base.Finish(true);
	}
}
