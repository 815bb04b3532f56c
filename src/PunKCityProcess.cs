/*
 * Runs a punk camp event. Start shows the night camp icon, sets Result to "0" and queues the
 * PunkCity dialogue through the queue component on the dialogue manager. Any choice except no
 * starts a punk defense combat, and a won or ended defense queues a success dialogue. The later
 * Done key triggers Treasure, whose popup closes the event.
 */
using System;
using UnityEngine;
using PixelCrushers.DialogueSystem;

[System.Serializable]
public class PunKCityProcess: EventProcess
{
	public PunKCityProcess(): base()
	{
	}

	
	public override string GetId(){
		return "PunKCity";
	}
	
	public override void Start(){
		base.Start();
		
		GuiPopup.ShowPopup(PopupType.Icon,"explore_punkcamp_night");
		
		states["Result"] = "0";
		
		DialogueManager.Instance.GetComponent<DialogueQueue>().AddDialogue("PunkCity");
		
	}
	
	protected override void OnDataChanged(string key, string value)
	{
		if(key.Contains("PunkCity_Choice"))
		{
			// Any answer other than no counts as accepting the fight.
			if(value == "no")
			{
				states["Result"] = "0";
				Destroy(true,true);
			}
			else
			{
				states["Result"] = "1";
				Fight();
			}
		}
		else if (key.Contains("PunkCity_Done"))
		{
			Treasure();
		}
	}
	
	private void OnCombatEnd()
	{
		// Listens to DefenseEnd rather than CombatEnd, and detaches before queuing the follow-up
		// dialogue.
		CombatManager.DefenseEnd -= OnCombatEnd;
		DialogueManager.Instance.GetComponent<DialogueQueue>().AddDialogue("PunkCity_Success");
	}
	
	private void Treasure()
	{

		// Treasure splits 33, 33 and 34 percent between weapon, special and ammo pieces, each with
		// a second argument of 2 or 3.
		var rand = UnityEngine.Random.Range(0,100);
		if(rand < 33)
		{
			var item = new WeaponPiece(3,UnityEngine.Random.Range(2,4));
			GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup","Berry_Popup_Text",item);
		}
		else if(rand < 66)
		{
			var item = new SpecialPiece(0,UnityEngine.Random.Range(2,4));
			GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup","Berry_Popup_Text",item);
		}
		else 
		{
			var item = new AmmoPiece(0,UnityEngine.Random.Range(2,4));
			GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup","Berry_Popup_Text",item);
		}
	}
	
	private void Fight()
	{
		// Loads the punk defense setup without a defense type, unlike the other events' generic
		// setups.
		ZombieManager.GetInstance().adventureManager.StartDefenseCombat(UnityEngine.Resources.Load<DefenseCombat>("DefenseQuestPunks"),2,true);
		ZombieManager.GetInstance().adventureManager.Fight();
		CombatManager.DefenseEnd += OnCombatEnd;
		GuiPopup.HidePopup(true);
	}
		
	
	protected override void OnPopupClosed()
	{
		// This event passes false as the second Destroy argument where the others pass true.
		Destroy(false,false);
		Finish(true);
	}
}
