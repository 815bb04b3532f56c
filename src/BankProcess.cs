/*
 * Runs a bank exploration event as a small state machine driven by dialogue variables. Start shows
 * the icon popup, seeds states["Result"] with "0" and queues the "Bank" conversation.
 * OnDataChanged reacts to the choice and completion keys: a "yes" rolls an outcome into
 * states["Result"], and completion either shows a loot popup or starts a scavenger fight. The
 * event ends through OnPopupClosed after loot, or through CombatEnd after the fight.
 */
using UnityEngine;
using System;
using PixelCrushers.DialogueSystem;

[Serializable]
public class BankProcess : EventProcess
{
	/// <summary>
	/// Chooses the "_night" variant of the icon key in Start.
	/// </summary>
	bool night;
	/// <summary>
	/// Reward picked by TryDisarm and shown when Bank_Done arrives; TryDisarm assigns nothing to it
	/// for result "5".
	/// </summary>
	Item loot;
	public BankProcess()
	{
		
	}
	
	public BankProcess(bool pNight)
	{
        night = pNight;		
	}
	
	public override string GetId()
	{
		return "Bank";
	}

    public override void Start()
    {
        base.Start();
		states.Add("Result","0");
        GuiPopup.ShowPopup(PopupType.Icon, "explore_bank" + (night ? "_night" : string.Empty), string.Empty, null);
        DialogueQueue.GetInstance().AddDialogue("Bank");
	}
	
	/// <summary>
	/// Notifies this instance when data changed
	/// </summary>
	protected override void OnDataChanged(string key, string value)
	{
		if (key.Contains("Bank_Choice"))
		{
			if (value == "yes")
			{
				TryDisarm();
			}
			else if (value == "no")
			{
				Destroy(true, true);
			}
		}	
		else if (key.Contains("Bank_Done"))
		{
			// Result "5" is the only value that leads to combat.
			if (states["Result"] != "5")
			{
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", loot);
			}
			else 
			{
	            ZombieManager.GetInstance().adventureManager.SurpriseEncounter = true;
	            ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter = ZombieManager.GetInstance().adventureManager.currentDungeon.PrepareScavangers();
				ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter.lootValue = 3;
	            ZombieManager.GetInstance().adventureManager.Fight();
	            CombatManager.CombatEnd += CombatEnd;
	            GuiPopup.HidePopup();
			}
		}
	}
	
	/// <summary>
	/// Tries to disarm
	/// </summary>
	void TryDisarm()
	{
		// Unity's integer Range excludes the upper bound, so rolls run 0-99 and each of the five
		// bands covers 20. For example, a roll of 45 gives result "3" and UpgradeKit(0).
		int value = UnityEngine.Random.Range(0,100);
		if (value < 20)
		{
			states["Result"] =  "1";
			loot = new ZombieResource(Ressource.Tools,2);
		}
		else if (value < 40)
		{
			states["Result"] =  "2";
			loot = new WeaponPiece(3,UnityEngine.Random.Range(2, 4));
		}
		else if (value < 60)
		{
			states["Result"] =  "3";
			loot = new UpgradeKit(0);
		}
		else if (value < 80)
		{
			states["Result"] =  "4";
			loot = new UpgradeKit(1);
		}
		else  
		{
			states["Result"] =  "5";
		}
	}
	
	/// <summary>
	/// Called on end of combat
	/// </summary>
	void CombatEnd()
	{
        // Unsubscribing first keeps this handler from running again on a later combat.
        CombatManager.CombatEnd -= CombatEnd;
        Finish(true);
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
