/*
 * Runs a subway event whose outcome is a random roll rather than a party check. Start shows the
 * subway icon popup and queues "Subway" with result "0". A "yes" on SubwayChoice rolls the result
 * into "1"-"4", and SubwayDone lets ResolveEnd show loot for "1"-"3" or start a survivor fight for
 * "4". Loot ends through OnPopupClosed with success; the fight ends through CombatEnd with
 * failure. While the result is still "0", ResolveEnd does nothing.
 */
using UnityEngine;
using System;
using PixelCrushers.DialogueSystem;

[Serializable]
public class SubwayProcess : EventProcess
{
	bool night;
	public SubwayProcess()
	{
		
	}
	
	public SubwayProcess(bool pNight)
	{
        night = pNight;		
	}
	
	public override string GetId()
	{
		return "Subway";
	}

    public override void Start()
    {
        base.Start();
		states.Add("Result","0");
        GuiPopup.ShowPopup(PopupType.Icon, "explore_subway", string.Empty, null);
        DialogueQueue.GetInstance().AddDialogue("Subway");
	}
	
	/// <summary>
	/// Notifies this instance when data changed
	/// </summary>
	protected override void OnDataChanged(string key, string value)
	{
		if (key.Contains("SubwayChoice"))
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
		
		if (key.Contains("SubwayDone"))
		{
			ResolveEnd();
		}
	}
	
	/// <summary>
	/// Tries to disarm
	/// </summary>
	void TryDisarm()
	{
		int value = UnityEngine.Random.Range(0,100);
		// Bands over 0-99: 0-29 gives "1", 30-59 gives "2", 60-79 gives "3" and 80-99 gives "4".
		// For example, a roll of 65 gives "3".
		if (value < 30)
		{
			states["Result"] =  "1";
		}
		else if (value < 60)
		{
			states["Result"] =  "2";
		}
		else if (value < 80)
		{
			states["Result"] =  "3";
		}
		else  
		{
			states["Result"] =  "4";
		}
	}
	
	/// <summary>
	/// Calles on end of combat
	/// </summary>
	void CombatEnd()
	{
        // Unsubscribes before finishing, so the handler runs once.
        CombatManager.CombatEnd -= CombatEnd;
		Finish(false);
		Destroy(false, false);
	}
	
	/// <summary>
	/// Resolves the end.
	/// </summary>
	void ResolveEnd()
	{
		if (states["Result"] == "1")
		{
			// Gives 6-8 materials.
			ZombieResource lootItem = new ZombieResource(Ressource.Mats,UnityEngine.Random.Range(6, 9));
			GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", lootItem);		
		}
		else if (states["Result"] == "2")
		{
			// The first argument is 5, 10 or 15: a value of 1-3 times 5.
			Snack lootItem = new Snack(UnityEngine.Random.Range(1, 4)*5,1);
			GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", lootItem);		
		}
		else if (states["Result"] == "3")
		{
			WeaponPiece lootItem = new WeaponPiece(2,UnityEngine.Random.Range(2, 4));
			GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", lootItem);		
		}
		else if (states["Result"] == "4")
		{	
			// scenarioOverride is 0 only during Fight and is reset to -1 afterwards; the survivor
			// encounter gets lootValue 3.
			ZombieManager.GetInstance().adventureManager.scenarioOverride = 0;
            ZombieManager.GetInstance().adventureManager.SurpriseEncounter = true;
            ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter = ZombieManager.GetInstance().adventureManager.currentDungeon.PrepareSurvivors();
			ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter.lootValue = 3;
            ZombieManager.GetInstance().adventureManager.Fight();
			ZombieManager.GetInstance().adventureManager.scenarioOverride = -1;
            CombatManager.CombatEnd += CombatEnd;
            GuiPopup.HidePopup();		
		}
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
