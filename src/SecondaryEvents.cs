using System;
using UnityEngine;

[System.Serializable]
public class HighwayHordeProcess : EventProcess {
	public override string GetId() 
	{
		return "HighwayHorde";
	}
	
	public override void Start()
	{
		base.Start();

		// Result starts at "0", the failure value, and TryDisarm overwrites it. Start uses Add, so
		// a states collection that already holds "Result" would not simply be overwritten here.
		states.Add("Result", "0");
		
		GuiPopup.ShowPopup(PopupType.Icon, "explore_highway_horde", string.Empty);

		DialogueQueue.GetInstance().AddDialogue("Highway_Horde", false);
	}
	
	protected override void OnDataChanged(string key, string value)
	{
		// Keys are matched with Contains rather than equality, so any key that includes
		// HighwayHorde_Choice takes this branch.
		if(key.Contains("HighwayHorde_Choice"))
		{
			// The string cases are tested first. Only a value that is neither "yes1" nor "yes2"
			// reaches int.Parse, where "1" to "3" pick party slots 0 to 2. Any other text that is
			// not an integer makes int.Parse throw a FormatException.
			if(value == "yes1")
			{
				Fight(false);
			}
			else if(value == "yes2")
			{
				//do nothing;
			}
			else if(int.Parse(value) == 1)
			{
				TryDisarm(0);
			}
			else if(int.Parse(value) == 2)
			{
				TryDisarm(1);
			}
			else if(int.Parse(value) == 3)
			{
				TryDisarm(2);
			}
		}
		// This test is separate from the Choice test, not an else-if. A key containing both
		// markers would apply the choice first and then resolve with the new Result.
		if(key.Contains("HighwayHorde_Done"))
		{
			ResolveEnd();
		}
	}
	
	/// <summary>
	/// The defense combat is built from the loaded asset and started. The popup is hidden, and the
	/// end of combat is caught through the static DefenseEnd event.
	/// </summary>
	private void Fight(bool surprise)
	{
		ZombieManager.GetInstance().adventureManager.StartDefenseCombat(Resources.Load<DefenseCombat>("DefenseQuestLandstrasse_night"), 2, true);
		ZombieManager.GetInstance().adventureManager.Fight();
		GuiPopup.HidePopup(true);		
		// DefenseEnd is static, so it holds a reference to this process until OnEndCombat removes
		// the handler.
		CombatManager.DefenseEnd += OnEndCombat;
	}
	
	private void OnEndCombat()
	{
		// The handler unsubscribes before finishing. A later defense combat therefore cannot run
		// Finish and Destroy on this process a second time.
		CombatManager.DefenseEnd -= OnEndCombat;
		
		Finish(false);
		Destroy(false, false);
	}
	
	private void TryDisarm(int who)
	{
		// The chosen member's name goes into the shared SpecString and replaces whatever was
		// stored there before.
		DialogueQueue.GetInstance().SpecString = ZombieManager.GetInstance().partyManager.GetMemberName(who);
		// The slot is kept as text because states holds strings. ResolveEnd parses it back to
		// damage the same member.
		states["Who"] = who.ToString();
		
		// The roll is 0 to 99 against a percentage. With a chance of 35, rolls 0 to 34 succeed, so
		// 35 in 100. A chance of 100 or more always succeeds, and 0 or less never does.
		if(UnityEngine.Random.Range(0, 100) < EventProcess.GetAttribChance(ZombieManager.GetInstance().partyManager.GetParty()[who], GuiList.Attribute.Attrib_Wisdom))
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
		// The slot is read before the branch, so this relies on TryDisarm having stored Who
		// earlier in the event.
		int who = int.Parse(states["Who"]);
		// A successful roll ends the event with Finish(true) and then Destroy(true, true), with no
		// combat.
		if(states["Result"] == "1")
		{
			Finish(true);
			Destroy(true, true);
		}
		else if(states["Result"] == "0")
		{
			// The member's name is set again so that dialogue shown after the failure refers to
			// the same member.
			DialogueQueue.GetInstance().SpecString = ZombieManager.GetInstance().partyManager.GetMemberName(who);
			
			Combatant player = ZombieManager.GetInstance().partyManager.GetParty()[who];
			// The damage is a tenth of max HP. With a max HP of 120 that is 12 points, and the
			// damage has no attacking combatant.
			player.DealDmgToCurrentHP(new Damage(player.CalculateMaxHP(true) * 0.1f, 0, (Combatant)null));
			// The HP check comes after the damage. SDFX entry 1 is used if the member survives,
			// and entry 0 if HP has dropped to 0 or below.
			if(player.GetCurrentHP() > 0)
				player.SDFX[1].FireInTheHole(false, 5);
			else
				player.SDFX[0].FireInTheHole(false, 5);
			
			// A failed roll leads to the same combat as "yes1", and it also ends through
			// OnEndCombat.
			Fight(true);					
		}			
	}
}
[System.Serializable]
public class SchoolbusProcess : EventProcess {
	/// <summary>
	/// This only decides whether Start adds the _night suffix to the popup key.
	/// </summary>
	private bool night;
	
	/// <summary>
	/// The parameterless constructor leaves night at false, so the day popup is shown.
	/// </summary>
	public SchoolbusProcess()
	{
		
	}
	
	public SchoolbusProcess(bool pNight)
	{
		night = pNight;
	}
	
	public override string GetId() 
	{
		return "Schoolbus";
	}
	
	public override void Start()
	{
		base.Start();

		states.Add("Result", "0");
		
		GuiPopup.ShowPopup(PopupType.Icon, "explore_schoolbus" + (night ? "_night" : string.Empty), string.Empty);

		DialogueQueue.GetInstance().AddDialogue("Schoolbus", false);
	}
	
	protected override void OnDataChanged(string key, string value)
	{
		if(key.Contains("Schoolbus_Choice"))
		{
			if(value == "yes")
			{
				// rand runs from 0 to 99, because Unity's integer Range excludes its maximum.
				// Values 0 to 79 give "0" (80 of 100) and 80 to 99 give "1".
				int rand = UnityEngine.Random.Range(0,100);
				
				if(rand < 80)
					states["Result"] = "0";
				else
					states["Result"] = "1";				
			}
			else if(value == "no")
			{
				// Refusing calls Destroy(true, true) without calling Finish.
				Destroy(true, true);
			}
		}
		
		if(key.Contains("Schoolbus_Done"))
		{
			ResolveEnd();
		}
	}
	
	private void OnEndCombat()
	{
		// This handler is tied to CombatEnd, not the DefenseEnd event used by HighwayHordeProcess.
		CombatManager.CombatEnd -= OnEndCombat;
		
		Finish(false);
		Destroy(false, false);
	}
	
	private void ResolveEnd()
	{
		// Start seeds Result with "0", so reaching Done without a yes roll also takes the loot
		// branch.
		if(states["Result"] == "0")
		{
			Item loot = null;
			
			// rand runs from 0 to 89 and is split into nine bands of 10, so each loot kind has a 1
			// in 9 chance. For example, 47 falls in 40 to 49 and gives MedicalMun(1). AmmoPiece
			// counts are 2 to 4, and the Snack's first argument is 5, 10 or 15.
			int rand = UnityEngine.Random.Range(0,90);
			
			if(rand < 10)
				loot = new AmmoPiece(0, UnityEngine.Random.Range(2,5));
			else if(rand < 20)
				loot = new Snack(UnityEngine.Random.Range(1,4)*5, UnityEngine.Random.Range(2,5));
			else if(rand < 30)
				loot = LootManager.ForgeItem(GuiList.ItemType.clothing,UnityEngine.Random.Range(1,5),null as AttributeDefinition[],GuiList.WeaponType.none,GuiList.AmmunitionType.none, 1);
			else if(rand < 40)
				loot = new ZombieResource(Ressource.Tools, UnityEngine.Random.Range(1,3));
			else if(rand < 50)
				loot = new MedicalMun(1);
			else if(rand < 60)
				loot = new MedicalMun(2);
			else if(rand < 70)
				loot = new SpecialPiece(0, UnityEngine.Random.Range(1,3));
			else if(rand < 80)
				loot = new SpecialPiece(1, UnityEngine.Random.Range(1,3));
			else
				loot = new SpecialPiece(2, UnityEngine.Random.Range(1,3));
			
			// The loot branch only shows the popup. The event is finished later in OnPopupClosed.
			GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup", "Berry_Popup_Text",loot);	
		}
		else if(states["Result"] == "1")
		{			
			// The surprise flag is set before the encounter is prepared and the fight starts.
			ZombieManager.GetInstance().adventureManager.SurpriseEncounter = true;

			// The dungeon's prepared encounter is replaced with scavengers, and its loot value is
			// set to 3. This happens before Fight, which uses that prepared encounter.
			ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter = ZombieManager.GetInstance().adventureManager.currentDungeon.PrepareScavangers();
			ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter.lootValue = 3;
			
			ZombieManager.GetInstance().adventureManager.Fight();
			
			CombatManager.CombatEnd += this.OnEndCombat;
			
			GuiPopup.HidePopup(true);		
		}
	}
	
	/// <summary>
	/// The popup-closed path calls Destroy before Finish, the opposite order to OnEndCombat, and
	/// uses different arguments.
	/// </summary>
	protected override void OnPopupClosed()
	{
		Destroy(false, true);
		Finish(true);
	}	
}
[System.Serializable]
public class LkwProcess : EventProcess {
	private bool night;
	
	public LkwProcess()
	{
		
	}
	
	public LkwProcess(bool pNight)
	{
		night = pNight;
	}
	
	public override string GetId() 
	{
		return "Lkw";
	}
	
	public override void Start()
	{
		base.Start();

		states.Add("Result", "0");
		
		GuiPopup.ShowPopup(PopupType.Icon, "explore_LKW" + (night ? "_night" : string.Empty), string.Empty);

		DialogueQueue.GetInstance().AddDialogue("Lkw", false);
	}
	
	protected override void OnDataChanged(string key, string value)
	{
		if(key.Contains("Lkw_Choice"))
		{
			if(value == "yes")
			{
				int rand = UnityEngine.Random.Range(0,100);
				
				// Values 0 to 79 give loot ("0") and 80 to 99 give the surprise scavenger fight
				// ("1").
				if(rand < 80)
					states["Result"] = "0";
				else
					states["Result"] = "1";				
			}
			else if(value == "no")
			{
				Destroy(true, true);
			}
		}
		
		if(key.Contains("Lkw_Done"))
		{
			ResolveEnd();
		}
	}
	
	private void OnEndCombat()
	{
		CombatManager.CombatEnd -= OnEndCombat;
		
		Finish(false);
		Destroy(false, false);
	}
	
	private void ResolveEnd()
	{
		if(states["Result"] == "0")
		{
			Item loot = null;
			
			// rand runs from 0 to 164. The first three bands are 25 wide: Mats 2 to 4, Tools 1 to
			// 2, and AmmoPiece 1 to 2. All later bands are 10 wide, and the last SpecialPiece(1)
			// band covers 155 to 164. For example, 100 gives TrapAmmoPiece(0). Range(2,5) cast to
			// WeaponType yields enum values 2 to 4, and Range(1,3) cast to AmmunitionType yields 1
			// or 2.
			int rand = UnityEngine.Random.Range(0,165);
			
			if(rand < 25)
				loot = new ZombieResource(Ressource.Mats, UnityEngine.Random.Range(2,5));
			else if(rand < 50)
				loot = new ZombieResource(Ressource.Tools, UnityEngine.Random.Range(1,3));	
			else if(rand < 75)
				loot = new AmmoPiece(0, UnityEngine.Random.Range(1,3));	
			else if(rand < 85)
				loot = LootManager.ForgeItem(GuiList.ItemType.ammunition,-1,null as AttributeDefinition[],(GuiList.WeaponType)UnityEngine.Random.Range(2,5),(GuiList.AmmunitionType)UnityEngine.Random.Range(1,3),-1);	
			else if(rand < 95)
				loot = LootManager.ForgeItem(GuiList.ItemType.weapon,UnityEngine.Random.Range(2,5),null as AttributeDefinition[],(GuiList.WeaponType)UnityEngine.Random.Range(2,5),GuiList.AmmunitionType.none,UnityEngine.Random.Range(1,3));								
			else if(rand < 105)
				loot = new TrapAmmoPiece(0, UnityEngine.Random.Range(1,3));
			else if(rand < 115)
				loot = new TrapAmmoPiece(1, UnityEngine.Random.Range(1,3));
			else if(rand < 125)
				loot = new TrapAmmoPiece(2, UnityEngine.Random.Range(1,3));
			else if(rand < 135)
				loot = new KitPiece(0, UnityEngine.Random.Range(1,3));
			else if(rand < 145)
				loot = new KitPiece(1, UnityEngine.Random.Range(1,3));
			else if(rand < 155)
				loot = new SpecialPiece(0, UnityEngine.Random.Range(1,3));
			else
				loot = new SpecialPiece(1, UnityEngine.Random.Range(1,3));
			
			GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup", "Berry_Popup_Text",loot);	
		}
		else if(states["Result"] == "1")
		{			
			ZombieManager.GetInstance().adventureManager.SurpriseEncounter = true;
			
			ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter = ZombieManager.GetInstance().adventureManager.currentDungeon.PrepareScavangers();
			ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter.lootValue = 3;
			
			ZombieManager.GetInstance().adventureManager.Fight();
			
			// The popup is hidden here before the handler is subscribed. Schoolbus does these two
			// steps in the other order.
			GuiPopup.HidePopup(true);		
			
			CombatManager.CombatEnd += OnEndCombat;
		}
	}
	
	protected override void OnPopupClosed()
	{
		Destroy(false, true);
		Finish(true);
	}	
}
[System.Serializable]
public class BusProcess : EventProcess {
	private bool night;
	
	public BusProcess()
	{
		
	}
	
	public BusProcess(bool pNight)
	{
		night = pNight;
	}
	
	public override string GetId() 
	{
		return "Bus";
	}
	
	public override void Start()
	{
		base.Start();

		states.Add("Result", "0");
		
		GuiPopup.ShowPopup(PopupType.Icon, "explore_bus" + (night ? "_night" : string.Empty), string.Empty);

		DialogueQueue.GetInstance().AddDialogue("Bus", false);
	}
	
	protected override void OnDataChanged(string key, string value)
	{
		if(key.Contains("Bus_Choice"))
		{
			if(value == "yes")
			{
				int rand = UnityEngine.Random.Range(0,100);
				
				// Values 0 to 19 (20 of 100) set "0", which leads to the fight. Values 20 to 99
				// set "1", which gives loot.
				if(rand < 20)
					states["Result"] = "0";
				else
					states["Result"] = "1";				
			}
			else if(value == "no")
			{
				Destroy(true, true);
			}
		}
		
		if(key.Contains("Bus_Done"))
		{
			ResolveEnd();
		}
	}
	
	private void ResolveEnd()
	{
		// Start seeds Result with "0", so reaching Done without a yes roll starts the fight, not
		// the loot.
		if(states["Result"] == "1")
		{
			Item loot = null;
			
			// rand runs from 0 to 324. The bands up to 224 are 25 wide and the rest are 10 wide.
			// WeaponPiece(0) appears in both 0 to 24 and 175 to 199, so it comes up 50 times in
			// 325. The HP Consumable covers 295 to 304.
			int rand = UnityEngine.Random.Range(0,325);
			
			if(rand < 25)
				loot = new WeaponPiece(0, UnityEngine.Random.Range(2,5));
			else if(rand < 50)
				loot = new SpecialPiece(0, UnityEngine.Random.Range(1,3));
			else if(rand < 75)
				loot = new SpecialPiece(1, UnityEngine.Random.Range(1,3));
			else if(rand < 100)
				loot = new SpecialPiece(2, UnityEngine.Random.Range(1,3));
			else if(rand < 125)
				loot = new Snack(UnityEngine.Random.Range(1,4)*5, UnityEngine.Random.Range(2,5));
			else if(rand < 150)
				loot = new GearPiece(0, UnityEngine.Random.Range(2,5));
			else if(rand < 175)
				loot = new GearPiece(1, UnityEngine.Random.Range(2,5));
			else if(rand < 200)
				loot = new WeaponPiece(0, UnityEngine.Random.Range(2,5));
			else if(rand < 225)
				loot = new WeaponPiece(1, UnityEngine.Random.Range(2,5));
			else if(rand < 235)
				loot = new TrapAmmoPiece(0, UnityEngine.Random.Range(1,3));
			else if(rand < 245)
				loot = new TrapAmmoPiece(1, UnityEngine.Random.Range(1,3));
			else if(rand < 255)
				loot = new TrapAmmoPiece(2, UnityEngine.Random.Range(1,3));
			else if(rand < 265)
				loot = LootManager.ForgeItem(GuiList.ItemType.clothing,-1,null as AttributeDefinition[],GuiList.WeaponType.none,GuiList.AmmunitionType.none, UnityEngine.Random.Range(1,3));
			else if(rand < 275)
				loot = new ZombieResource(Ressource.Tools, UnityEngine.Random.Range(1,3));
			else if(rand < 285)
				loot = new MedicalMun(1);
			else if(rand < 295)
				loot = new MedicalMun(2);
			else if(rand < 305)
				loot = new Consumable(Consumable.ConsumableType.HP, 1, GuiList.ItemType.consumable);
			else if(rand < 315)
				loot = new KitPiece(0, UnityEngine.Random.Range(1,3));
			else
				loot = new KitPiece(1, UnityEngine.Random.Range(1,3));			
			
			GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup", "Berry_Popup_Text",loot);	
		}
		else if(states["Result"] == "0")
		{			
			// Unlike the Schoolbus and Lkw fights, this one does not set SurpriseEncounter before
			// preparing scavengers with a loot value of 3.
			ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter = ZombieManager.GetInstance().adventureManager.currentDungeon.PrepareScavangers();
			ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter.lootValue = 3;
			
			ZombieManager.GetInstance().adventureManager.Fight();
			
			GuiPopup.HidePopup(true);		
			
			CombatManager.CombatEnd += this.OnCombatEnd;
		}
	}
	
	private void OnCombatEnd()
	{
		CombatManager.CombatEnd -= OnCombatEnd;
		
		Finish(false);
		Destroy(false, false);		
	}
	
	protected override void OnPopupClosed()
	{
		Destroy(false, true);
		Finish(true);
	}	
}

[System.Serializable]
public class MilitaryLkwProcess : EventProcess {
	private bool night;
	
	public MilitaryLkwProcess()
	{
		
	}
	
	public MilitaryLkwProcess(bool pNight)
	{
		night = pNight;
	}
	
	public override string GetId() 
	{
		return "MilitaryLkw";
	}
	
	public override void Start()
	{
		base.Start();

		states.Add("Result", "0");
		
		GuiPopup.ShowPopup(PopupType.Icon, "explore_military_LKW" + (night ? "_night" : string.Empty), string.Empty);

		DialogueQueue.GetInstance().AddDialogue("Military_Lkw", false);
	}
	
	protected override void OnDataChanged(string key, string value)
	{
		if(key.Contains("MilitaryLkw_Choice"))
		{
			// "yes" changes nothing and "no" destroys the event. Other values are parsed as
			// integers, with 1 to 3 mapping to party slots 0 to 2.
			if(value == "yes")
			{
				//do nothing;
			}
			else if(value == "no")
			{
				Destroy(true, true);
			}
			else if(int.Parse(value) == 1)
			{
				TryDisarm(0);
			}
			else if(int.Parse(value) == 2)
			{
				TryDisarm(1);
			}
			else if(int.Parse(value) == 3)
			{
				TryDisarm(2);
			}
		}
		
		if(key.Contains("MilitaryLkw_Done"))
		{
			ResolveEnd();
		}
	}
	
	private void OnEndCombat()
	{
		CombatManager.CombatEnd -= OnEndCombat;
		
		Finish(false);
		Destroy(false, false);
	}
	
	private void TryDisarm(int who)
	{
		DialogueQueue.GetInstance().SpecString = ZombieManager.GetInstance().partyManager.GetMemberName(who);
		
		// The chance comes from the member's Guard talent rather than an attribute, and it is
		// compared against a 0 to 99 roll.
		if(UnityEngine.Random.Range(0, 100) < EventProcess.GetTalentChance(ZombieManager.GetInstance().partyManager.GetParty()[who], PassiveTalentID.Guard))
		{
			states["Result"] = "1";
		}
	}
	
	private void ResolveEnd()
	{
		if(states["Result"] == "1")
		{
			// Four bands of 25 out of 0 to 99, so each of the four loot kinds has a 1 in 4 chance.
			int rand = UnityEngine.Random.Range(0,100);
			
			if(rand < 25)
			{
				// The KitPiece type is 0 or 1 and its count is 2 to 4.
				Item loot = new KitPiece(UnityEngine.Random.Range(0,2), UnityEngine.Random.Range(2,5));
				GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup", "Berry_Popup_Text",loot);	
			}
			else if(rand < 50)
			{
				Item loot = LootManager.ForgeItem(GuiList.ItemType.ammunition,-1,null as AttributeDefinition[],(GuiList.WeaponType)UnityEngine.Random.Range(2,5),(GuiList.AmmunitionType)UnityEngine.Random.Range(1,3),-1);
				GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup", "Berry_Popup_Text",loot);	
			}
			else if(rand < 75)
			{
				Item loot = new AmmoPiece(0, UnityEngine.Random.Range(2,5));
				GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup", "Berry_Popup_Text",loot);		
			}
			else
			{
				// Range(2,3) can only return 2, so that argument is always 2. The weapon type is 1
				// to 4, the ammo type is 1 to 4, and the second argument is 1 to 4.
				Item loot = LootManager.ForgeItem(GuiList.ItemType.weapon,UnityEngine.Random.Range(1,5),null as AttributeDefinition[],(GuiList.WeaponType)UnityEngine.Random.Range(1,5) ,(GuiList.AmmunitionType)UnityEngine.Random.Range(1,5),UnityEngine.Random.Range(2,3));
				GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup", "Berry_Popup_Text",loot);					
			}
		}
		else if(states["Result"] == "0")
		{			
			ZombieManager.GetInstance().adventureManager.SurpriseEncounter = true;
			
			// Instead of preparing scavengers, this prepares the adventure with the index of the
			// encounter the dungeon currently has prepared.
			ZombieManager.GetInstance().adventureManager.Prepare(true, ZombieManager.GetInstance().adventureManager.currentDungeon.GetPreparedEncounter().index);
			ZombieManager.GetInstance().adventureManager.Fight();
			
			CombatManager.CombatEnd +=this.OnEndCombat;
			
			GuiPopup.HidePopup(true);		
		}
	}
	
	protected override void OnPopupClosed()
	{
		Destroy(false, true);
		Finish(true);
	}	
}
[System.Serializable]
public class MilitaryProcess : EventProcess {
	private bool night;
	
	public MilitaryProcess()
	{
		
	}
	
	public MilitaryProcess(bool pNight)
	{
		night = pNight;
	}
	
	public override string GetId() 
	{
		return "Military";
	}
	
	public override void Start()
	{
		base.Start();

		states.Add("Result", "0");
		
		GuiPopup.ShowPopup(PopupType.Icon, "explore_military" + (night ? "_night" : string.Empty), string.Empty);

		DialogueQueue.GetInstance().AddDialogue("Military", false);
	}
	
	protected override void OnDataChanged(string key, string value)
	{
		if(key.Contains("Military_Choice"))
		{
			if(value == "yes")
			{
				//do nothing;
			}
			else if(value == "no")
			{
				Destroy(true, true);
			}
			else if(int.Parse(value) == 1)
			{
				TryDisarm(0);
			}
			else if(int.Parse(value) == 2)
			{
				TryDisarm(1);
			}
			else if(int.Parse(value) == 3)
			{				
				TryDisarm(2);
			}
		}
		
		if(key.Contains("Military_Done"))
		{
			ResolveEnd();
		}
	}
	
	private void TryDisarm(int who)
	{
		DialogueQueue.GetInstance().SpecString = ZombieManager.GetInstance().partyManager.GetMemberName(who);
		
		// The success branch is left empty on purpose in effect, since success must keep "0". Only
		// a roll at or above the Body-talent chance switches the outcome to the fight.
		if(UnityEngine.Random.Range(0, 100) < EventProcess.GetTalentChance(ZombieManager.GetInstance().partyManager.GetParty()[who], PassiveTalentID.Body))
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
		Destroy(false, false);
	}
	
	private void ResolveEnd()
	{
		if(states["Result"] == "0")
		{
			int rand = UnityEngine.Random.Range(0,100);
			
			if(rand < 25)
			{
				// UpgradeKit gets 0 or 1, since Unity's integer Range excludes 2.
				Item loot = new UpgradeKit(UnityEngine.Random.Range(0,2));
				GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup", "Berry_Popup_Text",loot);	
			}
			else if(rand < 50)
			{
				Item loot = LootManager.ForgeItem(GuiList.ItemType.ammunition,-1,null as AttributeDefinition[],(GuiList.WeaponType)UnityEngine.Random.Range(2,5),(GuiList.AmmunitionType)UnityEngine.Random.Range(1,3),-1);
				GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup", "Berry_Popup_Text",loot);	
			}
			else if(rand < 75)
			{
				Item loot = new AmmoPiece(0, UnityEngine.Random.Range(2,5));
				GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup", "Berry_Popup_Text",loot);		
			}
			else
			{
                // The quality is 2 or 3. Any dungeon whose id contains Wueste raises it to 4,
                // whatever was rolled.
                int quality = UnityEngine.Random.Range(2, 3 + 1);
                if (ZombieManager.GetInstance().adventureManager.currentDungeon.mDungeonID.Contains("Wueste"))
                    quality = 4;

                // The second argument here is 1 to 5, because the upper bound is written as 5 + 1.
                Item loot = LootManager.ForgeItem(GuiList.ItemType.clothing, UnityEngine.Random.Range(1, 5 + 1), null as AttributeDefinition[], GuiList.WeaponType.none, GuiList.AmmunitionType.none, quality);
				GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup", "Berry_Popup_Text",loot);					
			}
		}
		else if(states["Result"] == "1")
		{			
			ZombieManager.GetInstance().adventureManager.SurpriseEncounter = true;
			
			// The two soldier assets are loaded by name. The custom encounter holds three
			// combatants: one pistol and the rifle asset twice.
			ZombieCombatant rifle = Resources.Load<ZombieCombatant>("Soldier_M_Rifle");			
			ZombieCombatant pistol = Resources.Load<ZombieCombatant>("Soldier_M_Pistol");
			
			ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter = ZombieManager.GetInstance().adventureManager.currentDungeon.CreateCustomEncounter(new Combatant[] { pistol, rifle, rifle});
			ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter.lootValue = 3;
			
			ZombieManager.GetInstance().adventureManager.Fight();			
			
			CombatManager.CombatEnd += this.OnEndCombat;
			
			GuiPopup.HidePopup(true);		
		}
	}
	
	protected override void OnPopupClosed()
	{
		Destroy(false, true);
		Finish(true);
	}	
}
[System.Serializable]
public class MilitaryCampProcess : EventProcess {
	private bool night;
	
	public MilitaryCampProcess()
	{
		
	}
	
	public MilitaryCampProcess(bool pNight)
	{
		night = pNight;
	}
	
	public override string GetId() 
	{
		return "MilitaryCamp";
	}
	
	public override void Start()
	{
		base.Start();

		states.Add("Result", "0");
		
		GuiPopup.ShowPopup(PopupType.Icon, "explore_military_camp" + (night ? "_night" : string.Empty), string.Empty);

		DialogueQueue.GetInstance().AddDialogue("Military_Camp", false);
	}
	
	protected override void OnDataChanged(string key, string value)
	{
		if(key.Contains("MilitaryCamp_Choice"))
		{
			if(value == "yes")
			{
				//do nothing
			}
			else if(value == "no")
			{
				Destroy(true, true);
			}
			else if(int.Parse(value) == 1)
			{
				TryDisarm(0);
			}
			else if(int.Parse(value) == 2)
			{
				TryDisarm(1);
			}
			else if(int.Parse(value) == 3)
			{
				TryDisarm(2);
			}
		}
		
		if(key.Contains("MilitaryCamp_Done"))
		{
			ResolveEnd();
		}
	}
	
	private void TryDisarm(int who)
	{
		DialogueQueue.GetInstance().SpecString = ZombieManager.GetInstance().partyManager.GetMemberName(who);
		
		// A roll below the Body-talent chance keeps Result at "0" for loot. A failed roll sets
		// "1", which leads to the soldier fight.
		if(UnityEngine.Random.Range(0, 100)< EventProcess.GetTalentChance(ZombieManager.GetInstance().partyManager.GetParty()[who], PassiveTalentID.Body))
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
		Destroy(false, false);
	}
	
	private void ResolveEnd()
	{
		if(states["Result"] == "0")
		{
			int rand = UnityEngine.Random.Range(0,100);
			
			if(rand < 25)
			{
				Item loot = new UpgradeKit(UnityEngine.Random.Range(0,2));
				GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup", "Berry_Popup_Text",loot);	
			}
			else if(rand < 50)
			{
				Item loot = LootManager.ForgeItem(GuiList.ItemType.ammunition,-1,null as AttributeDefinition[],(GuiList.WeaponType)UnityEngine.Random.Range(2,5),(GuiList.AmmunitionType)UnityEngine.Random.Range(1,3),-1);
				GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup", "Berry_Popup_Text",loot);	
			}
			else if(rand < 75)
			{
				Item loot = new AmmoPiece(0, UnityEngine.Random.Range(2,5));
				GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup", "Berry_Popup_Text",loot);		
			}
			else
			{
                int quality = UnityEngine.Random.Range(2, 3 + 1);
                if (ZombieManager.GetInstance().adventureManager.currentDungeon.mDungeonID.Contains("Wueste"))
                    quality = 4;

                // Quality follows the same 2 to 3, or Wueste 4, rule as above. The weapon and ammo
                // types are each drawn from 1 to 4 and the second argument from 1 to 5.
                Item loot = LootManager.ForgeItem(GuiList.ItemType.weapon, UnityEngine.Random.Range(1, 5 + 1), null as AttributeDefinition[], (GuiList.WeaponType)UnityEngine.Random.Range(1, 5), (GuiList.AmmunitionType)UnityEngine.Random.Range(1, 5), quality);
				GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup", "Berry_Popup_Text",loot);					
			}
		}
		else if(states["Result"] == "1")
		{			
			ZombieManager.GetInstance().adventureManager.SurpriseEncounter = true;
			
			ZombieCombatant rifle = Resources.Load<ZombieCombatant>("Soldier_M_Rifle");			
			ZombieCombatant pistol = Resources.Load<ZombieCombatant>("Soldier_M_Pistol");
			
			ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter = ZombieManager.GetInstance().adventureManager.currentDungeon.CreateCustomEncounter(new Combatant[] { pistol, rifle, rifle});
			ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter.lootValue = 3;
			
			ZombieManager.GetInstance().adventureManager.Fight();
			
			CombatManager.CombatEnd += this.OnEndCombat;
			
			GuiPopup.HidePopup(true);		
		}
	}
	
	protected override void OnPopupClosed()
	{
		Destroy(false, true);
		Finish(true);
	}	
}
[System.Serializable]
public class MilitaryGuardProcess : EventProcess {
	private bool night;
	
	public MilitaryGuardProcess()
	{
		
	}
	
	public MilitaryGuardProcess(bool pNight)
	{
		night = pNight;
	}
	
	public override string GetId() 
	{
		return "MilitaryGuard";
	}
	
	public override void Start()
	{
		base.Start();

		states.Add("Result", "0");
		// The resource type is 0, 1 or 2, stored as text and cast back to Ressource later.
		states.Add("ResType", UnityEngine.Random.Range(0,3).ToString());
		// The amount stays at 2 for type 1. Type 0 re-rolls it to 10 to 20, and type 2 re-rolls it
		// to 3 to 4.
		states.Add("ResAmount", "2");
		if(states["ResType"] == "0")
		{
			states["ResAmount"] = UnityEngine.Random.Range(10,21).ToString();
		}
		else if(states["ResType"] == "2")
		{
			states["ResAmount"] = UnityEngine.Random.Range(3,5).ToString();
		}
		
		GuiPopup.ShowPopup(PopupType.Icon, "explore_military_Guard" + (night ? "_night" : string.Empty), string.Empty);

		DialogueQueue.GetInstance().AddDialogue("Military_Guard", false);
	}
	
	protected override void OnDataChanged(string key, string value)
	{
		if(key.Contains("MilitaryGuard_Choice"))
		{
			if(value == "buy1")
			{
				Debug.Log("Preparing values!");
				// The stored index is cast to the Ressource enum, and the enum's ToString name is
				// used as the localization key for SpecString.
				Ressource rt = (Ressource)int.Parse(states["ResType"]);
				int ra = int.Parse(states["ResAmount"]);
				// Numbers is replaced with a one-element array holding the price, for use by the
				// following dialogue.
				DialogueQueue.GetInstance().Numbers = new int[] {ra};
				DialogueQueue.GetInstance().SpecString = Localization.Get(rt.ToString());
			}
			else if(value == "buy2")
			{
				TryBuy();
			}
			else if(value == "yes3")
			{
				//do nothing;
			}
			else if(value == "fight")
			{
				Fight();
			}
			else if(int.Parse(value) == 1)
			{
				TryDisarm(0);
			}
			else if(int.Parse(value) == 2)
			{
				TryDisarm(1);
			}
			else if(int.Parse(value) == 3)
			{
				TryDisarm(2);
			}
		}
		
		if(key.Contains("MilitaryGuard_Done"))
		{
			ResolveEnd();
		}
	}
	
	private void TryBuy()
	{
		Ressource rt = (Ressource)int.Parse(states["ResType"]);
		int ra = int.Parse(states["ResAmount"]);
		// A negative amount is passed, and the returned bool alone decides the outcome: true sets
		// "1" and false sets "0".
		if(ZombieManager.GetInstance().partyManager.UpdateRessource(rt, -ra, false))
		{
			states["Result"] = "1";			
		}
		else
		{
			states["Result"] = "0";
		}
	}
	
	/// <summary>
	/// Unlike the other military fights, this one does not set SurpriseEncounter. Otherwise it
	/// builds the same three-soldier encounter with a loot value of 3.
	/// </summary>
	private void Fight()
	{
		ZombieCombatant rifle = Resources.Load<ZombieCombatant>("Soldier_M_Rifle");			
		ZombieCombatant pistol = Resources.Load<ZombieCombatant>("Soldier_M_Pistol");
		ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter = ZombieManager.GetInstance().adventureManager.currentDungeon.CreateCustomEncounter(new Combatant[] { pistol, rifle, rifle});
		ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter.lootValue = 3;
		
		ZombieManager.GetInstance().adventureManager.Fight();
			
		CombatManager.CombatEnd += this.OnEndCombat;
		
		GuiPopup.HidePopup(true);		
	}
	
	private void OnEndCombat()
	{
		CombatManager.CombatEnd -= OnEndCombat;
		
		Finish(false);
		Destroy(false, false);
	}
	
	private void TryDisarm(int who)
	{
		DialogueQueue.GetInstance().SpecString = ZombieManager.GetInstance().partyManager.GetMemberName(who);
		
		// Intelligence is the attribute rolled against here. Unlike MilitaryLkw, a failed roll
		// writes "0" explicitly, replacing a "1" left by an earlier successful buy or roll.
		if(UnityEngine.Random.Range(0, 100) <EventProcess.GetAttribChance(ZombieManager.GetInstance().partyManager.GetParty()[who], GuiList.Attribute.Attrib_Intelligence))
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
		// With Result "0", ResolveEnd calls neither Finish nor Destroy.
		if(states["Result"] == "0")
		{
			//Kein FIGHT
		}
		else if(states["Result"] == "1")
		{		
			// Success, whether by buying or by the roll, ends the event without combat:
			// Finish(true) runs first, then Destroy(true, true).
			Finish(true);
			Destroy(true, true);			
		}
	}
}
