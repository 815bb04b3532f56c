/*
 * Runs a desert prison search that works like the corpse event but with its own icon and loot
 * table. Start sets Result to "0", picks the night or day prison icon and queues the DesertPrison
 * dialogue. A party member's failed Body roll flips Result to "1". The Done key then sends
 * ResolveEnd into a loot popup, which finishes the event when it closes, or into a defense combat.
 */
using System;
using UnityEngine;
using PixelCrushers.DialogueSystem;

[System.Serializable]
public class DesertPrisonProcess: EventProcess
{
	bool night;
	
	public DesertPrisonProcess(): base()
	{
		
	}

	public DesertPrisonProcess (bool pNight)
	{
		night = pNight;
	}

	public override string GetId(){
		return "DesertPrison";
	}
	
	public override void Start(){
		base.Start();
		
		states.Add("Result","0");
		
		// The _night suffix is added only when the constructor received true.
		GuiPopup.ShowPopup(PopupType.Icon,"explore_desert_prison"+ (night ? "_night" : string.Empty));
		
		DialogueQueue.GetInstance().AddDialogue("DesertPrison");
	}
	
	protected override void OnDataChanged(string key, string value)
	{
		if(key.Contains("DesertPrison_Choice"))
		{
			if(value == "yes")
			{
			}
			else if(value == "no")
			{
				Destroy(true,true);
			}
			else if(int.Parse (value) == 1)
			{
				TryDisarm(0);
			}
			else if(int.Parse (value) == 2)
			{
				TryDisarm(1);
			}
			else if(int.Parse (value) == 3)
			{
				TryDisarm(2);
			}
		}
		if(key.Contains("DesertPrison_Done"))
		{
			ResolveEnd();
		}
	}
	
	private void TryDisarm(int who)
	{
		DialogueQueue.GetInstance().SpecString = ZombieManager.GetInstance().partyManager.GetMemberName (who);
		var talent = GetTalentChance(ZombieManager.GetInstance().partyManager.GetParty()[who],PassiveTalentID.Body);
		// Passing the roll keeps Result "0" and so grants loot; only failure writes "1".
		if(UnityEngine.Random.Range(0,100) < talent)
		{
		}
		else
		{
			states["Result"] = "1";
		}
	}
	
	private void OnEndCombat()
	{
		CombatManager.CombatEnd -= OnEndCombat;
		Finish(false);
		Destroy(false);
	}
	
	private void ResolveEnd()
	{
		if(states["Result"] == "0")
		{
			// Outcomes split 33, 33 and 34 percent: a GearPiece, a SpecialPiece, or 2 Tools; both
			// pieces get a second argument of 2 or 3.
			var rand = UnityEngine.Random.Range(0,100);
			if(rand < 33)
			{
				var item = new GearPiece(3,UnityEngine.Random.Range(2,4));
				GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup","Berry_Popup_Text",item);
			}
			else if(rand < 66)
			{
				var item = new SpecialPiece(2,UnityEngine.Random.Range(2,4));
				GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup","Berry_Popup_Text",item);
			}
			else 
			{
				var item = new ZombieResource(Ressource.Tools, 2);
				GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup","Berry_Popup_Text",item);
			}
		}
		else if(states["Result"] == "1")
		{
			// The defense combat is configured first, then Fight launches it, and the end handler
			// is attached before the popup hides.
			ZombieManager.GetInstance().adventureManager.StartDefenseCombat(UnityEngine.Resources.Load<DefenseCombat>("DefenseQuestGeneric"),2,DefenseCombat.DefenseType.Generic,true);
			ZombieManager.GetInstance().adventureManager.Fight();
			CombatManager.CombatEnd += OnEndCombat;
			GuiPopup.HidePopup(true);
		}
	}
	
	protected override void OnPopupClosed()
	{
		Destroy(false,true);
		Finish(true);
	}
}
