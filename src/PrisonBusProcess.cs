/*
 * Runs a prison bus event in which a chosen member's Guard talent decides between a reward and a
 * fight with prisoner zombies. Start queues the "Prison_Bus" conversation with result "0", and the
 * dialogue reports back through keys containing PrisonBus_Choice and PrisonBus_Done. A numeric
 * choice of 1-3 runs TryDisarm on party slot 0-2, and a failed roll sets the result to "1".
 * ResolveEnd then shows one of five rewards for "0" or builds a custom encounter for "1". Closing
 * the reward popup finishes with success; the combat end finishes with failure.
 */
using UnityEngine;
using System;
using PixelCrushers.DialogueSystem;

[Serializable]
public class PrisonBusProcess : EventProcess
{
	bool night;
	public PrisonBusProcess()
	{
		
	}

	public PrisonBusProcess(bool pNight)
	{
        night = pNight;		
	}
	
	public override string GetId()
	{
		return "PrisonBus";
	}

    public override void Start()
    {
        base.Start();
		states.Add("Result","0");
        GuiPopup.ShowPopup(PopupType.Icon, "explore_prison_bus" + (night ? "_night" : string.Empty), string.Empty, null);
        DialogueQueue.GetInstance().AddDialogue("Prison_Bus");
	}
	
	/// <summary>
	/// Notifies this instance when data changed
	/// </summary>
	protected override void OnDataChanged(string key, string value)
	{
		if (key.Contains("PrisonBus_Choice"))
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
		
		if (key.Contains("PrisonBus_Done"))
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
		// A roll below the chance keeps "0"; for example, a chance of 25 with a roll of 30 sets
		// "1". Nothing here resets the result to "0", so once it is "1" it stays "1".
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
	/// Resolves the end
	/// </summary>
	void ResolveEnd()
	{
		if (states["Result"] == "0")
		{
			int value = UnityEngine.Random.Range(0,100);
			// Five 20-point bands over 0-99.
			if (value < 20)
			{
				// Random.Range(1,5) gives 1-4, and Range(2,3) always returns 2.
				Item lootItem = LootManager.ForgeItem(GuiList.ItemType.clothing,UnityEngine.Random.Range(1, 5),null,GuiList.WeaponType.none,GuiList.AmmunitionType.none,UnityEngine.Random.Range(2,3));
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", lootItem);	
			}
			else if (value < 40)
			{
				ZombieResource lootItem = new ZombieResource(Ressource.Mats,UnityEngine.Random.Range(2,5));
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", lootItem);		
			}
			else if (value < 60)
			{
				Item lootItem = LootManager.ForgeItem(GuiList.ItemType.ammunition,-1,null,(GuiList.WeaponType)UnityEngine.Random.Range(2, 5),(GuiList.AmmunitionType)UnityEngine.Random.Range(1, 3),-1);
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", lootItem);						
			}
			else if (value < 80)
			{
				// Both arguments are random: 2-3 and 2-4.
				AmmoPiece lootItem = new AmmoPiece(UnityEngine.Random.Range(2, 4),UnityEngine.Random.Range(2, 5));
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", lootItem);		
			}
			else
			{
				// Forges a weapon with a second argument of 1-4, weapon and ammunition types of
				// 1-4, and a last argument of 2.
				Item lootItem = LootManager.ForgeItem(GuiList.ItemType.weapon,UnityEngine.Random.Range(1, 5),null,(GuiList.WeaponType)UnityEngine.Random.Range(1, 5),(GuiList.AmmunitionType)UnityEngine.Random.Range(1, 5),UnityEngine.Random.Range(2, 3));
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", lootItem);
			}		
		}
		else if (states["Result"] == "1")
		{
            ZombieManager.GetInstance().adventureManager.SurpriseEncounter = true;
			var zomb = Resources.Load<ZombieCombatant>("Zombie_Erwachender_Gefangener");
			var zomb2 = Resources.Load<ZombieCombatant>("Zombie_Wilder_Gefangener");
            // The encounter is one Zombie_Wilder_Gefangener and two Zombie_Erwachender_Gefangener.
            ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter = ZombieManager.GetInstance().adventureManager.currentDungeon.CreateCustomEncounter(new Combatant[]{zomb2,zomb,zomb});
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
		// Loot path: closing the popup ends the event with success.
		Destroy(false,true);
		Finish(true);
	}
}
