/*
 * Checks the Book's pages in two ways. BookTests builds a lone shop page from new GameObjects,
 * with no game session. It drives GuiShop and LeftSide directly to see how the chosen item and
 * LeftSide's block list turn the shop's buttons on and off. BookCampTests starts from
 * CampSession's camp and plays the Book through Session.Run commands (click, hover, wait) on
 * object paths under B. It then checks the game state the pages change: equipment, camp items and
 * resources, crafting jobs, health, the pad selection, the tooltip and the popup.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BookTests
{
	/// <summary>
	/// Builds a button under the given parent and adds the collider first. NGUI's
	/// UIButton.isEnabled reads and toggles the collider, so without one the button would report
	/// false whatever the shop did.
	/// </summary>
	static UIButton MakeButton(Transform parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.AddComponent<BoxCollider>();
		return go.AddComponent<UIButton>();
	}

	[Fact]
	public void ShopButtonsFollowTheChosenItemAndBlocks()
	{
		// The shop hangs under a LeftSide, and the block list and SetButtons below act through it.
		LeftSide left = new GameObject("Left").AddComponent<LeftSide>();
		GameObject shopObject = new GameObject("Shop");
		shopObject.SetActive(false); // keeps the shop's own Awake/OnEnable out of the test
		shopObject.transform.parent = left.transform;
		GuiShop shop = shopObject.AddComponent<GuiShop>();
		UIButton buy = MakeButton(shopObject.transform, "Buy");
		UIButton filter = MakeButton(shopObject.transform, "Filter");
		// Each PageState ties a button role to a UIButton: Accept is Buy and Head is Filter.
		// GetButton and the enable checks look buttons up by these roles.
		shop.buttons = new[] { new PageState { State = SD_ButtonState.Accept, Button = buy }, new PageState { State = SD_ButtonState.Head, Button = filter } };
		// Registering the shop as LeftSide's Shop state lets PageButtons for BookStates.Shop reach
		// it.
		left.states = new[] { new BookState { State = BookStates.Shop, Object = shop } };

		// With no chosen item, both buttons are off.
		shop.SetActiveItem(null);
		Assert.False(buy.isEnabled);
		Assert.False(filter.isEnabled);

		shop.SetActiveItem(new Item(GuiList.ItemType.snack, 1));
		Assert.True(buy.isEnabled);
		Assert.True(filter.isEnabled);
		// With an item chosen, the shop reports its Accept role as usable.
		Assert.True(shop.IsButtonUsable(new PageButtons(BookStates.Shop, new[] { SD_ButtonState.Accept })));

		// Book.OpenBook's block list keeps a button off until a reset frees it
		left.BlockButtons(new List<PageButtons> { new PageButtons(BookStates.Shop, new[] { SD_ButtonState.Head }) });
		// SetButtons for the Shop page with no roles named turns Buy on but leaves Filter off,
		// because Head was blocked just before.
		left.SetButtons(new List<PageButtons> { new PageButtons(BookStates.Shop) });
		Assert.True(buy.isEnabled);
		Assert.False(filter.isEnabled);
		Assert.Same(filter, shop.GetButton(SD_ButtonState.Head));

		// Choosing an item again turns Filter back on despite the block, so the block held only
		// for the SetButtons call above.
		shop.SetActiveItem(new Item(GuiList.ItemType.snack, 1));
		Assert.True(filter.isEnabled);
	}
}

// The Book from the camp of a new game, as a player uses it: its pages, their buttons, the shared
// question, tooltip and popup.
[Collection("Game")]
public class BookCampTests : CampSession
{


	[Fact]
	public void CampOpensTheBookAndTabsMoveBetweenPages()
	{
		// Camp opens the Book with the inventory on the left and the jobs page on the right.
		Session.Run("click UI Root/GuiIngameMenu(Clone)/Main/Camp");
		Assert.Equal(BookStates.Inventory, Book.Instance.Left.ActiveState.State);
		Assert.Equal(BookStates.Jobs, Book.Instance.Right.ActiveState.State);
		Assert.False(GameObject.Find(B + "/Navigation/Jobs").GetComponent<UIButton>().isEnabled);   // the shown page's tab

		Session.Run("click " + B + "/Navigation/CampInventory");
		Assert.True(GuiPartyInventory.Instance.gameObject.activeInHierarchy);
		// Switching tab hides the jobs page but keeps it in the hierarchy, which is why
		// GetComponentInChildren is asked to include inactive objects.
		Assert.False(Book.Instance.Right.GetComponentInChildren<GuiJobs>(true).gameObject.activeSelf);
		Assert.True(GameObject.Find(B + "/Navigation/Jobs").GetComponent<UIButton>().isEnabled);

		// Back closes the Book and returns to the main menu.
		Session.Run("click " + B + "/Navigation/Back");
		Assert.False(Book.bookOpen);
		Assert.True(GuiIngameMenu.Instance.mainMenu.activeInHierarchy);
		Assert.False(ZombieManager.exception);
	}

	[Fact]
	public void CampInventoryEquipsAndUnequipsGear()
	{
		// A level-1 melee weapon is added to the camp inventory so it can be picked as a card.
		Item knife = LootManager.ForgeItem(GuiList.ItemType.weapon, 1, null, GuiList.WeaponType.melee);
		camp.AddItem(knife, true, false);
		Ammunition ammo = new Ammunition(GuiList.WeaponType.pistol, GuiList.AmmunitionType.none) { Amount = 1 };
		camp.AddItem(ammo, true, false);
		camp.AddItem(new WeaponPiece(0, 4));   // listed after the ammunition
		Session.Run("click UI Root/GuiIngameMenu(Clone)/Main/Camp", "click " + B + "/Navigation/CampInventory");
		UIButton equip = GuiPartyInventory.Instance.GetButton(SD_ButtonState.Equip);
		// Equip stays off until a card is chosen.
		Assert.False(equip.isEnabled);

		Click(Card(GuiPartyInventory.Instance, knife).gameObject);
		Assert.True(equip.isEnabled);
		Session.Run("click " + B + "/Right/CampInventory/Equip");
		// Equipping moves the knife from the camp's items into the player's melee slot;
		// unequipping moves it back.
		Assert.Same(knife, player.mEquipment.Melee);
		Assert.DoesNotContain(knife, camp.GetAllItems());

		Session.Run("click " + B + "/Left/Inventory/Gear/Melee", "click " + B + "/Left/Inventory/Unequip");
		Assert.Null(player.mEquipment.Melee);
		Assert.Contains(knife, camp.GetAllItems());

		// ammunition shot empty and taken off is dropped as the page shows it, and no other item with it
		Click(Card(GuiPartyInventory.Instance, ammo).gameObject);
		Session.Run("click " + B + "/Right/CampInventory/Equip");
		Assert.Same(ammo, player.mEquipment.AmmoSlot);
		// The list is copied while the ammunition is still equipped, so equality after the unequip
		// shows nothing entered or left the camp's items.
		List<Item> others = new List<Item>(camp.GetAllItems());
		// The ammunition is emptied while equipped, as if it had been shot away.
		ammo.Amount = 0;
		Session.Run("click " + B + "/Left/Inventory/Gear/Ammo", "click " + B + "/Left/Inventory/Unequip");
		Assert.Null(player.mEquipment.AmmoSlot);
		Assert.Equal(others, camp.GetAllItems());
		Assert.False(ZombieManager.exception);
	}

	[Fact]
	public void TraderSellsForTheCostAndBuysForThreeTimesIt()
	{
		// 100 Mats are added first so the purchase can be paid when its cost is in Mats; before is
		// read after that.
		camp.UpdateRessource(Ressource.Mats, 100);
		Session.Run("click UI Root/GuiIngameMenu(Clone)/Main/Trader");
		GuiShop shop = Book.Instance.Left.GetComponentInChildren<GuiShop>();
		Item offer = camp.shopItems[0];
		Costs price = offer.GetCost();
		int before = camp.GetRessource(price.ress);

		Click(Card(shop, offer).gameObject);
		Session.Run("click " + B + "/Left/Shop/Buy");
		Assert.Contains(offer, camp.GetAllItems());
		Assert.DoesNotContain(offer, camp.shopItems);
		// The trader charges three times the item's cost value: with a value of 5, a stock of 120
		// drops to 105.
		Assert.Equal(before - price.value * 3, camp.GetRessource(price.ress));

		Click(Card(GuiPartyInventory.Instance, offer).gameObject);
		// Selling asks for confirmation, quoting the value, and pays the value once. Buying and
		// then selling back therefore loses twice the value: 120, then 105, then 110.
		Session.Run("click " + B + "/Right/CampInventory/Sell");
		Assert.Equal("Sell this item for " + price.value + "?", GameObject.Find("UI Root/Question(Clone)/Text").GetComponent<UILabel>().text);
		Session.Run("click UI Root/Question(Clone)/Buttons/True");
		Assert.DoesNotContain(offer, camp.GetAllItems());
		Assert.Equal(before - price.value * 2, camp.GetRessource(price.ress));
	}

	[Fact]
	public void JobsPageCraftsARecipeWithTheCampsPieces()
	{
		// An extra weapon piece for the smith's recipe.
		camp.AddItem(new WeaponPiece(0, 4));
		int mats = camp.GetRessource(Ressource.Mats);
		Session.Run("click UI Root/GuiIngameMenu(Clone)/Main/Camp");
		JobShowcase smith = System.Array.Find(Object.FindObjectsOfType<JobShowcase>(), j => j.GetJob.info.ident == Combatant.Job.Schmied);
		Click(smith.gameObject);
		GUIRecepie recipe = Book.Instance.Right.GetComponentInChildren<GUIRecepie>();
		// IsPossible is checked before the click, so the recipe is craftable with the camp's
		// stock.
		Assert.True(recipe.IsPossible);

		Click(recipe.gameObject);
		Session.Run("click UI Root/Question(Clone)/Buttons/True");        // craft it
		Session.Run("click UI Root/Question(Clone)/Buttons/True");        // the main character leaves the party for the day
		Assert.Equal(Combatant.Job.Schmied, player.job.ident);
		// The job's item to craft is compared by its localised name, not by reference.
		Assert.Equal(recipe.GetRecepie().result.GetLocaName(), player.job.itemToCraft.result.GetLocaName());
		// Crafting spends Mats at once.
		Assert.True(camp.GetRessource(Ressource.Mats) < mats);
		Assert.Equal(2, camp.CountCraftingItems(GuiList.ItemType.weaponpiece, 0));
	}

	[Fact]
	public void MedInventoryHealsTheWoundedMember()
	{
		Consumable medkit = new Consumable(Consumable.ConsumableType.HP, 1, GuiList.ItemType.consumable);
		camp.AddConsumable(medkit);
		// Lowering the player's health to 10 gives the medkit something to heal.
		player.healthPoints = 10;
		Session.Run("click UI Root/GuiIngameMenu(Clone)/Main/Camp", "click " + B + "/Navigation/MedInventory");
		GuiMedInventory med = Book.Instance.Right.GetComponentInChildren<GuiMedInventory>();

		Click(Card(med, medkit).gameObject);
		Session.Run("click " + B + "/Right/MedInventory/Use");
		Assert.True(player.GetCurrentHP() > 10);
		// The used medkit leaves the camp's consumables.
		Assert.DoesNotContain(medkit, camp.consumeables.items);
	}

	[Fact]
	public void PadEntersTheFirstAreaOfTheOpenedPage()
	{
		// Pad mode is set before the Book opens, so that opening it enters the first area of the
		// page.
		JoystickManager.Instance.controller = true;
		JoystickManager.Instance.mouseActive = false;
		Session.Run("click UI Root/GuiIngameMenu(Clone)/Main/Camp");

		GuiJobs jobs = Book.Instance.Right.GetComponentInChildren<GuiJobs>();
		Assert.True(JoystickManager.bereichAktiv);
		Assert.Same(jobs.bereich, SelektierungsBereich.letzerBereich);
		// The pad's hover rests on a job card of that area.
		Assert.NotNull(UICamera.hoveredObject.GetComponent<JobShowcase>());
	}

	[Fact]
	public void TooltipShowsOnHoverAndHidesAfter()
	{
		// Hovering a gear slot and waiting opens the tooltip with that slot's key.
		Session.Run("click UI Root/GuiIngameMenu(Clone)/Main/Camp", "hover " + B + "/Left/Inventory/Gear/Head", "wait 30");
		Assert.True(GuiTooltip.Instance.gameObject.activeSelf);
		Assert.Equal("Slot_head", GuiTooltip.Instance.headline.text);

		// Moving the hover to the Overview tab and waiting hides the tooltip again.
		Session.Run("hover " + B + "/Navigation/Overview", "wait 60");
		Assert.False(GuiTooltip.Instance.gameObject.activeSelf);
	}

	[Fact]
	public void PopupGivesTheOfferedItem()
	{
		Item chest = LootManager.ForgeItem(GuiList.ItemType.chest, 1);
		// Shows a text popup that offers the chest; the wait lets it appear.
		GuiPopup.ShowPopup(PopupType.Text, "Loot", "", chest);
		Session.Run("wait 9");
		GuiPopup popup = Object.FindObjectOfType<GuiPopup>();
		Assert.Same(chest, popup.showcase.Item);

		// Take moves the offered chest into the camp and closes the popup.
		Session.Run("click UI Root/Popup(Clone)/Background/Take");
		Assert.Contains(chest, camp.GetAllItems());
		Assert.False(popup.gameObject.activeSelf);
	}
}
