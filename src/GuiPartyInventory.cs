/*
 * Shows the party's shared items as a grid of showcase widgets, filtered by a static item type and
 * subtype, and runs the equip, upgrade, sell and drop actions for the selected item.
 * UpdateInventory pulls the item list from the party manager, reuses or creates one showcase per
 * item, hides those that fail the filter and destroys any extras. SetActiveItem then relabels the
 * action button and enables or blocks the page buttons. Equipping goes from EquipItem to UseItem,
 * while selling or dropping goes from SellItem through a confirmation dialog to Feedback or
 * AmountFeedback, which remove the item and refresh through UpdateData. A static instance
 * reference lets the static filter setters refresh the open page, and nextIndex keeps the
 * controller focus near the removed item across refreshes.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiPartyInventory : Page, ISetItem
{
	/// <summary>
	/// Filled lazily by UpdateInventory from this object's children.
	/// </summary>
	private UIScrollView scrollview;
	public UIScrollView ScrollView
	{
		get
		{
			return scrollview;
		}
	}
	
	/// <summary>
	/// Parent of all showcase objects, looked up lazily in UpdateInventory like scrollview.
	/// </summary>
	private UIGrid mGrid;
	
	private Item activeItem;
	public Item ActiveItem
	{
		get
		{
			return activeItem;
		}
	}
	
	private List<Item> items = new List<Item>();
	/// <summary>
	/// Kept parallel to items by index, so isc[i] displays items[i]; after UpdateInventory both
	/// lists have the same count.
	/// </summary>
	private List<ItemShowcase> isc = new List<ItemShowcase>();
	
	/// <summary>
	/// Static, so the filter is shared by every instance and outlives the page; none means no type
	/// filter.
	/// </summary>
	private  static GuiList.ItemType filter;
	
	public static GuiList.ItemType SetFilter
	{
		get
		{
			return filter;
		}
		set
		{
			// Assigning the current filter again toggles it off, e.g. setting weapon twice leaves
			// none; the subtype is reset to 0 in both branches.
			if (filter == value)
			{
				filter = GuiList.ItemType.none;
				extraType = 0;
			}
			else
			{
				filter = value;
				extraType = 0;
			}
			// Refreshes only when the page is actually shown in the hierarchy.
			if (instance != null && instance.gameObject.activeInHierarchy)
			{
				instance.UpdateInventory();
				instance.scrollview.ResetPosition();
			}
		}
	}
	/// <summary>
	/// Subtype filter that goes with filter; 0 accepts any subtype.
	/// </summary>
	private static int extraType = 0;
	
	/// <summary>
	/// Set in Awake, so it points to the most recently awakened page.
	/// </summary>
	private static GuiPartyInventory instance;
	
	public static GuiPartyInventory Instance
	{
		get
		{
			return instance;
		}
	}
	
	/// <summary>
	/// Grid child index of the showcase to select with a controller after the next refresh;
	/// Activate resets it to 0, and using, selling or dropping an item recomputes it.
	/// </summary>
	private int nextIndex;
	
	public UILabel sellButtonLabel;
	public UILabel buttonLabel;
	public UILabel filterlabel;
	public UILabel amount;
	
	public SelektierungsBereich bereich;
	
	/// <summary>
	/// Matched by localized name, so every showcase whose item shares a listed name is highlighted.
	/// </summary>
	private List<string> itemHighlights = new List<string>();
	
	/// <summary>
	/// Names that CanUseItem rejects, which also keeps the Equip button blocked for them.
	/// </summary>
	private List<string> bannedItems = new List<string>();
	
	void Awake()
	{
		instance = this;
		// In the shop the remove button sells; anywhere else it drops. Activate and UpdateData
		// repeat this choice.
		if (LeftSide.instance != null && LeftSide.instance.state == BookStates.Shop)
		{
			sellButtonLabel.text = Localization.Get("Button_Sell");
		}
		else
		{
			sellButtonLabel.text = Localization.Get("Button_Drop");
		}
	}
	
	void OnEnable()
	{
		// Passing none with noReset false ends at none/0 in either branch, so every enable clears
		// the filters and refreshes the grid.
		SetAdvancedFilter(GuiList.ItemType.none, 0, false);
		GuiInventory.SetActiveType = null;
		Localization.onLocalize += Relocalize;
	}
	
	void OnDisable()
	{
		Localization.onLocalize -= Relocalize;
	}
	
	void Relocalize()
    {
    }
	
	void Start()
	{
		JoystickManager.controllerMode += SwitchControl;
	}
	void OnDestroy()
	{
		JoystickManager.controllerMode -= SwitchControl;
	}
	
	private void SwitchControl()
	{
		// Center-on-child scrolling is enabled only while a controller is in use and the mouse is
		// not.
		if (GetComponentInChildren<UICenterOnChild>() != null)
		{
			GetComponentInChildren<UICenterOnChild>().enabled = JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public override void Activate()
	{	
		base.Activate();
		if (LeftSide.instance != null && LeftSide.instance.state == BookStates.Shop)
		{
			sellButtonLabel.text = Localization.Get("Button_Sell");
		}
		else
		{
			sellButtonLabel.text = Localization.Get("Button_Drop");
		}
		scrollview.ResetPosition();
		// Starts controller selection at the first showcase.
		nextIndex = 0;
	}
	
	/// <summary>
	/// Like SetFilter, but toggles on the type and subtype pair: with the current pair (weapon,2),
	/// calling (weapon,2) clears both, while noReset true keeps (weapon,2). Unlike SetFilter, it
	/// refreshes even when the page is inactive.
	/// </summary>
	public static void SetAdvancedFilter(GuiList.ItemType value, int extra, bool noReset = false)
	{
		if (filter == value && extraType == extra && !noReset)
		{
			filter = GuiList.ItemType.none;
			extraType = 0;
		}
		else
		{
			filter = value;
			extraType = extra;
		}
		
		if (instance != null)
		{
			instance.UpdateInventory();
			instance.scrollview.ResetPosition();
		}
	}
	
	/// <summary>
	/// Full refresh used after any change: button label, grid contents, highlights, then the
	/// centering mode.
	/// </summary>
	public override void UpdateData()
	{
		if (LeftSide.instance != null && LeftSide.instance.state == BookStates.Shop)
		{
			sellButtonLabel.text = Localization.Get("Button_Sell");
		}
		else
		{
			sellButtonLabel.text = Localization.Get("Button_Drop");
		}
		UpdateInventory();
		UpdateHighlights();
		if (scrollview.gameObject.GetComponent<UICenterOnChild>() != null)
		{
			GetComponentInChildren<UICenterOnChild>().enabled = JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive;
		}
	}
	
	/// <summary>
	/// Rebuilds the grid from the party list, applies the filter, updates navigation and then
	/// restores or clears the selection.
	/// </summary>
	private void UpdateInventory()
	{
		if (filter != GuiList.ItemType.none)
		{
			filterlabel.enabled = true;
			// Only weapons get a subtype-specific label key, e.g. filter weapon with extraType 2
			// looks up "weapon_2".
			if (filter == GuiList.ItemType.weapon && extraType > 0)
			{
				filterlabel.text = Localization.Get(filter.ToString() + "_" + extraType);
			}
			else
			{
				filterlabel.text = Localization.Get(filter.ToString());
			}
		}
		else
		{
			filterlabel.enabled = false;
		}
		if (scrollview == null)
		{
			scrollview = GetComponentInChildren<UIScrollView>();
		}
		if (mGrid == null)
		{
			mGrid = GetComponentInChildren<UIGrid>();
		}
		if (scrollview != null)
		{
			// Replaces the cached list on each refresh, so every index below refers to this fresh
			// list.
			items = ZombieManager.GetInstance().partyManager.GetAllItems();
			
			// Shows "(count/limit)", e.g. 12 items with a limit of 30 gives "(12/30)"; the count
			// includes items hidden by the filter.
			amount.text = "(" + items.Count + "/" + ZombieManager.GetInstance().partyManager.items.Limit+")";
			
			GameObject prefab = (GameObject)Resources.Load("ItemShowcase");
			
			for (int i = 0; i < items.Count; i ++)
			{
				// Existing showcases are reused and rebound; a new one is instantiated only when
				// the list has grown beyond the current widgets.
				if (isc.Count > i)
				{
					isc[i].SetItem(items[i], this, true);
				}
				else
				{
					GameObject childA = NGUITools.AddChild(mGrid.gameObject, prefab);
					ItemShowcase showcase = childA.GetComponent<ItemShowcase>();
					showcase.SetItem(items[i], this, true);
					isc.Add(showcase);
				}
				
				// Dragging is allowed only while the book is in the Inventory state.
				if (isc[i].GetComponent<UIDragDropItem>())
				{
					if (LeftSide.instance != null && LeftSide.instance.ActiveState != null && LeftSide.instance.ActiveState.State == BookStates.Inventory)
					{
						isc[i].GetComponent<UIDragDropItem>().enabled = true;
					}
					else
					{
						isc[i].GetComponent<UIDragDropItem>().enabled = false;
					}
				}
				
				// A showcase stays visible only if it has an item, the type matches or there is no
				// type filter, and the subtype matches or extraType is 0; e.g. with weapon and 2,
				// a subtype-3 weapon is hidden.
				if(isc[i].Item != null && (filter == GuiList.ItemType.none || items[i].getItemType() == filter))
				{
					if (extraType == 0 || extraType == items[i].GetSubType())
					{
						isc[i].gameObject.SetActive(true);
						continue;	
					}
				}
				isc[i].gameObject.SetActive(false);
			}
			
			// Destroys surplus showcases and trims the list so isc stays index-aligned with items.
			if (isc.Count > items.Count)
			{
				for (int i2 = items.Count; i2 < isc.Count; i2 ++)
				{
					isc[i2].gameObject.SetActive(false);
					Destroy(isc[i2].gameObject);
				}
				isc.RemoveRange(items.Count, isc.Count - items.Count);
			}
			if (PlatformSimulator.Instance.SimulateAndroid())
			{
				mGrid.cellWidth = 240;
			}
			// The grid is repositioned after visibility changes, and every SelektierungsBereich in
			// the scene rebuilds its navigation because the child set may have changed.
			mGrid.Reposition();
			SelektierungsBereich[] allBereich = Object.FindObjectsOfType(typeof(SelektierungsBereich)) as SelektierungsBereich[];
			foreach (SelektierungsBereich sb in allBereich)
			{
				sb.UpdateChildNavigation();
			}
				
			if (bereich != null && isc != null && mGrid != null)
			{
				if (isc.Count > 0 && mGrid.GetChildList().Count > 0)
				{
					// The click target of the selection area follows the showcase at nextIndex.
					bereich.SelectedOnClick = GetNextShowcase();
				}
			}
			
			// With a controller, the showcase at nextIndex is hovered; otherwise the selection is
			// cleared, which also blocks Sell and Equip.
			if (JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive && bereich != null && bereich.AreaActive)
			{
				SelectNextShowcase();
				if (isc.Count == 0)
				{
					scrollview.ResetPosition();
				}
			}
			else
			{
				SetActiveItem(null);
				
			}
			
			if (PlatformSimulator.Instance.SimulateAndroid())
			{
				scrollview.verticalScrollBar.gameObject.SetActive(false);
			}
				
		}
	}
	
	/// <summary>
	/// Stores the selection, picks the action label and decides whether Equip is enabled; the
	/// result is always true.
	/// </summary>
	public bool SetActiveItem(Item item)
	{
		activeItem = item;
		
		bool isUsable = true;

		if (item != null)
		{
			// Ammo shows Combine when the equipped ammo has the same weapon and ammo type and
			// neither is full; otherwise it shows Equip. In both cases CanUseItem decides
			// usability.
			if (item is Ammunition && LeftSide.GetActiveCombatant.mEquipment.AmmoSlot != null)
			{
				Ammunition amm = (Ammunition)item;
				Ammunition oldamm = (Ammunition)LeftSide.GetActiveCombatant.mEquipment.AmmoSlot;
				if (amm.weaponType == oldamm.weaponType && amm.mAmmoType == oldamm.mAmmoType && amm.Amount != amm.maxAmount && oldamm.Amount != oldamm.maxAmount)
				{
					buttonLabel.text = Localization.Get("Button_Combine");
					if (!CanUseItem(item))
					{
						isUsable = false;
					}
				}
				else
				{
					buttonLabel.text = Localization.Get("Button_Equip");
					if (!CanUseItem(item))
					{
						isUsable = false;
					}
				}
			}
			else if (item is TrapMun && LeftSide.GetActiveCombatant.mEquipment.TechSlot != null)
			{
				TrapMun mun = (TrapMun)item;
				TrapMun oldmun = (TrapMun)LeftSide.GetActiveCombatant.mEquipment.TechSlot;
				// With any tech item equipped, trap ammo is always labelled Combine; medical items
				// below follow the same pattern with the medical slot.
				buttonLabel.text = Localization.Get("Button_Combine");

				if (mun.currentAmount != mun.maxAmount && oldmun.currentAmount != oldmun.maxAmount && !CanUseItem(item))
				{
					isUsable = false;
				}
			}
			else if (item is MedicalMun && LeftSide.GetActiveCombatant.mEquipment.SaniSlot != null)
			{
				MedicalMun mun = (MedicalMun)item;
				MedicalMun oldmun = (MedicalMun)LeftSide.GetActiveCombatant.mEquipment.SaniSlot;
				buttonLabel.text = Localization.Get("Button_Combine");

				if (mun.currentAmount != mun.maxAmount && oldmun.currentAmount != oldmun.maxAmount && !CanUseItem(item))
				{
					isUsable = false;
				}
			}
			else if (item is UpgradeKit)
			{
				// The kit targets GuiInventory.SetActiveType: type 0 needs a weapon and type 1
				// needs armor, and any target at level 10 or higher blocks it.
				UpgradeKit kit = (UpgradeKit)item;
				Item active = GuiInventory.SetActiveType;
				buttonLabel.text = Localization.Get("Button_Upgrade");
                
				if ((kit.upgradeType == 0 && !(active is Weapon)) || 
					(kit.upgradeType == 1 && !(active is Armor)) || 
					active.mItemLevel >= 10)
				{
					isUsable = false;
				}
			}
			else if (item is Gear)
			{
				buttonLabel.text = Localization.Get("Button_Equip");
				if (!CanUseItem(item))
				{
					isUsable = false;
				}
			}
			else
			{
				// Item kinds not handled above can never be used from here.
				isUsable = false;
			}
			
			// Any selected item can be sold or dropped.
			SetButtonNow(new PageButtons(BookStates.CampInventory, new SD_ButtonState[]{SD_ButtonState.Sell}, false));

			// Outside the Inventory state, for example in the shop, Equip is always blocked.
			if (LeftSide.instance != null && LeftSide.instance.ActiveState != null && LeftSide.instance.ActiveState.State != BookStates.Inventory)
			{
				isUsable = false;
			}
		}
		else
		{
			// With nothing selected, Upgrade is enabled while Sell and Equip are blocked.
			buttonLabel.text = Localization.Get("Button_Equip");
			SetButtonNow(new PageButtons(BookStates.CampInventory, new SD_ButtonState[]{SD_ButtonState.Upgrade}, false));
			BlockButtonNow(new PageButtons(BookStates.CampInventory, new SD_ButtonState[]{SD_ButtonState.Sell}, false));

			isUsable = false;
		}
		
		if (isUsable)
		{
			SetButtonNow(new PageButtons(BookStates.CampInventory, new SD_ButtonState[]{SD_ButtonState.Equip}, false));
		}
		else
		{
			BlockButtonNow(new PageButtons(BookStates.CampInventory, new SD_ButtonState[]{SD_ButtonState.Equip}, false));
		}
		
		return true;
	}
	
	/// <summary>
	/// The checks run in order: kits always pass, snacks fail at full HP (e.g. 40 of 40), ammo
	/// fails for another weapon type, and banned names fail; anything left passes only if it is
	/// Gear.
	/// </summary>
	private bool CanUseItem(Item item)
	{
		if (item is UpgradeKit)	{
			return true;
		}

		if (item is Snack && LeftSide.GetActiveCombatant.GetCurrentHP() >= LeftSide.GetActiveCombatant.CalculateMaxHP(true))
		{
			return false;
		}
		
		if (LeftSide.GetActiveCombatant.mEquipment.WeaponSlot != null && item is Ammunition && ((Ammunition)item).weaponType != LeftSide.GetActiveCombatant.mEquipment.WeaponSlot.weaponType)
		{
			return false;
		}
		
		if (bannedItems.Contains(item.GetLocaName()))
		{
			return false;
		}
		
		return item is Gear;
	}

	public void EquipItem()
	{
		if (activeItem == null)
		{
			return;
		}
		
		if (LeftSide.GetActiveCombatant.temp)
		{
			// Temporary combatants cannot change equipment; a notification is shown instead.
			NotificationManager.DisplayNotification("Tmp_Combatant", "Tmp_Combatant_desc", 0.5f);
			return;
		}
		
		int subType = 0;
		
		Weapon wep;
		
		if (activeItem is Weapon)
		{
			wep = (Weapon)activeItem;
			subType = (int)wep.weaponType;
		}
		
		// Melee weapons are mapped to weapon_melee, so the IsUnequippable check uses the melee
		// type.
		GuiList.ItemType type = activeItem.mItemType;
		
		if (activeItem is MeleeWeapon)
		{
			type = GuiList.ItemType.weapon_melee;
		}
		
		if (LeftSide.GetActiveCombatant != null && LeftSide.GetActiveCombatant.mEquipment != null && LeftSide.GetActiveCombatant.mEquipment.IsUnequippable(type))
		{
			return;
		}
		
		// Only Gear and upgrade kits reach UseItem, each with its own sound.
		if (activeItem is Gear)
		{
			AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.guiClick));
			this.UseItem(activeItem);
		}
		
		else if (activeItem is UpgradeKit)
		{
			AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.craft));
			this.UseItem(activeItem);
		}
	}
	
	/// <summary>
	/// In the shop this sells instead. Otherwise every gate (Equip button, CanUseItem, Inventory
	/// state) must pass before anything is applied.
	/// </summary>
	public void UseItem(Item item)
	{
		if (LeftSide.instance != null && LeftSide.instance.ActiveState != null && LeftSide.instance.ActiveState.State == BookStates.Shop && activeItem != null)
		{
			SellItem(item);
			return;
		}

		if (!IsButtonUsable(new PageButtons(BookStates.CampInventory, new SD_ButtonState[]{SD_ButtonState.Equip}, false)))
		{
			return;
		}
		
		if (!CanUseItem(item))
		{
			return;
		}
		
		if (LeftSide.instance != null && LeftSide.instance.ActiveState != null && LeftSide.instance.ActiveState.State != BookStates.Inventory)
		{
			return;
		}
		
		// Using an item removes one entry of its name from the highlight list.
		if(itemHighlights.Contains(item.GetLocaName()))
		{
			itemHighlights.Remove(item.GetLocaName());
		}
		
		// A kit with a valid Gear target raises that target's level by one, consumes the kit and
		// refreshes the book, then returns early. An invalid kit falls through to the generic
		// item.UseItem path.
		if (item is UpgradeKit)
		{
			UpgradeKit kit = (UpgradeKit)item;
			Item active = GuiInventory.SetActiveType;
			if ((kit.upgradeType == 0 && !(active is Weapon)) || 
				(kit.upgradeType == 1 && !(active is Armor)) || 
				active.mItemLevel >= 10)
			{
			}
			else if (active is Gear)
			{
				Gear gear = (Gear)active;
				gear.UpgradeLevel(1);
				ZombieManager.GetInstance().partyManager.RemoveItem(kit);
				Book.UpdateData();
				return;
			}
		}
		
		// The item returned by UseItem goes back into the party inventory unless it is missing or
		// has type none.
		Item returnItem = item.UseItem(LeftSide.GetActiveCombatant);
		
		if (returnItem != null && returnItem.getItemType() != GuiList.ItemType.none)
		{
			ZombieManager.GetInstance().partyManager.AddItem(returnItem, true);
		}
		
		// A type-based sound plays only when the returned item is not the item just used.
		if (item != returnItem)
		{
			switch(item.mItemType)
			{
				case GuiList.ItemType.weapon_melee:
				case GuiList.ItemType.weapon_ranged:
				case GuiList.ItemType.weapon:
					AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.weaponDrop));
					break;
				case GuiList.ItemType.ammunition:
					AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.ammoReload));
					break;
				default:
					AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.itemDrop));
					break;
			}
		}
		
		if (JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive)
		{
			// Computed before SetActiveItem(null), because GetNextShowcaseIndex searches for
			// activeItem.
			nextIndex = GetNextShowcaseIndex();
		}

		SetActiveItem(null);
		Book.ChangedInCombat();
		Book.UpdateData();

		InventoryNotification.FireEvent(InventoryState.Equiped, item.mItemType);
		ButtonClickNotificator.FireEvent(AllButtons.Equip, string.Empty);
	}
	
	/// <summary>
	/// Stacks ask for an amount and other items ask yes or no; the answer comes back through
	/// AmountFeedback or Feedback.
	/// </summary>
	public void SellItem(Item item)
	{
		if (item == null)
		{
			return;
		}
		
		if (item is ItemStack)
		{
			ItemStack stack = (ItemStack) item;
			AmountQuestion(stack);
		}
		else
		{
			Question();
		}
	}
	
	/// <summary>
	/// Finds the grid position of activeItem, or 0 if it is not found. When the item is last and
	/// will disappear, the index steps back one, e.g. 5 children with the active item at 4 gives 3,
	/// so the index stays valid after removal.
	/// </summary>
	private int GetNextShowcaseIndex(bool nextItem = true)
	{
		List<Transform> allshow = this.scrollview.GetComponentInChildren<UIGrid>().GetChildList();
		int newIndex = 0;
		for (int i = 0; i < allshow.Count; i++)
		{
			if (allshow[i].GetComponent<ItemShowcase>().Item == activeItem)
			{
				newIndex = i;
				break;
			}
		}
		if (nextItem && newIndex == allshow.Count - 1 && allshow.Count > 1)
			newIndex = allshow.Count - 2;
		
		// With no children this gives -1, which the range checks in SelectNextShowcase and
		// GetNextShowcase reject.
		if (newIndex >= allshow.Count)
		{
			newIndex = allshow.Count - 1;
		}
		return newIndex;
	}
	
	private void SelectNextShowcase()
	{
		List<Transform> allshow = this.scrollview.GetComponentInChildren<UIGrid>().GetChildList();
		if (allshow.Count > 0 && nextIndex < allshow.Count && nextIndex >= 0)
		{
			allshow[nextIndex].GetComponent<ItemShowcase>().OnHover(true);
		}
	}

	private GameObject GetNextShowcase()
	{
		List<Transform> allshow = mGrid.GetChildList();
		if (allshow.Count > 0 && nextIndex < allshow.Count && nextIndex >= 0)
		{
			return allshow[nextIndex].gameObject;
		}
		return null;
	}
	
	public void UpgradeInv()
	{
		ZombieManager.GetInstance().partyManager.items.Level++;
		// Reads the limit again after the level change; the count comes from the last refresh.
		amount.text = "(" + items.Count + "/" + ZombieManager.GetInstance().partyManager.items.Limit+")";
	}
	
	public void SellButton()
	{
		// Respects the blocked state set by SetActiveItem, since this handler can run even when
		// the button looks disabled.
		if (!GetButton(SD_ButtonState.Sell).isEnabled)
		{
			return;
		}
		AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.guiClick));
		SellItem(activeItem);
	}
	
	public override void Question()
	{
		if (LeftSide.instance != null && LeftSide.instance.state == BookStates.Shop)
		{
			// The item's cost is passed to the dialog, and the answer goes to Feedback.
			GuiQuestion.Instance.SetQuestion("Destroy_Item", "Destroy_Question_Sell", "Button_Sell", "GUI_Back", Feedback, ActiveItem.GetCost().value);
		}
		else
		{
			GuiQuestion.Instance.SetQuestion("Destroy_Item", "Destroy_Question", "Button_Drop", "GUI_Back", Feedback, ActiveItem.GetCost().value);
		}
		
	}
	
	public void AmountQuestion(ItemStack stack)
	{
		if (LeftSide.instance != null && LeftSide.instance.state == BookStates.Shop) {
			GuiAmountQuestion.Instance.SetQuestion("Destroy_Item","Destroy_AmountQuestion_Sell","Button_Sell","GUI_Back", AmountFeedback, stack.currentAmount, stack.GetCost().value);
		}
		else
		{
			// Drops pass -1 as the price in place of a value.
			GuiAmountQuestion.Instance.SetQuestion("Destroy_Item","Destroy_AmountQuestion","Button_Drop","GUI_Back", AmountFeedback, stack.currentAmount, -1);
		}
	}
	
	/// <summary>
	/// On yes in the shop, pays out the cost and reports the sale with weapon, ammo, consumable and
	/// quality details; then removes the item. The refresh and the return to controller selection
	/// run on both yes and no.
	/// </summary>
	public override void Feedback(bool value)	
	{
		if (value)
		{
			Item item = ActiveItem;
			if (LeftSide.instance != null && LeftSide.instance.state == BookStates.Shop)
			{
				AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.guiGold));
				ZombieManager.GetInstance().partyManager.UpdateRessource(item.GetCost().ress, item.GetCost().value, false);
				int type = 0;
				
				GuiList.AmmunitionType aT = GuiList.AmmunitionType.none;
				GuiList.WeaponType wT = GuiList.WeaponType.none;
				Consumable.ConsumableType cT = Consumable.ConsumableType.none;
				if (item is Ammunition)
				{
					Ammunition ammo = (Ammunition)item;
					aT = ammo.mAmmoType;
					wT = ammo.weaponType;
				}
				else if (item is Weapon)
				{
					wT = ((Weapon)item).weaponType;
				}
				else if (item is Consumable)
				{
					cT = ((Consumable)item).type;
				}
				
				if (item is Gear)
				{
					// Quality is reported for Gear only; other items report 0.
					type = ((Gear)item).GetQuality();
				}
				ZombieManager.GetInstance().questManager.CheckQuestTrigger(SDQuestTrigger.TriggerEvent.ItemSold, new object[]{item.mItemType, item.mItemLevel, wT, aT, cT, type});
			}
			else
			{
				AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.guiClick));
			}
			ZombieManager.GetInstance().partyManager.RemoveItem(item);
			
			if (JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive)
			{
				nextIndex = GetNextShowcaseIndex();
			}

			SetActiveItem(null);
			Book.ChangedInCombat();
			
		}
			
		UpdateData();
		if (JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive)
		{
			bereich.EnterSelectionMode();
		}
		
		ButtonClickNotificator.FireEvent(AllButtons.Sell, string.Empty);
	}
	
	public void AmountFeedback(bool value, int amount)
	{
		if (value)
		{
			Item item = ActiveItem;
			// Reached only through AmountQuestion, so ActiveItem is the stack that was asked
			// about.
			ItemStack stack = (ItemStack) item;
			if (LeftSide.instance != null && LeftSide.instance.state == BookStates.Shop)
			{
				AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.guiGold));
				// Payment is the unit cost times the chosen amount, e.g. 15 × 4 = 60.
				ZombieManager.GetInstance().partyManager.UpdateRessource(activeItem.GetCost().ress, activeItem.GetCost().value * amount, false);
				
				GuiList.AmmunitionType aT = GuiList.AmmunitionType.none;
				GuiList.WeaponType wT = GuiList.WeaponType.none;
				Consumable.ConsumableType cT = Consumable.ConsumableType.none;
				
				int oldAmt = stack.currentAmount;
				ZombieManager.GetInstance().questManager.CheckQuestTrigger(SDQuestTrigger.TriggerEvent.ItemSold, new object[]{item.mItemType, item.mItemLevel, wT, aT, cT, 0});
			}
			else
			{
				AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.guiClick));
			}
			// The party entry is removed when GetItem returns 0 or more. The same condition
			// decides whether GetNextShowcaseIndex may step back from the last slot.
			int returnStackValue = stack.GetItem(amount);
			if (returnStackValue >= 0)
			{
				ZombieManager.GetInstance().partyManager.RemoveItem(ActiveItem);
			}
			
			if (JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive)
			{
				nextIndex = GetNextShowcaseIndex(returnStackValue >= 0);
			}
			SetActiveItem(null);
			Book.ChangedInCombat();
			
		}
			
		UpdateData();
		if (JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive)
		{
			bereich.EnterSelectionMode();
		}
		
		ButtonClickNotificator.FireEvent(AllButtons.Sell, string.Empty);

	}
	
	/// <summary>
	/// Destroys highlight objects but keeps itemHighlights, so the next UpdateHighlights restores
	/// them.
	/// </summary>
	public void DeHighlightItems()
	{
			foreach(ItemShowcase isc in this.isc)
			{
				Highlight[] h = isc.GetComponentsInChildren<Highlight>();
				for(int i=0;i < h.Length;i++)
				{
					Destroy(h[i].gameObject);
				}
			}
	}
	
	
	/// <summary>
	/// Null clears every highlighted name; otherwise the name is added and the grid is refreshed at
	/// once.
	/// </summary>
	public void HighlightItem(ItemContainer i)
	{
		if (i==null)
		{
			itemHighlights.Clear();
			UpdateHighlights();
			return;
		}
		itemHighlights.Add(i.GetLocaName());
		UpdateHighlights();
	}
	
	/// <summary>
	/// Adds a highlight only when the name is listed and none exists yet, so repeated refreshes add
	/// no duplicates. The Android tutorial also adds a pointer, and a controller moves the hover
	/// there. Unlisted showcases lose their highlights.
	/// </summary>
	private void UpdateHighlights()
	{
		List<Transform> allshow = this.scrollview.GetComponentInChildren<UIGrid>().GetChildList();
		for (int i = 0; i < allshow.Count; i++)
		{
			ItemShowcase isc = allshow[i].GetComponent<ItemShowcase>();
			if(itemHighlights.Contains(isc.Item.GetLocaName()))
			{
				if(isc.gameObject.GetComponentInChildren<Highlight>() == null)
				{
					GameObject childA = NGUITools.AddChild(isc.gameObject, (GameObject)Resources.Load("Highlight"));
					UIWidget f = childA.GetComponent<UIWidget>();
					f.SetAnchor(isc.transform);
					if (PlatformSimulator.Instance.SimulateAndroid() && ZombieManager.GetInstance().tutorial)
					{
						childA = NGUITools.AddChild(isc.gameObject, (GameObject)Resources.Load("ZombieHandPointer"));
						f = childA.GetComponent<UIWidget>();
						f.SetAnchor(isc.transform);
					}
					if (JoystickManager.IsControllerUsed() && !PlatformSimulator.Instance.SimulateAndroid())
					{
						UICamera.hoveredObject = isc.gameObject;
					}
				}
			}
			else
			{
				Highlight[] h = isc.GetComponentsInChildren<Highlight>();
				for(int ii=0;ii < h.Length;ii++)
				{
					Destroy(h[ii].gameObject);
				}
			}
		}
	}
	
	/// <summary>
	/// Null clears the ban list; otherwise the item's name blocks CanUseItem, and with it the Equip
	/// button.
	/// </summary>
	public void BanItem(ItemContainer i)
	{
		if(i == null)
		{
			bannedItems.Clear();
			return;
		}
		
		bannedItems.Add(i.GetLocaName());
	}
}
