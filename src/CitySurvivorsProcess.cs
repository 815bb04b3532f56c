/*
 * Runs a survivors encounter that mirrors the merchant event but offers a consumable at a price of
 * 2 Tools. Start fills the Result, Offer and Amount states, shows the survivor icon and queues the
 * CitySurvivors dialogue with the party's Tools count and the offer's name. A buy or a party
 * member's Body roll sets Result. The Done key then makes ResolveEnd either give the consumable
 * and close the event, or start a surprise fight.
 */
using System;
using UnityEngine;
using PixelCrushers.DialogueSystem;

[System.Serializable]
public class CitySurvivorsProcess: EventProcess
{
	
	bool night;
	
	Item[] offers = new Item[]{};
	
	
	public CitySurvivorsProcess(): base()
	{
		
	}

	
	public override string GetId(){
		return "CitySurvivors";
	}
	
	public override void Start(){
		base.Start();
		
		// The single offer is an HP consumable with value 3, so Offer can only be index 0.
		offers = new Item[]{new Consumable(Consumable.ConsumableType.HP,3,GuiList.ItemType.consumable)};
		
		states.Add("Result","0");
		states.Add("Offer",UnityEngine.Random.Range(0,offers.Length).ToString());
		// Amount is kept as a string state and parsed again in TryBuy; 2 Tools are charged here.
		states.Add("Amount","2");
		
		GuiPopup.ShowPopup(PopupType.Icon,"explore_survivor");
		
		DialogueQueue.GetInstance().AddDialogue("CitySurvivors");
		
		int amount = ZombieManager.GetInstance().partyManager.GetRessource(Ressource.Tools);
		DialogueQueue.GetInstance().Numbers = new int[]{amount};
		int offer = int.Parse(states["Offer"]);
		DialogueQueue.GetInstance().SpecString = offers[offer].GetShortName();
	}
	
	protected override void OnDataChanged(string key, string value)
	{
		if(key.Contains("CitySurvivors_Choice"))
		{
			if(value == "buy")
			{
				TryBuy();
			}
			else if(value == "no")
			{
				Finish(true);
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
		if(key.Contains("CitySurvivors_Done"))
		{
			ResolveEnd();
		}
	}
	
	private void TryBuy(){
		var amount = int.Parse(states["Amount"]);
		// A refused Tools spend keeps Result at "0", which ResolveEnd later turns into a fight
		// instead of a trade.
		if (ZombieManager.GetInstance().partyManager.UpdateRessource(Ressource.Tools,-amount,false))
		{
			states["Result"] = "1";
		}
		else
		{
			states["Result"] = "0";
		}
	}
	
	private void Fight()
	{
		ZombieManager.GetInstance().adventureManager.SurpriseEncounter = true;
		// The encounter is prepared on the current dungeon before Fight is called, with its loot
		// value forced to 3.
		ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter = ZombieManager.GetInstance().adventureManager.currentDungeon.PrepareSurvivors();
		ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter.lootValue = 3;
		ZombieManager.GetInstance().adventureManager.Fight();
		GuiPopup.HidePopup(true);
		CombatManager.CombatEnd += OnEndCombat;
	}
	
	private void OnEndCombat()
	{
		// Removes the handler before closing so a later combat end does not close this event
		// again.
		CombatManager.CombatEnd -= OnEndCombat;
		Finish(false);
		Destroy(false);
	}
	
	private void TryDisarm(int who)
	{
		DialogueQueue.GetInstance().SpecString = ZombieManager.GetInstance().partyManager.GetMemberName (who);
		var talent = GetTalentChance(ZombieManager.GetInstance().partyManager.GetParty()[who],PassiveTalentID.Body);
		if(UnityEngine.Random.Range(0,100) < talent)
		{
			states["Result"] = "1";
		}
		else
		{
			states["Result"] = "0";
		}
	}
	
	private void ResolveEnd()
	{
		// A Result of "0" covers both a refused payment and a failed roll.
		if(states["Result"] == "0")
		{
			Fight();
		}
		else if(states["Result"] == "1")
		{
			int offer = int.Parse(states["Offer"]);
			ZombieManager.GetInstance().partyManager.AddItem(offers[offer],false,true);
			Finish(true);
			Destroy(true,true);
		}
	}
}
