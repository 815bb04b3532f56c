/*
 * Runs the "Shed" event: a "yes" choice rolls one of five results with no talent check, and the
 * done key makes ResolveEnd build and show the matching loot. OnPopupClosed finishes the event
 * when that popup closes; every result here is loot, with no fight path.
 */
using UnityEngine;

[System.Serializable]
public class ShedProcess : EventProcess
{
	public ShedProcess()
	{
		
	}
	
	public override string GetId()
	{
		return "Shed";
	}
	
	public override void Start()
	{
		base.Start();
		states.Add("Result", "0");
		GuiPopup.ShowPopup(PopupType.Icon, "explore_shed", string.Empty);
		DialogueQueue.GetInstance().AddDialogue("Shed");
	}
	
	protected override void OnDataChanged(string key, string value)
	{
		if (key.Contains("Shed_Choice"))
		{
			if (value == "yes")
				TryDisarm();
			else if (value == "no")
				Destroy(true, true);
		}
		// If Result is still "0", ResolveEnd matches no branch and shows nothing.
		if (key.Contains("Shed_Done"))
		{
			this.ResolveEnd();
		}
	}
	
	void TryDisarm()
	{
		int rnd = UnityEngine.Random.Range(0, 100);
		
		// Each result covers 20 of the 0–99 rolls.
		if (rnd < 20)
			states["Result"] = "1";
		else if (rnd < 40)
			states["Result"] = "2";
		else if (rnd < 60)
			states["Result"] = "3";
		else if (rnd < 80)
			states["Result"] = "4";
		else
			states["Result"] = "5";
	}
	
	void ResolveEnd()
	{	
		if (states["Result"] == "1")
		{
			// Tier is 1 or 2, or 3 or 4 in dungeons whose ID contains "Wueste".
			int tier = UnityEngine.Random.Range(1, 3);
			if (ZombieManager.GetInstance().adventureManager.currentDungeon.mDungeonID.Contains("Wueste"))
				tier = UnityEngine.Random.Range(3, 5);
			// Range(1, 6) gives a second argument of 1 to 5.
			Item item = LootManager.ForgeItem(GuiList.ItemType.weapon, UnityEngine.Random.Range(1, 6), null, (GuiList.WeaponType)UnityEngine.Random.Range(1, 5), (GuiList.AmmunitionType)UnityEngine.Random.Range(1, 5), tier);
			GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
		}
		else if (states["Result"] == "2")
		{
			Item item = new ZombieResource(Ressource.Tools, UnityEngine.Random.Range(1, 3));
			GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
		}
		else if (states["Result"] == "3")
		{
			Item item = new TrapMun(1, -1);
			GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
		}
		else if (states["Result"] == "4")
		{
			// The weapon type is cast from 2 to 4, and the ammunition type from 1 or 2.
			Item item = LootManager.ForgeItem(GuiList.ItemType.ammunition, -1, null, (GuiList.WeaponType)UnityEngine.Random.Range(2, 5), (GuiList.AmmunitionType)UnityEngine.Random.Range(1, 3), -1);
			GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
		}
		else if (states["Result"] == "5")
		{
			// Range(2, 5) gives 2 to 4 ammo pieces.
			Item item = new AmmoPiece(1, UnityEngine.Random.Range(2, 5));
			GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
		}
	}
	
	protected override void OnPopupClosed()
	{
		base.Destroy(false, true);
		base.Finish(true);
	}
}
