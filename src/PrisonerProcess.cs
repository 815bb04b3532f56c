/*
 * Holds two prisoner events, male and female, that share the same flow but differ in icon, loot
 * and combat type. Each Start sets Result to "0", shows its prison icon and queues the matching
 * dialogue. A chosen party member rolls against Intelligence, and a failed roll sets Result to
 * "1". On the Done key, ResolveEnd shows a loot popup, which finishes the event when closed, or
 * starts a defense combat whose end closes it as not successful.
 */
using System;
using UnityEngine;
using PixelCrushers.DialogueSystem;

[System.Serializable]
public class PrisonerMaleProcess: EventProcess
{
	
	bool night;
	
	public PrisonerMaleProcess(): base()
	{
		
	}

	
	public override string GetId(){
		return "PrisonerMale";
	}
	
	public override void Start(){
		base.Start();
		
		states.Add("Result","0");
		
		GuiPopup.ShowPopup(PopupType.Icon,"explore_prison_male");
		
		DialogueQueue.GetInstance().AddDialogue("PrisonerMale");
	}
	
	protected override void OnDataChanged(string key, string value)
	{
		if(key.Contains("PrisonerMale_Choice"))
		{
			// A yes choice changes nothing, so Result keeps its value from Start or from an
			// earlier roll.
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
		if(key.Contains("PrisonerMale_Done"))
		{
			ResolveEnd();
		}
	}
	
	private void TryDisarm(int who)
	{
		DialogueQueue.GetInstance().SpecString = ZombieManager.GetInstance().partyManager.GetMemberName (who);
		// Uses an attribute chance instead of a talent; the roll below compares it against 0 to 99
		// as a percentage.
		var talent = GetAttribChance(ZombieManager.GetInstance().partyManager.GetParty()[who],GuiList.Attribute.Attrib_Intelligence);
		// Success leaves Result "0" for loot; failure writes "1" for combat.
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
			// The first two 20-percent bands both give UpgradeKit(0), so an upgrade kit comes up
			// 40 percent of the time; the remaining bands give an HP consumable, ammunition or 2
			// Tools, each 20 percent.
			var rand = UnityEngine.Random.Range(0,100);
			if(rand < 20)
			{
				var item = new UpgradeKit(0);
				GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup","Berry_Popup_Text",item);
			}
			else if(rand < 40)
			{
				var item = new UpgradeKit(0);
				GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup","Berry_Popup_Text",item);
			}
			else if(rand < 60)
			{
				// The consumable's value is 2 or 3.
				var item = new Consumable(Consumable.ConsumableType.HP,UnityEngine.Random.Range(2,4),GuiList.ItemType.consumable);
				GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup","Berry_Popup_Text",item);
			}
			else if(rand < 80)
			{
				// Forges ammunition with the same ranges as the merchant offer: weapon type 2 to
				// 4, ammunition type 2 or 3.
				var item = LootManager.ForgeItem(GuiList.ItemType.ammunition,-1,null,(GuiList.WeaponType)UnityEngine.Random.Range(2,5),(GuiList.AmmunitionType)UnityEngine.Random.Range(2,4),-1);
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
			// The male event fights the GenericPunks defense type.
			ZombieManager.GetInstance().adventureManager.StartDefenseCombat(UnityEngine.Resources.Load<DefenseCombat>("DefenseQuestGeneric"),2,DefenseCombat.DefenseType.GenericPunks,true);
			ZombieManager.GetInstance().adventureManager.Fight();
			CombatManager.CombatEnd += OnEndCombat;
			GuiPopup.HidePopup(true);
		}
	}
	
	/// <summary>
	/// Closing the loot popup destroys the process and then reports success.
	/// </summary>
	protected override void OnPopupClosed()
	{
		Destroy(false,true);
		Finish(true);
	}
}

/// <summary>
/// Same flow as the male event, with its own loot table and defense type; it keeps its state only
/// in its own states entries.
/// </summary>
[System.Serializable]
public class PrisonerFemaleProcess: EventProcess
{
	
	bool night;
	
	public PrisonerFemaleProcess(): base()
	{
		
	}

	
	public override string GetId(){
		return "PrisonerFemale";
	}
	
	public override void Start(){
		base.Start();
		
		states.Add("Result","0");
		
		GuiPopup.ShowPopup(PopupType.Icon,"explore_prison_female");
		
		DialogueQueue.GetInstance().AddDialogue("PrisonerFemale");
	}
	
	protected override void OnDataChanged(string key, string value)
	{
		// Values other than yes and no are parsed as slots 1 to 3.
		if(key.Contains("PrisonerFemale_Choice"))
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
		if(key.Contains("PrisonerFemale_Done"))
		{
			ResolveEnd();
		}
	}
	
	private void TryDisarm(int who)
	{
		DialogueQueue.GetInstance().SpecString = ZombieManager.GetInstance().partyManager.GetMemberName (who);
		// Uses the same Intelligence chance as the male event.
		var talent = GetAttribChance(ZombieManager.GetInstance().partyManager.GetParty()[who],GuiList.Attribute.Attrib_Intelligence);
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
			// Splits 33, 33 and 34 percent between a WeaponPiece, forged ammunition and a snack.
			var rand = UnityEngine.Random.Range(0,100);
			if(rand < 33)
			{
				var item = new WeaponPiece(1,3);
				GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup","Berry_Popup_Text",item);
			}
			else if(rand < 66)
			{
				// This ammunition type range is 1 or 2, lower than in the male event's table.
				var item = LootManager.ForgeItem(GuiList.ItemType.ammunition,-1,null,(GuiList.WeaponType)UnityEngine.Random.Range(2,5),(GuiList.AmmunitionType)UnityEngine.Random.Range(1,3),-1);
				GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup","Berry_Popup_Text",item);
			}
			else 
			{
				// The snack value is 5 times 2 or 3, so 10 or 15.
				var item = new Snack(5 * UnityEngine.Random.Range(2,4),1);
				GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup","Berry_Popup_Text",item);
			}
		}
		else if(states["Result"] == "1")
		{
			// The female event fights the GenericScavanger defense type.
			ZombieManager.GetInstance().adventureManager.StartDefenseCombat(UnityEngine.Resources.Load<DefenseCombat>("DefenseQuestGeneric"),2,DefenseCombat.DefenseType.GenericScavanger,true);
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
