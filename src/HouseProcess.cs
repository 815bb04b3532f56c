/*
 * Runs a house event in which a chosen member's Guard talent decides between loot and a scavenger
 * fight. Start queues the "House" dialogue with result "0". Numeric House_Choice values 1-3 pass
 * party slot 0-2 to TryDisarm, which switches the result to "1" on a failed roll. House_Done calls
 * ResolveEnd, which shows a loot popup for "0" or starts a fight for "1". Closing the popup
 * finishes with success, and the fight's end finishes with failure.
 */
using UnityEngine;
using System;
using PixelCrushers.DialogueSystem;

[Serializable]
public class HouseProcess : EventProcess
{
	/// <summary>
	/// Chooses the "_night" variant of the icon key in Start.
	/// </summary>
	bool night;
	public HouseProcess()
	{
		
	}

	public HouseProcess(bool pNight)
	{
        night = pNight;		
	}
	
	public override string GetId()
	{
		return "House";
	}

    public override void Start()
    {
        base.Start();
		states.Add("Result","0");
        GuiPopup.ShowPopup(PopupType.Icon, "explore_house" + (night ? "_night" : string.Empty), string.Empty, null);
        DialogueQueue.GetInstance().AddDialogue("House");
	}
	
	/// <summary>
	/// Notifies this instance when data changed
	/// </summary>
	protected override void OnDataChanged(string key, string value)
	{
		if (key.Contains("House_Choice"))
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
		
		if (key.Contains("House_Done"))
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
		// A successful roll leaves the result at "0". For example, a chance of 40 with a roll of
		// 55 sets "1".
		if (value < GetTalentChance(ZombieManager.GetInstance().partyManager.GetParty()[who], PassiveTalentID.Guard))
		{
		}
		else
		{
			states["Result"] =  "1";
		}
	}
	
	/// <summary>
	/// Called on end of combat
	/// </summary>
	void OnEndCombat()
	{
        // Detaches first, so a later combat cannot end this event again.
        CombatManager.CombatEnd -= OnEndCombat;
		Finish(false);
		Destroy(false, false);
	}
	
	/// <summary>
	/// Resolves the end.
	/// </summary>
	void ResolveEnd()
	{
		if (states["Result"] == "0")
		{
			int value = UnityEngine.Random.Range(0,100);
			// Bands 0-32, 33-65 and 66-99 give materials, forged ammunition or an AmmoPiece.
			if (value < 33)
			{
				ZombieResource lootItem = new ZombieResource(Ressource.Mats,6);
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", lootItem);		
			}
			else if (value < 66)
			{
				// Because Range's upper bound is excluded, the weapon type is cast from 2-4 and
				// the ammunition type from 1-2.
				Item lootItem = LootManager.ForgeItem(GuiList.ItemType.ammunition,-1,null,(GuiList.WeaponType)UnityEngine.Random.Range(2, 5),(GuiList.AmmunitionType)UnityEngine.Random.Range(1, 3),-1);
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", lootItem);						
			}
			else
			{
				AmmoPiece lootItem = new AmmoPiece(0,2);
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", lootItem);		
			}
		}
		else if (states["Result"] == "1")
		{
            ZombieManager.GetInstance().adventureManager.SurpriseEncounter = true;
            ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter = ZombieManager.GetInstance().adventureManager.currentDungeon.PrepareScavangers();
			// The scavenger encounter gets lootValue 3 before Fight runs.
			ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter.lootValue = 3;
            ZombieManager.GetInstance().adventureManager.Fight();
            CombatManager.CombatEnd += OnEndCombat;
            GuiPopup.HidePopup();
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
