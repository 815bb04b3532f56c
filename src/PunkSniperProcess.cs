/*
 * Runs a punk sniper event in which a chosen member's Body talent decides between loot and a fight
 * with punks. Start queues "Punk_Sniper" with result "0". A numeric PunkSniper_Choice of 1-3 runs
 * TryDisarm for party slot 0-2, which writes "1" on success and "0" on failure. PunkSniper_Done
 * calls ResolveEnd: "1" shows loot, finished by OnPopupClosed with success, and "0" starts combat,
 * finished by OnCombatEnd with failure. Because "0" is also the starting value, completion without
 * a roll leads to the fight.
 */
using UnityEngine;
using System;
using PixelCrushers.DialogueSystem;

[Serializable]
public class PunkSniperProcess : EventProcess
{
	bool night;
	public PunkSniperProcess()
	{
		
	}
	
	public PunkSniperProcess(bool pNight)
	{
        night = pNight;		
	}
	
	public override string GetId()
	{
		return "PunkSniper";
	}

    public override void Start()
    {
        base.Start();
		states.Add("Result","0");
        GuiPopup.ShowPopup(PopupType.Icon, "explore_punk_sniper" + (night ? "_night" : string.Empty), string.Empty, null);
        DialogueQueue.GetInstance().AddDialogue("Punk_Sniper");
	}
	
	/// <summary>
	/// Notifies this instance when data changed
	/// </summary>
	protected override void OnDataChanged(string key, string value)
	{
		if (key.Contains("PunkSniper_Choice"))
		{
			if (value == "yes")
			{
			}
			else if (value == "no")
			{
				Destroy(true, true);
			}
			else if (int.Parse(value) == 1)
			{
				TryDisarm(0);
			}
			else if (int.Parse(value) == 2)
			{
				TryDisarm(1);
			}
			else if (int.Parse(value) == 3)
			{
				TryDisarm(2);
			}
		}	
		
		if (key.Contains("PunkSniper_Done"))
		{
			ResolveEnd();
		}
	}
	
	/// <summary>
	/// Tries to disarm
	/// </summary>
	void TryDisarm(int who)
	{
		DialogueQueue.GetInstance().SpecString = ZombieManager.GetInstance().partyManager.GetMemberName(who);
		
		int value = UnityEngine.Random.Range(0,100);
		// For example, with a chance of 30, a roll of 12 writes "1" and a roll of 70 writes "0".
		if (value < GetTalentChance(ZombieManager.GetInstance().partyManager.GetParty()[who], PassiveTalentID.Body))
		{
			states["Result"] =  "1";
		}
		else 
		{
			states["Result"] =  "0";
		}
	}
	
	/// <summary>
	/// Called on end of combat
	/// </summary>
	void OnCombatEnd()
	{
        // Unsubscribes first, so it handles only this fight's end.
        CombatManager.CombatEnd -= OnCombatEnd;
		Finish(false);
		Destroy(false, false);
	}
	
	/// <summary>
	/// Resolves the end.
	/// </summary>
	void ResolveEnd()
	{
		if (states["Result"] == "1")
		{
			int value = UnityEngine.Random.Range(0,100);
			// Five 20-point bands: trap, forged ammunition, medical item, gear piece, weapon.
			if (value < 20)
			{
				TrapMun lootItem = new TrapMun(1);
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", lootItem);		
			}
			else if (value < 40)
			{
				Item lootItem = LootManager.ForgeItem(GuiList.ItemType.ammunition,-1,null,(GuiList.WeaponType)UnityEngine.Random.Range(2, 5),(GuiList.AmmunitionType)UnityEngine.Random.Range(1, 3),-1);
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", lootItem);						
			}
			else if (value < 60)
			{
				MedicalMun lootItem = new MedicalMun(1);
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", lootItem);		
			}
			else if (value < 80)
			{
				// GearPiece type 3 with an amount of 2-4.
				GearPiece lootItem = new GearPiece(3,UnityEngine.Random.Range(2, 5));
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", lootItem);		
			}
			else 
			{
				// Because upper bounds are excluded, the second argument is 4 or 5 and the last is
				// 2 or 3.
				Item lootItem = LootManager.ForgeItem(GuiList.ItemType.weapon,UnityEngine.Random.Range(4,6),null,(GuiList.WeaponType)UnityEngine.Random.Range(1, 5),(GuiList.AmmunitionType)UnityEngine.Random.Range(1, 5),UnityEngine.Random.Range(2, 4));
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", lootItem);					
			}
		}
		else if (states["Result"] == "0")
		{
            ZombieManager.GetInstance().adventureManager.SurpriseEncounter = true;
            // Prepares a punk encounter with lootValue 3, then runs Fight before hiding the popup
            // and attaching the end handler.
            ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter = ZombieManager.GetInstance().adventureManager.currentDungeon.PreparePunks();
			ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter.lootValue = 3;
            ZombieManager.GetInstance().adventureManager.Fight();
            GuiPopup.HidePopup();
            CombatManager.CombatEnd += OnCombatEnd;
		}
	}
	
	/// <summary>
	/// Events the popup closed
	/// </summary>
	protected override void OnPopupClosed()
	{
		Destroy(false,true);
		Finish(true);
	}
}
