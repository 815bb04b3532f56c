/*
 * Runs the "PunkScout" event: a numeric choice has party slot 0 to 2 try a Body talent roll, and
 * the done key makes ResolveEnd act on states["Result"]. A pass ("1") shows one of five loot
 * items, which OnPopupClosed finishes; a failure ("0") starts a punk fight, which OnCombatEnd
 * finishes.
 */
using UnityEngine;

[System.Serializable]
public class PunkScoutProcess : EventProcess
{
	bool night;
	public PunkScoutProcess()
	{
	}
	
	public PunkScoutProcess(bool pNight)
	{
		night = pNight;
	}
	
	public override string GetId()
	{
		return "PunkScout";
	}
	
	public override void Start()
	{
		base.Start();
		// A "yes" choice leaves this at "0", so the following done key leads to the punk fight.
		states.Add("Result", "0");
		GuiPopup.ShowPopup(PopupType.Icon, "explore_punk_scout" + (night ? "_night" : string.Empty), string.Empty);
		DialogueQueue.GetInstance().AddDialogue("Punk_Scout");
	}
	
	protected override void OnDataChanged(string key, string value)
	{
		if (key.Contains("PunkScout_Choice"))
		{
			if (value == "yes")
				;
			else if (value == "no")
				Destroy(true, true);
			else if(int.Parse(value) == 1)
				TryDisarm(0);
			else if(int.Parse(value) == 2)
				TryDisarm(1);
			else if(int.Parse(value) == 3)
				TryDisarm(2);
		}
		if (key.Contains("PunkScout_Done"))
		{
			this.ResolveEnd();
		}
	}
	
	void TryDisarm(int who)
	{
		DialogueQueue.GetInstance().SpecString = ZombieManager.GetInstance().partyManager.GetMemberName(who);
		// Passes when the 0–99 roll is below the talent chance, so a chance of 40 passes on rolls
		// 0 to 39.
		if (UnityEngine.Random.Range(0, 100) < GetTalentChance(ZombieManager.GetInstance().partyManager.GetParty()[who], PassiveTalentID.Body))
			states["Result"] = "1";
		else
			states["Result"] = "0";
	}
	
	void OnCombatEnd()
	{
		// Unsubscribing first keeps later combats from reaching this process.
		CombatManager.CombatEnd -= OnCombatEnd;
		this.Finish(false);
		base.Destroy(false, false);
	}
	
	void ResolveEnd()
	{
		if (states["Result"] == "1")
		{
			// Five bands of 20 rolls: trap ammo, forged ammunition, a special piece, gear pieces,
			// or a tier 1 or 2 weapon.
			int rnd = UnityEngine.Random.Range(0, 100);
			if (rnd < 20)
			{
				Item item = new TrapMun(1, -1);
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
			}
			else if (rnd < 40)
			{
				Item item = LootManager.ForgeItem(GuiList.ItemType.ammunition, -1, null, (GuiList.WeaponType)UnityEngine.Random.Range(2, 5), (GuiList.AmmunitionType)UnityEngine.Random.Range(1, 3), -1);
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
			}
			else if (rnd < 60)
			{
				Item item = new SpecialPiece(1, UnityEngine.Random.Range(2, 5));
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
			}
			else if (rnd < 80)
			{
				Item item = new GearPiece(1, UnityEngine.Random.Range(2, 5));
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
			}
			else
			{
				Item item = LootManager.ForgeItem(GuiList.ItemType.weapon, UnityEngine.Random.Range(1, 5), null, (GuiList.WeaponType)UnityEngine.Random.Range(1, 5), (GuiList.AmmunitionType)UnityEngine.Random.Range(1, 5), UnityEngine.Random.Range(1, 3));
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
			}
		}
		else if (states["Result"] == "0")
		{
            ZombieManager.GetInstance().adventureManager.SurpriseEncounter = true;
            // The punk encounter replaces the dungeon's prepared one and gets loot value 3 before
            // Fight runs.
            ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter = ZombieManager.GetInstance().adventureManager.currentDungeon.PreparePunks();
            ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter.lootValue = 3;
            ZombieManager.GetInstance().adventureManager.Fight();
			GuiPopup.HidePopup(true);
			CombatManager.CombatEnd += OnCombatEnd;
		}
	}
	
	protected override void OnPopupClosed()
	{
		base.Destroy(false, true);
		base.Finish(true);
	}
}
