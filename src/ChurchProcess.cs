/*
 * Runs a church event in which a chosen party member's Guard talent decides between loot and a
 * zombie fight. Start queues the "Church" conversation with result "0". A numeric Church_Choice of
 * 1-3 calls TryDisarm on party slot 0-2, and Church_Done calls ResolveEnd to act on the stored
 * result. Result "0" draws one of five rewards shown in a popup whose closing finishes the event
 * successfully. Result "1" builds a custom encounter whose end finishes the event unsuccessfully.
 */
using UnityEngine;
using System;
using PixelCrushers.DialogueSystem;

[Serializable]
public class ChurchProcess : EventProcess
{
	/// <summary>
	/// Chooses the "_night" variant of the icon key in Start.
	/// </summary>
	bool night;
	public ChurchProcess()
	{
		
	}

	public ChurchProcess(bool pNight)
	{
        night = pNight;		
	}
	
	public override string GetId()
	{
		return "Church";
	}

    public override void Start()
    {
        base.Start();
		states.Add("Result","0");
        GuiPopup.ShowPopup(PopupType.Icon, "explore_church" + (night ? "_night" : string.Empty), string.Empty, null);
        DialogueQueue.GetInstance().AddDialogue("Church");
	}
	
	/// <summary>
	/// Notifies this instance when data changed
	/// </summary>
	protected override void OnDataChanged(string key, string value)
	{
		if (key.Contains("Church_Choice"))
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
		
		if (key.Contains("Church_Done"))
		{
			ResolveEnd();
		}
	}
	
	/// <summary>
	/// Tries to disarm
	/// </summary>
	void TryDisarm(int who)
	{
		// Stores the chosen member's name for the dialogue to show.
		DialogueQueue.GetInstance().SpecString = ZombieManager.GetInstance().partyManager.GetMemberName(who);
		
		int value = UnityEngine.Random.Range(0,100);
		// Rolls 0-99 against the Guard talent chance. With a chance of 35, a roll of 20 leaves
		// Result at "0" (loot), while a roll of 50 sets it to "1" (fight).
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
        // Detaches before finishing with failure, so the handler runs once per fight.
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
			// Five equal bands of 20 over 0-99, each giving a different reward.
			int value = UnityEngine.Random.Range(0,100);
			if (value < 20)
			{
				SpecialPiece lootPiece = new SpecialPiece(1, 2);
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", lootPiece);					
			}
			else if (value < 40)
			{
				SpecialPiece lootPiece = new SpecialPiece(2, 2);
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", lootPiece);					
			}
			else if (value < 60)
			{
				Item lootItem = LootManager.ForgeItem(GuiList.ItemType.consumable,-1,null,GuiList.WeaponType.none,GuiList.AmmunitionType.none,1);
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", lootItem);					
			}
			else if (value < 80)
			{
				Item lootItem = LootManager.ForgeItem(GuiList.ItemType.consumable,-1,null,GuiList.WeaponType.none,GuiList.AmmunitionType.none,2);
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", lootItem);						
			}
			else
			{
				ZombieResource lootItem = new ZombieResource(Ressource.Tools,UnityEngine.Random.Range(1, 3));
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", lootItem);		
			}		
		}
		else if (states["Result"] == "1")
		{
            ZombieManager.GetInstance().adventureManager.SurpriseEncounter = true;
            var zomb = Resources.Load<ZombieCombatant>("Zombie_Nurse");
            var zomb2 = Resources.Load<ZombieCombatant>("Zombie_Nonne");
            // The encounter is one Zombie_Nonne and two Zombie_Nurse, loaded from Resources.
            ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter = ZombieManager.GetInstance().adventureManager.currentDungeon.CreateCustomEncounter(new Combatant[] { zomb2, zomb, zomb });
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
		// Loot path: closing the reward popup ends the event with success.
		Destroy(false,true);
		Finish(true);
	}
}
