/*
 * Runs a park search with no party roll. Start sets Result to "0", shows the day or night park
 * icon and queues the Park dialogue. A yes choice rolls one of four outcomes into Result, and the
 * ParkDone key makes ResolveEnd show a loot popup or start a surprise fight. Loot ends the event
 * when its popup closes, and the fight ends it through the CombatEnd handler.
 */
using System;
using UnityEngine;
using PixelCrushers.DialogueSystem;

[System.Serializable]
public class ParkProcess: EventProcess
{
	bool night;
	
	public ParkProcess(): base()
	{
		
	}

	public ParkProcess (bool pNight)
	{
		night = pNight;
	}

	public override string GetId(){
		return "Park";
	}
	
	public override void Start(){
		base.Start();
		
		states.Add("Result","0");
		
		GuiPopup.ShowPopup(PopupType.Icon,"explore_park"+(!night ? "_day" : string.Empty));
		
		DialogueQueue.GetInstance().AddDialogue("Park");
	}
	
	protected override void OnDataChanged(string key, string value)
	{
		// These keys have no underscore, unlike the other events, so the dialogue must report
		// ParkChoice and ParkDone.
		if(key.Contains("ParkChoice"))
		{
			if(value == "yes")
				TryDisarm();
			else if(value == "no")
				Destroy(true,true);
		}
		if(key.Contains("ParkDone"))
		{
			ResolveEnd();
		}
	}
	
	
	private void TryDisarm()
	{
		// Shares are 30 percent each for results 1 and 2 and 20 percent each for 3 and 4; a roll
		// of 75 fails the 30 and 60 checks and lands on "3".
		var rand = UnityEngine.Random.Range(0,100);
		if(rand < 30)
		{
			states["Result"] = "1";
		}
		else if(rand < 60)
		{
			states["Result"] = "2";
		}
		else if(rand < 80)
		{
			states["Result"] = "3";
		}
		else
		{
			states["Result"] = "4";
		}
	}
	
	/// <summary>
	/// Named like the CombatManager event but a separate handler; it unsubscribes before closing
	/// the event.
	/// </summary>
	private void CombatEnd()
	{
		CombatManager.CombatEnd -= CombatEnd;
		Finish(false);
		Destroy(false);
	}

	private void ResolveEnd()
	{
		if(states["Result"] == "1")
		{
			// Range(6, 9) grants 6, 7 or 8 Mats.
			var item = new ZombieResource(Ressource.Mats, UnityEngine.Random.Range(6,9));
			GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup","Berry_Popup_Text",item);
		}
		else if(states["Result"] == "2")
		{
			var item = new ZombieResource(Ressource.Food, UnityEngine.Random.Range(2,4));
			GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup","Berry_Popup_Text",item);
		}
		else if(states["Result"] == "3")
		{
			// Range(1, 4) gives 1 to 3, so the snack value is 5, 10 or 15.
			var item = new Snack(UnityEngine.Random.Range(1,4) * 5, 1);
			GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup","Berry_Popup_Text",item);
		}
		else if(states["Result"] == "4")
		{
			// scenarioOverride is set to 0 only around the Fight call and restored to -1 right
			// after.
			ZombieManager.GetInstance().adventureManager.scenarioOverride = 0;
			ZombieManager.GetInstance().adventureManager.SurpriseEncounter = true;
			ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter = ZombieManager.GetInstance().adventureManager.currentDungeon.PrepareSurvivors();
			ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter.lootValue = 3;
			ZombieManager.GetInstance().adventureManager.Fight();
			ZombieManager.GetInstance().adventureManager.scenarioOverride = -1;
			CombatManager.CombatEnd += CombatEnd;
			
			GuiPopup.HidePopup(true);
		}
	}
	
	protected override void OnPopupClosed()
	{
		Destroy(false,true);
		Finish(true);
	}
}
