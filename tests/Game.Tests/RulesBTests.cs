// Rules of the loot tables, the jobs and the camp's item pages: which table an encounter draws from,
// job levels, slots, costs and talents, upgrade kits, what the med inventory lets a member use, and
// the merchant's refusals.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class RulesBLootTests
{
	/// <summary>
	/// Builds a table with one entry of the given type, at level 1 and quality 1, and a chance of
	/// 1. Every draw from it therefore returns that type, so the table drawn from can be read off
	/// the item.
	/// </summary>
	static DropChance Table(GuiList.ItemType type)
	{
		return new DropChance { items = new[] { new ItemContainer { type = type, level = 1, quality = 1 } }, chances = new[] { 1 } };
	}

	[Fact]
	public void BossEliteAndEventEncountersDrawFromTheirOwnTables()
	{
		// Each table gets a different piece type, so the returned type tells which table GetLoot
		// used.
		DropCategories drops = new DropCategories { normalLoot = Table(GuiList.ItemType.weaponpiece), eliteLoot = Table(GuiList.ItemType.gearpiece),
			specialLoot = Table(GuiList.ItemType.ammopiece), eventLoot = Table(GuiList.ItemType.specialpiece) };

		Assert.IsType<AmmoPiece>(drops.GetLoot(new Encounter { mBoss = true, lootValue = 2 }));   // the boss check comes first
		// A loot value of 2 without a boss draws from the elite table, 3 from the event table and
		// 1 from the normal one.
		Assert.IsType<GearPiece>(drops.GetLoot(new Encounter { lootValue = 2 }));
		Assert.IsType<SpecialPiece>(drops.GetLoot(new Encounter { lootValue = 3 }));
		Assert.IsType<WeaponPiece>(drops.GetLoot(new Encounter { lootValue = 1 }));
	}
}

/// <summary>
/// player, camp, B, Click and Card come from the CampSession base class.
/// </summary>
[Collection("Game")]
public class RulesBTests : CampSession
{


	[Fact]
	public void JobLevelCountsTheLevelsMetInARowAndSlotsCostsAndTalentsGateTheJob()
	{
		// With Body and Gear at 3, the first Body level (minimum 1) is met and the second (minimum
		// 5) is not.
		player.GetPassiveTalent(PassiveTalentID.Body).level = 3;
		player.GetPassiveTalent(PassiveTalentID.Gear).level = 3;
		Jobs job = new Jobs { maxValue = 1 };
		job.info.ident = Combatant.Job.Ausruester;
		job.levels[0] = new LevelRequirement { minlvl = 1, talent = PassiveTalentID.Body };
		job.levels[1] = new LevelRequirement { minlvl = 5, talent = PassiveTalentID.Body };
		job.levels[2] = new LevelRequirement { minlvl = 1, talent = PassiveTalentID.Gear };   // met, but after an unmet level
		for (int i = 0; i < 3; i++)
			job.recepies.Add(new List<Recepie> { new Recepie() });

		// Levels count only while each one is met in a row. The second fails at Body 3 < 5, so the
		// Gear level after it is not counted, and the job level is 1 with one recipe list.
		Assert.Equal(1, job.GetLevel(player));
		Assert.Single(job.GetRecepies(player));

		// The job costs 2 Mats. The next line brings the camp's Mats to 5 whatever they held,
		// since UpdateRessource adds a difference.
		job.info.costs.Add(new Costs(Ressource.Mats, 2));
		camp.UpdateRessource(Ressource.Mats, 5 - camp.GetRessource(Ressource.Mats));
		Assert.True(job.CanDo());
		// With maxValue 1, one member already in the job fills it.
		camp.Organigram[Combatant.Job.Ausruester] = 1;                   // every slot taken
		Assert.False(job.CanDo());
		camp.Organigram.Remove(Combatant.Job.Ausruester);
		camp.UpdateRessource(Ressource.Mats, -4);                        // one Mat left
		Assert.False(job.CanDo());
		// Back to 2 Mats, exactly the cost, so only the talent requirement is left to gate the
		// job.
		camp.UpdateRessource(Ressource.Mats, 1);
		// Gear 3 is below the required 4, and raising it to 4 opens the job.
		job.requirements.Add(new JobRequirement { id = PassiveTalentID.Gear, lvl = 4 });
		Assert.False(job.CanDo());
		player.GetPassiveTalent(PassiveTalentID.Gear).level = 4;
		Assert.True(job.CanDo());
	}

	[Fact]
	public void UpgradeKitRaisesOnlyTheShownGearOfItsKindUpToLevelTen()
	{
		Item knife = LootManager.ForgeItem(GuiList.ItemType.weapon, 1, null, GuiList.WeaponType.melee);
		UpgradeKit weaponKit = new UpgradeKit(0), armorKit = new UpgradeKit(1);
		camp.AddItem(knife, true, false);
		camp.AddItem(weaponKit, true, false);
		camp.AddItem(armorKit, true, false);
		Session.Run("click UI Root/GuiIngameMenu(Clone)/Main/Camp", "click " + B + "/Navigation/CampInventory");
		Click(Card(GuiPartyInventory.Instance, knife).gameObject);
		Session.Run("click " + B + "/Right/CampInventory/Equip");
		string melee = "click " + B + "/Left/Inventory/Gear/Melee";
		Session.Run(melee, melee);                                               // show the knife, then lift the slot's filter
		// The Equip button is read once and checked after each card click, since its enabled state
		// follows the selected card.
		UIButton equip = GuiPartyInventory.Instance.GetButton(SD_ButtonState.Equip);

		Click(Card(GuiPartyInventory.Instance, armorKit).gameObject);
		Assert.False(equip.isEnabled);                                   // an armour kit does not fit a weapon
		Click(Card(GuiPartyInventory.Instance, weaponKit).gameObject);
		Assert.True(equip.isEnabled);
		Session.Run("click " + B + "/Right/CampInventory/Equip");
		// The weapon kit raises the knife from level 1 to 2 and is used up.
		Assert.Equal(2, knife.mItemLevel);
		Assert.DoesNotContain(weaponKit, camp.GetAllItems());

		((Gear)knife).UpgradeLevel(8);
		UpgradeKit another = new UpgradeKit(0);
		camp.AddItem(another, true, false);
		// Two clicks on the slot show the knife again and lift the filter, so the new kit's card
		// is on the page.
		Session.Run(melee, melee);
		Click(Card(GuiPartyInventory.Instance, another).gameObject);
		Assert.False(equip.isEnabled);                                   // level 10 is the top
	}

	[Fact]
	public void MedInventoryOffersASnackOnlyToTheWoundedAndASyringeOnlyInAFight()
	{
		Consumable medkit = new Consumable(Consumable.ConsumableType.HP, 1, GuiList.ItemType.consumable);
		Snack snack = new Snack(5, 1);
		Syringe syringe = new Syringe(10);
		camp.AddConsumable(medkit);
		camp.AddConsumable(snack);
		camp.AddConsumable(syringe);
		// At full HP and sick, the member can still take medicine but not a snack.
		player.healthPoints = player.CalculateMaxHP(true);
		player.state = CombatantState.Sick;
		Session.Run("click UI Root/GuiIngameMenu(Clone)/Main/Camp", "click " + B + "/Navigation/MedInventory");
		// The med page sits on the Book's right side, and its Use button is checked after each
		// card click.
		GuiMedInventory med = Book.Instance.Right.GetComponentInChildren<GuiMedInventory>();
		UIButton use = med.GetButton(SD_ButtonState.Use);

		Click(Card(med, medkit).gameObject);
		Assert.True(use.isEnabled);                                      // a sick member may take medicine at full health
		Click(Card(med, snack).gameObject);
		Assert.False(use.isEnabled);
		Click(Card(med, syringe).gameObject);
		Assert.False(use.isEnabled);                                     // no fight in the camp

		player.healthPoints = 10;
		// At 10 HP the wounded member may now eat the snack.
		Click(Card(med, snack).gameObject);
		Assert.True(use.isEnabled);
	}

	[Fact]
	public void MerchantRefusesWhatTheCampCannotPayAndNewTradesWaitTheirDay()
	{
		Session.Run("click UI Root/GuiIngameMenu(Clone)/Main/Trader");
		GuiShop shop = Book.Instance.Left.GetComponentInChildren<GuiShop>();
		Item offer = camp.shopItems[0];
		Costs price = offer.GetCost();
		// Sets the resource to one below three times the price, whatever it held, by adding the
		// difference.
		camp.UpdateRessource(price.ress, price.value * 3 - 1 - camp.GetRessource(price.ress));

		Click(Card(shop, offer).gameObject);
		Session.Run("click " + B + "/Left/Shop/Buy");
		// The refused buy leaves the offer in the shop, adds nothing to the camp, keeps the
		// resource as it was and shows a notification.
		Assert.Contains(offer, camp.shopItems);
		Assert.DoesNotContain(offer, camp.GetAllItems());
		Assert.Equal(price.value * 3 - 1, camp.GetRessource(price.ress));
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<Notification>(), n => n.Body.text == "Not enough resources.");

		ZombieManager zm = ZombieManager.GetInstance();
		List<Item> stock = new List<Item>(camp.shopItems);
		// New trades are due two days from now.
		zm.shopUpdate = zm.Day + 2;
		Session.Run("click " + B + "/Left/Shop/NewTrades");                     // too early: the stock stays
		Assert.Equal(stock, camp.shopItems);
		// The queued number matches the two days still to wait.
		Assert.Equal(new[] { 2 }, DialogueQueue.GetInstance().Numbers);
		zm.shopUpdate = zm.Day;
		// The trades are due today, so the stock is replaced and the next refresh is set three
		// days out.
		Session.Run("click " + B + "/Left/Shop/NewTrades");
		Assert.NotEqual(stock, camp.shopItems);
		Assert.Equal(zm.Day + 3, zm.shopUpdate);
	}

	[Fact]
	public void DeerHuntHangsOnTheHuntersBodyTalent()
	{
		player.GetPassiveTalent(PassiveTalentID.Body).level = 12;       // 5 * 12 + 40: every roll of 1..99 hits
		DeerProcess strong = new DeerProcess();
		strong.Start();
		strong.SetData("Deer_Choice", "1");
		strong.SetData("Deer_Done", "1");
		Session.Run("wait 9");
		ZombieResource food = Assert.IsType<ZombieResource>(UnityEngine.Object.FindObjectOfType<GuiPopup>().showcase.Item);
		Assert.Equal(Ressource.Food, food.type);
		// The hunt's popup offers 3 or 4 food.
		Assert.InRange(food.currentAmount, 3, 4);

		player.GetPassiveTalent(PassiveTalentID.Body).level = -8;       // no chance at all
		int failed = Stats.GetStat(Parameter.FailedEvents);
		DeerProcess weak = new DeerProcess();
		weak.Start();
		weak.SetData("Deer_Choice", "1");
		weak.SetData("Deer_Done", "1");
		// With 5 * -8 + 40 = 0, the hunt fails: the event ends and is counted once as failed.
		Assert.DoesNotContain(weak, EventProcess.currentEvents);
		Assert.Equal(failed + 1, Stats.GetStat(Parameter.FailedEvents));
	}
}
