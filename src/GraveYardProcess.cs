/*
 * Runs a graveyard search. Start sets Result to "0", shows the graveyard icon and queues the
 * Graveyard dialogue. A chosen party member's Body roll keeps Result at "0" on success or sets it
 * to "1" on failure. When the Done key arrives, ResolveEnd grants one of three loot popups or
 * starts a generic defense combat. Closing the popup or ending the combat closes the event.
 */
using System;
using UnityEngine;
using PixelCrushers.DialogueSystem;

[System.Serializable]
public class GraveyardProcess: EventProcess
{
	bool night;
	
	public GraveyardProcess(): base()
	{
		
	}

	public GraveyardProcess (bool pNight)
	{
		night = pNight;
	}

	public override string GetId(){
		return "Graveyard";
	}
	
	public override void Start(){
		base.Start();
		
		states.Add("Result","0");
		
		// Unlike the desert events, this icon gets a _day suffix when night is false and none at
		// night.
		GuiPopup.ShowPopup(PopupType.Icon,"explore_gravejard"+(!night ? "_day" : string.Empty));
		
		DialogueQueue.GetInstance().AddDialogue("Graveyard");
	}
	
	protected override void OnDataChanged(string key, string value)
	{
		if(key.Contains("Graveyard_Choice"))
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
		if(key.Contains("Graveyard_Done"))
		{
			ResolveEnd();
		}
	}
	
	private void TryDisarm(int who)
	{
		DialogueQueue.GetInstance().SpecString = ZombieManager.GetInstance().partyManager.GetMemberName (who);
		var talent = GetTalentChance(ZombieManager.GetInstance().partyManager.GetParty()[who],PassiveTalentID.Body);
		// A passing roll leaves Result "0", the loot branch; a miss sets "1", the combat branch.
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
			// Loot splits 33, 33 and 34 percent; the material branch grants 4, 5 or 6 Mats, since
			// Range excludes 7.
			var rand = UnityEngine.Random.Range(0,100);
			if(rand < 33)
			{
				var item = new GearPiece(3,UnityEngine.Random.Range(2,4));
				GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup","Berry_Popup_Text",item);
			}
			else if(rand < 66)
			{
				var item = new SpecialPiece(0,UnityEngine.Random.Range(2,4));
				GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup","Berry_Popup_Text",item);
			}
			else 
			{
				var item = new ZombieResource(Ressource.Mats, UnityEngine.Random.Range(4,7));
				GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup","Berry_Popup_Text",item);
			}
		}
		else if(states["Result"] == "1")
		{
			// Uses the generic defense type, and OnEndCombat closes the event as not successful
			// once the fight ends.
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
