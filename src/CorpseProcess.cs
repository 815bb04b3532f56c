/*
 * Runs the "Corpse" event: a "yes" choice rolls whether the search yields loot or an ambush, and
 * the done key makes ResolveEnd act on that result. Loot paths show a popup that OnPopupClosed
 * finishes, and the ambush starts a surprise fight that OnCombatEnd finishes.
 */
using UnityEngine;

[System.Serializable]
public class CorpseProcess : EventProcess
{
	public CorpseProcess()
	{
		
	}
	
	public override string GetId()
	{
		return "Corpse";
	}
	
	public override void Start()
	{
		base.Start();
		states.Add("Result", "0");
		GuiPopup.ShowPopup(PopupType.Icon, "explore_corpse", string.Empty);
		DialogueQueue.GetInstance().AddDialogue("Corpse");
	}
	
	protected override void OnDataChanged(string key, string value)
	{
		if (key.Contains("Corpse_Choice"))
		{
			if (value == "yes")
			{
				int rnd = UnityEngine.Random.Range(0, 100);
				// 80 of the 100 rolls give loot ("0"), and the rest give an ambush ("1").
				if (rnd < 80)
					states["Result"] = "0";
				else
					states["Result"] = "1";
			}
			else if (value == "no")
				Destroy(true, true);
		}
		if (key.Contains("Corpse_Done"))
		{
			this.ResolveEnd();
		}
	}

	void OnCombatEnd()
	{
		// Removed first so that later combats do not call this process.
		CombatManager.CombatEnd -= OnCombatEnd;
		this.Finish(false);
		Destroy(false, false);
	}

	void ResolveEnd()
	{
		if (states["Result"] == "0")
		{
			// Five bands of 20 rolls each pick the loot: trap ammo, forged ammunition, a special
			// piece, tools, or a weapon.
			int rnd = UnityEngine.Random.Range(0, 100);
			if (rnd < 20)
			{
				Item item = new TrapMun(1, -1);
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
			}
			else if (rnd < 40)
			{
				// The ammunition type is cast from 1 or 2 here.
				Item item = LootManager.ForgeItem(GuiList.ItemType.ammunition, -1, null, (GuiList.WeaponType)UnityEngine.Random.Range(2, 5), (GuiList.AmmunitionType)UnityEngine.Random.Range(1, 3), -1);
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
			}
			else if (rnd < 60)
			{
				Item item = new SpecialPiece(0, UnityEngine.Random.Range(2, 5));
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
			}
			else if (rnd < 80)
			{
				// Range(1, 3) gives 1 or 2 tools.
				Item item = new ZombieResource(Ressource.Tools, UnityEngine.Random.Range(1, 3));
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
			}
			else
			{
				// Tier is 1 or 2, raised to 4 in dungeons whose ID contains "Wueste".
				int tier = UnityEngine.Random.Range(1, 3);
				if (ZombieManager.GetInstance().adventureManager.currentDungeon.mDungeonID.Contains("Wueste"))
					tier = 4;
				Item item = LootManager.ForgeItem(GuiList.ItemType.weapon, UnityEngine.Random.Range(1, 6), null, (GuiList.WeaponType)UnityEngine.Random.Range(1, 5), (GuiList.AmmunitionType)UnityEngine.Random.Range(1, 5), tier);
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
			}
		}
		else if (states["Result"] == "1")
		{
			ZombieManager.GetInstance().adventureManager.SurpriseEncounter = true;
			// Fights the dungeon's already prepared encounter as a surprise, and hides the event
			// popup.
			ZombieManager.GetInstance().adventureManager.Prepare(true, ZombieManager.GetInstance().adventureManager.currentDungeon.GetPreparedEncounter().index);
			ZombieManager.GetInstance().adventureManager.Fight();
			CombatManager.CombatEnd += OnCombatEnd;
			GuiPopup.HidePopup(true);
		}
	}
	
	protected override void OnPopupClosed()
	{
		base.Destroy(false, true);
		base.Finish(true);
	}
}
