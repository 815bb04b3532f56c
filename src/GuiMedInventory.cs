/*
 * Book page that lists the party's consumables as a grid of item showcases. It has a use button
 * and a second button whose label reads sell in the shop state and drop elsewhere. UpdateData
 * rebuilds the grid from the party manager, reapplies highlights and restores the button states
 * for the active item. Use, sell and drop actions consume or remove the item and then refresh.
 * nextIndex carries the slot to select after that refresh into SelectNextShowcase, with -1 meaning
 * none. Controller mode (controller on, mouse inactive) switches selection to hovering and enables
 * child centering.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuiMedInventory : Page, ISetItem
{
    public UILabel navTag;
    public UILabel amount;
    public UILabel sellButtonLabel;
    public SelektierungsBereich bereich;

    /// <summary>
    /// Latest snapshot from the party manager. UpgradeInv reads its length, so UpdateInventory must
    /// have run at least once before it.
    /// </summary>
    private Consumable[] items;
    private UIScrollView scrollview;
    private UIGrid mGrid;
    private Item activeItem;
    /// <summary>
    /// Grid index to select after the next inventory refresh; -1 means select nothing.
    /// </summary>
    private int nextIndex;
    /// <summary>
    /// Pooled showcases, one per item in grid order. They are reused across refreshes and trimmed
    /// when the list shrinks.
    /// </summary>
    private List<ItemShowcase> isc = new List<ItemShowcase>();
    /// <summary>
    /// Localized names of items to highlight. Matching is by name, so every item sharing a name is
    /// highlighted.
    /// </summary>
    private List<string> itemHighlights = new List<string>();
	
    /// <summary>
    /// The label is also set again in UpdateData and Activate, because the book state can change
    /// after Awake.
    /// </summary>
    private void Awake()
    {
        if (LeftSide.instance != null && LeftSide.instance.state == BookStates.Shop)
        {
            sellButtonLabel.text = Localization.Get("Button_Sell");
        }
        else
        {
            sellButtonLabel.text = Localization.Get("Button_Drop");
        }
		
    }
	
    private void Update()
    { 
    }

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
        // The inventory is rebuilt first so the grid exists before highlights search it.
        // SetActiveItem then re-evaluates both buttons for the stored item.
        UpdateInventory();
        UpdateHighlights();
        SetActiveItem(activeItem);
        // Presence is tested on the scroll view, but the component enabled is the first one found
        // among this page's children.
        if (scrollview.GetComponent<UICenterOnChild>() != null)
        {
            this.GetComponentInChildren<UICenterOnChild>().enabled = (JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive);
        }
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
        // In controller mode the first slot gets hovered on the next refresh. Otherwise nothing is
        // preselected.
        if (JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive)
        {
            nextIndex = 0;
        }
        else
        {
            nextIndex = -1;
        }
    }

    public override void Deactivate()
    {
        base.Deactivate();
    }

    private void Start()
    {
        // Paired with the removal in OnDestroy so the static event stops calling into a destroyed
        // page.
        JoystickManager.controllerMode += SwitchControl;
    }

    private void OnDestroy()
    {
        JoystickManager.controllerMode -= SwitchControl;
    }

    private void SwitchControl()
    {
        if (GetComponentInChildren<UICenterOnChild>() != null)
        {
            GetComponentInChildren<UICenterOnChild>().enabled = (JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive);
        }
    }

    private void OnEnable()
    {
        // The scroll view is null until the first UpdateInventory, so the reset is skipped before
        // then.
        if (scrollview != null)
        {
            scrollview.ResetPosition();
        }
    }

    private void UpdateInventory()
    {
        if (scrollview == null)
        {
            scrollview = GetComponentInChildren<UIScrollView>();
        }
		
        if (mGrid == null)
        {
            mGrid = GetComponentInChildren<UIGrid>();
        }
        // Without a scroll view the whole refresh is skipped.
        if (scrollview != null)
        {
            items = ZombieManager.GetInstance().partyManager.GetAllConsumables();
            // For example, 3 items with a limit of 10 shows "(3/10)".
            amount.text = "(" + items.Length + "/" + ZombieManager.GetInstance().partyManager.consumeables.Limit + ")";
            GameObject slot = (GameObject)Resources.Load("ItemShowcase");
            // The first isc.Count slots are rebound to new items and only extra items get new
            // showcases. Example: 5 pooled and 3 items means 3 are rebound and slots 3 and 4 are
            // removed below.
            for (int i = 0; i < items.Length; i++)
            {
               
                if (isc.Count > i)
                {
                    isc[i].SetItem(items[i], this, true, false);
                }
                else {
                    GameObject obj = NGUITools.AddChild(mGrid.gameObject, slot);
                    ItemShowcase showcase = obj.GetComponent<ItemShowcase>();
                    showcase.SetItem(items[i], this, true, false);
                    isc.Add(showcase);
                }
            }
            if (isc.Count > items.Length)
            {
                for (int x = items.Length; x < isc.Count; x++)
                {
                    // Deactivating first hides the slot immediately, since Destroy only takes
                    // effect at the end of the frame.
                    isc[x].gameObject.SetActive(false);
                    GameObject.Destroy(isc[x].gameObject);
                }
                isc.RemoveRange(items.Length, isc.Count - items.Length);
            }

            if (PlatformSimulator.Instance.SimulateAndroid())
            {
                mGrid.cellWidth = 240f;
            }

            // The grid is laid out again after slots change, and bounds are invalidated so the
            // scroll range matches the new content.
            mGrid.Reposition();
            scrollview.InvalidateBounds();
            // Every selection area in the scene refreshes its navigation, not only bereich.
            foreach (SelektierungsBereich area in FindObjectsOfType<SelektierungsBereich>())
            {
                area.UpdateChildNavigation();
            }
            if (bereich != null && isc != null && mGrid != null && isc.Count > 0 && mGrid.GetChild(0) != null)
            {
                // The first grid slot becomes the area's click target.
                bereich.SelectedOnClick = mGrid.GetChild(0).gameObject;
            }

            // With an active controller area the scroll position is kept unless the grid is empty.
            // Otherwise it resets whenever nothing was selected.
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
                if (!SelectNextShowcase())
                {
                    scrollview.ResetPosition();
                }
            }

            if (PlatformSimulator.Instance.SimulateAndroid())
            {
                scrollview.verticalScrollBar.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sell is enabled whenever an item is selected, and Use only when CanUseItem allows it. The
    /// method always returns true.
    /// </summary>
    public bool SetActiveItem(Item item)
    {
        activeItem = item;
        bool useButton = true;
        if (item != null)
        {
            if (!CanUseItem(item))
            {
                useButton = false;
            }
            SetButtonNow(new PageButtons(BookStates.MedInventory, new[] { SD_ButtonState.Sell }, false));
        }
        else
        {
            BlockButtonNow(new PageButtons(BookStates.MedInventory, new[] { SD_ButtonState.Sell }, false));
            useButton = false;
        }
        if (useButton)
        {
            SetButtonNow(new PageButtons(BookStates.MedInventory, new[] { SD_ButtonState.Use }, false));
        }
        else
        {
            BlockButtonNow(new PageButtons(BookStates.MedInventory, new[] { SD_ButtonState.Use }, false));
        }
        return true;
    }

    /// <summary>
    /// Syringes are usable only during a fight. Snacks are usable only below max HP. Other items
    /// are usable below max HP or when the combatant is sick. Example: a syringe outside combat
    /// returns false even at low HP, because the later checks exclude syringes.
    /// </summary>
    private bool CanUseItem(Item item)
    {
        if (item is Syringe && (ZombieManager.GetInstance().combatManager.FightActive))
        {
            return true;
        }
        if (!(item is Syringe) && !(item is Snack) && (
            LeftSide.GetActiveCombatant.GetCurrentHP() < LeftSide.GetActiveCombatant.CalculateMaxHP(true)
            || LeftSide.GetActiveCombatant.state == CombatantState.Sick))
        {
                return true;
        }
        if (item is Snack && LeftSide.GetActiveCombatant.GetCurrentHP() < LeftSide.GetActiveCombatant.CalculateMaxHP(true))
        {
            return true;
        }
        return false;
    }

    public void UseItem(Item item)
    {
        // In the shop state, using an item runs the sell flow instead.
        if (LeftSide.instance != null && LeftSide.instance.ActiveState != null && LeftSide.instance.ActiveState.State == BookStates.Shop)
        {
            SellActiveItem();
            return;
        }

        if (this.IsButtonUsable(new PageButtons(BookStates.MedInventory, new[] { SD_ButtonState.Use }, false)))
        {
            if (item != null && CanUseItem(item))
            {
                item.UseItem(LeftSide.GetActiveCombatant);
                Book.ChangedInCombat();

                if (JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive)
                {
                    // Controller mode keeps the focus at the item's position, stepping back if it
                    // was the last slot.
                    nextIndex = GetNextShowcaseIndex(item);
                }
                else
                {
                    // With the mouse, selection stays on the slot only while the stack still has
                    // some left. Otherwise nothing is selected.
                    if (item is ConsumableStack && ((ConsumableStack)item).currentAmount > 0)
                    {
                        nextIndex = GetNextShowcaseIndex(item, false);
                    }
                    else
                    {
                        nextIndex = -1;
                    }
                }

                // The active item is cleared before the refresh so both buttons are blocked until
                // a new selection.
                SetActiveItem(null);
                Book.UpdateData();
                ButtonClickNotificator.FireEvent(AllButtons.Use, string.Empty);
            }
        }
    }

    /// <summary>
    /// Removes the item directly, with no confirmation and no resource change, then picks the next
    /// slot the same way UseItem does.
    /// </summary>
    public void SellItem(Item item)
    {
        ZombieManager.GetInstance().partyManager.RemoveItem(item);
        Book.ChangedInCombat();

        if (JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive)
        {
            nextIndex = GetNextShowcaseIndex(item);
        }
        else
        {
            if (item is ConsumableStack && ((ConsumableStack)item).currentAmount > 0)
            {
                nextIndex = GetNextShowcaseIndex(item, false);
            }
            else
            {
                nextIndex = -1;
            }
        }

        SetActiveItem(null);
        UpdateData();
    }

    /// <summary>
    /// Finds the item's slot, defaulting to 0 when it is absent. With nextItem, a last slot among
    /// several steps back one because removal shortens the list. Example: 4 slots with the item at
    /// 3 gives 2; at 1 it stays 1, which will then hold the following item.
    /// </summary>
    private int GetNextShowcaseIndex(Item item, bool nextItem = true)
    {
        List<Transform> children = scrollview.GetComponentInChildren<UIGrid>().GetChildList();
        int result = 0;
        for (int i = 0; i < children.Count; i++)
        {
            if (children[i].GetComponent<ItemShowcase>().Item == item)
            {
                result = i;
                break;
            }
        }
        if (nextItem)
        {
            if (result == children.Count - 1 && children.Count > 1)
            {
                result = children.Count - 2;
            }
        }
        // Reached only with an empty grid, where result 0 becomes -1, meaning no selection.
        if (result >= children.Count)
        {
            result = children.Count - 1;
        }

        return result;
    }

    private bool SelectNextShowcase()
    {
        List<Transform> children = scrollview.GetComponentInChildren<UIGrid>().GetChildList();
        // Returns false when there is no target, so callers can reset the scroll position instead.
        if (nextIndex == -1 || nextIndex >= children.Count)
        {
            return false;
        }
        if (children.Count > 0 && nextIndex >= 0 && nextIndex < children.Count)
        {
            // Controller mode only hovers the slot; mouse mode auto-selects it.
            if (JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive)
            {
                children[nextIndex].GetComponent<ItemShowcase>().OnHover(true);
            }
            else
            {
                children[nextIndex].GetComponent<ItemShowcase>().AutoSelect();
            }
        }
        return true;
    }

    public void UpgradeInv()
    {
        ZombieManager.GetInstance().partyManager.consumeables.Level++;
        // The limit is reread so the label shows the raised capacity.
        amount.text = "(" + items.Length + "/" + ZombieManager.GetInstance().partyManager.consumeables.Limit + ")";
    }

    public void UseActiveItem()
    {
        UseItem(activeItem);
    }

    public void SellActiveItem()
    {
        // Does nothing while the sell button is disabled. Stacks ask for an amount and other items
        // ask a yes/no question.
        if (GetButton(SD_ButtonState.Sell).isEnabled == false)
        {
            return;
        }
        if (activeItem is ConsumableStack)
        {
            ConsumableStack stack = (ConsumableStack)activeItem;
            AmountQuestion(stack);
            return;
        }
        Question();
    }

    public override void Question()
    {
        if (LeftSide.instance != null && LeftSide.instance.state == BookStates.Shop)
        {
            // The shop passes the item's cost to display. Dropping passes -1 for no price.
            GuiQuestion.Instance.SetQuestion("Destroy_Item", "Destroy_Question_Sell", "Button_Sell", "GUI_Back", Feedback, activeItem.GetCost().value);
        }
        else
        {
            GuiQuestion.Instance.SetQuestion("Destroy_Item", "Destroy_Question", "Button_Drop", "GUI_Back", Feedback, -1);
        }
    }

    public void AmountQuestion(ConsumableStack stack)
    {
        if (LeftSide.instance != null && LeftSide.instance.state == BookStates.Shop)
        {
            GuiAmountQuestion.Instance.SetQuestion("Destroy_Item", "Destroy_AmountQuestion_Sell", "Button_Sell", "GUI_Back", AmountFeedback, stack.currentAmount, stack.GetCost().value);
        }
        else
        {
            GuiAmountQuestion.Instance.SetQuestion("Destroy_Item", "Destroy_AmountQuestion", "Button_Drop", "GUI_Back", AmountFeedback, stack.currentAmount, -1);
        }
    }

    public override void Feedback(bool value)
    {
        if (value)
        {
            // The item is captured before SetActiveItem(null) clears activeItem.
            Item item = activeItem;
            if (LeftSide.instance != null && LeftSide.instance.state == BookStates.Shop)
            {
                AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.guiGold));
                ZombieManager.GetInstance().partyManager.UpdateRessource(item.GetCost().ress, item.GetCost().value, false);
                int itemlevel = 0;
                GuiList.AmmunitionType ammuType = GuiList.AmmunitionType.none;
                GuiList.WeaponType weapType = GuiList.WeaponType.none;
                Consumable.ConsumableType consType = Consumable.ConsumableType.none;
                // Ammunition is tested before Weapon, so ammo reports both its ammo and weapon
                // type. Gear quality is read independently of these.
                if (item is Ammunition)
                {
                    Ammunition ammo = (Ammunition)item;
                    ammuType = ammo.mAmmoType;
                    weapType = ammo.weaponType;
                }
                else if (item is Weapon)
                {
                    weapType = ((Weapon)item).weaponType;
                }
                else if (item is Consumable)
                {
                    consType = ((Consumable)item).type;
                }
                if (item is Gear)
                {
                    itemlevel = ((Gear)item).GetQuality();
                }
                // The quest payload order is item type, item level, weapon type, ammo type,
                // consumable type, then gear quality.
                ZombieManager.GetInstance().questManager.CheckQuestTrigger(SDQuestTrigger.TriggerEvent.ItemSold, new object[] { item.mItemType, item.mItemLevel, weapType, ammuType, consType, itemlevel }, false);
            }
            else
            {
                AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.guiClick));
            }
            ZombieManager.GetInstance().partyManager.RemoveItem(item);
            // Only controller mode updates nextIndex here. With the mouse, the previous value is
            // kept.
            if (JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive)
            {
                nextIndex = GetNextShowcaseIndex(item);
            }
            SetActiveItem(null);
        }
        // The notification, re-entering selection mode and the refresh run whether the question
        // was confirmed or cancelled.
        ButtonClickNotificator.FireEvent(AllButtons.Sell, string.Empty);
        if (JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive)
        {
            bereich.EnterSelectionMode();
        }
        UpdateData();
    }

    public void AmountFeedback(bool value, int amount)
    {
        if (value)
        {
            Item item = activeItem;
            ConsumableStack stack = (ConsumableStack)item;
            if (LeftSide.instance != null && LeftSide.instance.state == BookStates.Shop)
            {
                AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.guiGold));
                // Payment scales with the chosen amount. For example, a cost of 5 with amount 3
                // credits 15.
                ZombieManager.GetInstance().partyManager.UpdateRessource(activeItem.GetCost().ress, activeItem.GetCost().value * amount, false);
                ZombieManager.GetInstance().questManager.CheckQuestTrigger(SDQuestTrigger.TriggerEvent.ItemSold, new object[] { item.mItemType, item.mItemLevel, GuiList.WeaponType.none, GuiList.AmmunitionType.none, stack.type, 0 }, false);
            }
            else
            {
                AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.guiClick));
            }

            // The item leaves the party only when GetItem returns zero or more.
            int itemSold = stack.GetItem(amount);

            if (itemSold >= 0)
            {
                ZombieManager.GetInstance().partyManager.RemoveItem(activeItem);
            }

            if (JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive)
            {
                nextIndex = GetNextShowcaseIndex(activeItem);
            }
            SetActiveItem(null);
        }
        ButtonClickNotificator.FireEvent(AllButtons.Sell, string.Empty);
        if (JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive)
        {
            bereich.EnterSelectionMode();
        }
        UpdateData();
    }

    /// <summary>
    /// Removes the overlay objects but keeps itemHighlights. The next UpdateHighlights therefore
    /// recreates them.
    /// </summary>
    public void DeHighlightItems()
    {
        foreach (ItemShowcase sc in isc)
        {
            Highlight[] highlights = sc.GetComponentsInChildren<Highlight>();
            foreach (Highlight h in highlights)
            {
                Destroy(h.gameObject);
            }
        }
    }

    public void HighlightItem(ItemContainer i)
    {
        // Null clears every highlight. Otherwise the name is appended, and duplicates are allowed.
        if (i == null)
        {
            itemHighlights.Clear();
            UpdateHighlights();
            return;
        }
        Debug.Log("trying to highlight " + i.GetLocaName());
        itemHighlights.Add(i.GetLocaName());
        UpdateHighlights();
    }

    private void UpdateHighlights()
    {
        // A matching slot gets one overlay if it has none; the pointer is only added together with
        // a new overlay. Slots that do not match lose their Highlight objects.
        List<Transform> children = scrollview.GetComponentInChildren<UIGrid>().GetChildList();
        for (int i = 0; i < children.Count; i++)
        {
            ItemShowcase sc = children[i].GetComponent<ItemShowcase>();
            if (itemHighlights.Contains(sc.Item.GetLocaName()))
            {
                if (sc.gameObject.GetComponentInChildren<Highlight>() == null)
                {
                    GameObject obj = NGUITools.AddChild(sc.gameObject, (GameObject)Resources.Load("Highlight"));
                    UIWidget comp = obj.GetComponent<UIWidget>();
                    comp.SetAnchor(sc.transform);
                    if (PlatformSimulator.Instance.SimulateAndroid() && ZombieManager.GetInstance().tutorial)
                    {
                        obj = NGUITools.AddChild(sc.gameObject, (GameObject)Resources.Load("ZombieHandPointer"));
                        comp = obj.GetComponent<UIWidget>();
                        comp.SetAnchor(sc.transform);
                    }
                    // With a controller and no simulated Android, UI hover moves to the newly
                    // highlighted slot.
                    if (JoystickManager.IsControllerUsed() && !PlatformSimulator.Instance.SimulateAndroid())
                    {
                        UICamera.hoveredObject = sc.gameObject;
                    }
                }
            }
            else
            {
                Highlight[] highlights = sc.GetComponentsInChildren<Highlight>();
                foreach (Highlight h in highlights)
                {
                    Destroy(h.gameObject);
                }
            }
        }
    }
}
