/*
 * Runs a police car event in which a chosen member's strength decides between loot and a scavenger
 * fight that also injures that member. Start queues the "PoliceCar" dialogue. A numeric
 * PoliceCar_Choice of 1-3 makes TryDisarm record the member in states["Who"] and the roll in
 * states["Result"], and PoliceCar_Done calls ResolveEnd. Here "1" means success and "0" failure,
 * so result "0" fights and "1" shows loot. The fight path finishes unsuccessfully in OnCombatEnd;
 * the loot path finishes successfully when the popup closes.
 */
using UnityEngine;
using System;
using PixelCrushers.DialogueSystem;

[Serializable]
public class PoliceCarProcess : EventProcess
{
	bool night;
	public PoliceCarProcess()
	{
		
	}

	public PoliceCarProcess(bool pNight)
	{
        night = pNight;	
	}
	
	public override string GetId()
	{
		return "PoliceCar";
	}

    public override void Start()
    {
        base.Start();
		states.Add("Result","0");
        GuiPopup.ShowPopup(PopupType.Icon, "explore_bridge" + (night ? "_night" : string.Empty), string.Empty, null);
        DialogueQueue.GetInstance().AddDialogue("PoliceCar");
	}
	
	/// <summary>
	/// Notifies when data changed
	/// </summary>
	protected override void OnDataChanged(string key, string value)
	{
		if (key.Contains("PoliceCar_Choice"))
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
		
		if (key.Contains("PoliceCar_Done"))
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
		// Saved so that ResolveEnd can damage the same member. It is written only here, so the
		// failure branch needs an earlier numeric choice.
		states["Who"] = who.ToString();
		
		int value = UnityEngine.Random.Range(0,100);
		// Compared against the member's strength attribute chance. Both outcomes are written, so a
		// repeated choice replaces the earlier one.
		if (value < GetAttribChance(ZombieManager.GetInstance().partyManager.GetParty()[who], GuiList.Attribute.Attrib_Strength))
		{
			states["Result"] = "1";
		}
		else 
		{
			states["Result"] = "0";
		}
	}
	
	/// <summary>
	/// Resolves the end
	/// </summary>
	void ResolveEnd()
	{
		if (states["Result"] == "0")
		{
			int who = int.Parse(states["Who"]);	
	        // scenarioOverride is 0 only for the Fight call and is reset to -1 right after.
	        ZombieManager.GetInstance().adventureManager.scenarioOverride = 0;
            ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter = ZombieManager.GetInstance().adventureManager.currentDungeon.PrepareScavangers();
			ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter.lootValue = 3;
	        ZombieManager.GetInstance().adventureManager.Fight();
			ZombieManager.GetInstance().adventureManager.scenarioOverride = -1;
	        GuiPopup.HidePopup();
            CombatManager.CombatEnd += OnCombatEnd;
			
			var combatant = ZombieManager.GetInstance().partyManager.GetParty()[who];
			// Deals 10% of the member's max HP; for example, 8 damage from a max of 80.
			combatant.DealDmgToCurrentHP(new Damage(combatant.CalculateMaxHP(true)*0.1f,0,null));
			// The effect in slot 1 plays if the member survived the hit, and the one in slot 0
			// plays if HP reached zero.
			if (combatant.GetCurrentHP() > 0)
			{
				combatant.SDFX[1].FireInTheHole(false, 5f);		
			}
			else
			{
				combatant.SDFX[0].FireInTheHole(false, 5f);		
			}
		}
		else if (states["Result"] == "1")
		{
			int value = UnityEngine.Random.Range(0,100);
			if (value < 33)
			{
				// Weapon piece type 0 or 1, with an amount of 2-4.
				WeaponPiece lootPiece = new WeaponPiece(UnityEngine.Random.Range(0, 2), UnityEngine.Random.Range(2, 5));
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", lootPiece);					
			}
			else if (value < 66)
			{
				Item lootItem = LootManager.ForgeItem(GuiList.ItemType.ammunition,-1,null,(GuiList.WeaponType)UnityEngine.Random.Range(2, 5),(GuiList.AmmunitionType)UnityEngine.Random.Range(1, 3),-1);
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", lootItem);						
			}
			else
			{
				AmmoPiece lootItem = new AmmoPiece(0,UnityEngine.Random.Range(2, 4));
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", lootItem);		
			}		
		}		
	}
	
	/// <summary>
	/// Raises the end of combat event
	/// </summary>
	void OnCombatEnd()
	{
        // Unsubscribes before ending the event with failure.
        CombatManager.CombatEnd -= OnCombatEnd;
		Finish(false);
		Destroy(false, false);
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
