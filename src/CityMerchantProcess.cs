/*
 * Runs a merchant encounter. Start builds a one-item offer of forged ammunition, seeds the Result,
 * Offer and Amount states, shows the merchant icon and queues the CityMerchant dialogue. It also
 * hands that dialogue the party's Tools count and the offer's short name. Choices reported through
 * OnDataChanged set Result to "1" or "0", either by paying or by a party member's Body roll. The
 * later Done key sends ResolveEnd into either handing over the item or a surprise fight that ends
 * the event.
 */
using System;
using UnityEngine;
using PixelCrushers.DialogueSystem;

[System.Serializable]
public class CityMerchantProcess: EventProcess
{
	
	bool night;
	
	Item[] offers = new Item[]{};
	
	
	public CityMerchantProcess(): base()
	{
		
	}

	
	public override string GetId(){
		return "CityMerchant";
	}
	
	public override void Start(){
		base.Start();
		
		// Integer Range excludes its upper bound, so the weapon type is cast from 2, 3 or 4 and
		// the ammunition type from 2 or 3.
		offers = new Item[]{LootManager.ForgeItem(GuiList.ItemType.ammunition,-1,null,(GuiList.WeaponType)UnityEngine.Random.Range(2,5),(GuiList.AmmunitionType)UnityEngine.Random.Range(2,4),-1)};
		
		states.Add("Result","0");
		// With one offer, Range(0, 1) yields index 0; Start and ResolveEnd both parse this state
		// to pick from offers.
		states.Add("Offer",UnityEngine.Random.Range(0,offers.Length).ToString());
		states.Add("Amount","1");
		
		GuiPopup.ShowPopup(PopupType.Icon,"explore_merchant");
		
		DialogueQueue.GetInstance().AddDialogue("CityMerchant");
		
		int amount = ZombieManager.GetInstance().partyManager.GetRessource(Ressource.Tools);
		DialogueQueue.GetInstance().Numbers = new int[]{amount};
		int offer = int.Parse(states["Offer"]);
		DialogueQueue.GetInstance().SpecString = offers[offer].GetShortName();
	}
	
	protected override void OnDataChanged(string key, string value)
	{
		if(key.Contains("CityMerchant_Choice"))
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
		if(key.Contains("CityMerchant_Done"))
		{
			ResolveEnd();
		}
	}
	
	private void TryBuy(){
		var amount = int.Parse(states["Amount"]);
		// The bool returned by UpdateRessource decides the outcome, so if the spend of Amount
		// Tools (1 here) is refused, Result stays "0" and the event turns into a fight.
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
		ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter = ZombieManager.GetInstance().adventureManager.currentDungeon.PrepareSurvivors();
		ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter.lootValue = 3;
		ZombieManager.GetInstance().adventureManager.Fight();
		GuiPopup.HidePopup(true);
		// Subscribing after Fight hooks only this combat's end, and OnEndCombat unsubscribes
		// itself first so it cannot run twice.
		CombatManager.CombatEnd += OnEndCombat;
	}
	
	private void OnEndCombat()
	{
		CombatManager.CombatEnd -= OnEndCombat;
		Finish(false);
		Destroy(false);
	}
	
	private void TryDisarm(int who)
	{
		DialogueQueue.GetInstance().SpecString = ZombieManager.GetInstance().partyManager.GetMemberName (who);
		var talent = GetTalentChance(ZombieManager.GetInstance().partyManager.GetParty()[who],PassiveTalentID.Body);
		// Range(0, 100) gives 0 to 99, so a talent chance of 40 succeeds on 40 of 100 rolls.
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
