/*
 * Inventory page that shows the active combatant's equipped gear. Gear buttons are kept in a
 * static dictionary keyed by slot type, and the static activeType records the selected slot.
 * SetShowcase highlights that slot's button, loads its gear into a lazily created showcase and
 * enables or blocks the Unequip button. Unequip moves the selected gear into the party inventory
 * and resets the selection. Static members reach the page through an instance set in Awake and act
 * only while that page is active in the hierarchy.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiInventory : Page, ISetItem {

    public GameObject itemAnchor;
    public UIButton unequipButton;

    /// <summary>
    /// Static, so it outlives page instances; FindGearButtons only fills slots that are missing or
    /// whose button has been destroyed.
    /// </summary>
    static Dictionary<GuiList.ItemType, GuiGearButton> gearButtons = new Dictionary<GuiList.ItemType, GuiGearButton>();
    /// <summary>
    /// Shared selected slot; none means no gear is selected.
    /// </summary>
    static GuiList.ItemType activeType = GuiList.ItemType.none;

    private ItemShowcase sc;
    public PageButtons stdView;

    static private GuiInventory instance = null;

    static public Item SetActiveType
    {
        get
        {
            // Returns the shown item only while both the page and the showcase object are active,
            // otherwise null.
            if (instance != null && instance.gameObject.activeInHierarchy && instance.sc != null && instance.sc.gameObject.activeSelf)
            {
                return instance.sc.Item;
            }
            return null;
        }

        set
        {
            if (instance != null && instance.gameObject.activeInHierarchy)
            {
                if (value != null)
                {
                    // Rolling stops before the showcase is reloaded; a non-null item selects its
                    // slot by type and subtype, null clears the selection.
                    RollingShowcase = false;
                    instance.SetShowcase(value.getItemType(), value.GetSubType());
                }
                else
                {
                    RollingShowcase = false;
                    instance.SetShowcase(GuiList.ItemType.none);
                }
            }

        }
    }

    static public bool RollingShowcase
    {
        set
        {
            // Reading showcase creates the showcase if it does not exist yet, so setting this can
            // instantiate it.
            if (instance != null && instance.showcase != null)
            {
                instance.showcase.SetRolling(value);
            }
        }
    }

    void Awake()
    {
        // Must run before the static accessors can reach this page.
        instance = this;

        FindGearButtons();
    }

    public override void Activate()
    {
        base.Activate();

        // Each activation starts with no slot selected and highlights a button registered for
        // none, if one exists.
        activeType = GuiList.ItemType.none;
        if (gearButtons.ContainsKey(activeType))
        {
            gearButtons[activeType].Highlight(true);
        }
    }

    public GuiGearButton GetGearSlot(GuiList.ItemType type, int extra = 0)
    {
        // Throws KeyNotFoundException for a slot with no registered button.
        return gearButtons[type];
    }

    public ItemShowcase showcase
    {
        get
        {
            if (sc == null)
            {
                // Built once from the ItemShowcase resource under itemAnchor; its UIDragDropItem
                // component is removed from the copy.
                sc = NGUITools.AddChild(itemAnchor, (GameObject)Resources.Load("ItemShowcase")).GetComponent<ItemShowcase>();
                Destroy(sc.GetComponent<UIDragDropItem>());
            }
            return sc;
        }
    }

    public override void UpdateData()
    {
        // With no active combatant, the next camp member is picked when the book is in no state,
        // otherwise the next party member; the code below assumes one is then active.
        if (LeftSide.GetActiveCombatant == null && Book.state == Book.State.none)
        {
            LeftSide.NextCampMember();
        }
        else if (LeftSide.GetActiveCombatant == null)
        {
            LeftSide.NextPartyMember();
        }

        if (LeftSide.GetActiveCombatant.mEquipment != null)
        {
            SetInventory(LeftSide.GetActiveCombatant.mEquipment);
            // Re-shows the selected slot so the showcase follows equipment changes; with nothing
            // selected, Unequip is blocked.
            if (activeType != GuiList.ItemType.none)
            {
                SetShowcase(activeType);
            }
            else 
            {
                BlockButtonNow(new PageButtons(BookStates.Inventory, new SD_ButtonState[1] { SD_ButtonState.Unequip }));
            }
        }

    }

    void SetInventory(CombatantEquipment equip)
    {
        // Maps each page button to its equipment slot; All and Kit show no item, and buttons with
        // other states are left untouched.
        foreach (PageState state in buttons)
        {
            switch (state.State)
            {
                case SD_ButtonState.Head:
                    state.Button.GetComponent<GuiGearButton>().SetItemToShow(equip.HeadSlot, this);
                    break;
                case SD_ButtonState.Melee:
                    state.Button.GetComponent<GuiGearButton>().SetItemToShow(equip.Melee, this);
                    break;
                case SD_ButtonState.Chest:
                    state.Button.GetComponent<GuiGearButton>().SetItemToShow(equip.ChestSlot, this);
                    break;
                case SD_ButtonState.Hand:
                    state.Button.GetComponent<GuiGearButton>().SetItemToShow(equip.HandsSlot, this);
                    break;
                case SD_ButtonState.Range:
                    state.Button.GetComponent<GuiGearButton>().SetItemToShow(equip.WeaponSlot, this);
                    break;
                case SD_ButtonState.Legs:
                    state.Button.GetComponent<GuiGearButton>().SetItemToShow(equip.LegsSlot, this);
                    break;
                case SD_ButtonState.All:
                    state.Button.GetComponent<GuiGearButton>().SetItemToShow(null, this);
                    break;
                case SD_ButtonState.Ammo:
                    state.Button.GetComponent<GuiGearButton>().SetItemToShow(equip.AmmoSlot, this);
                    break;
                case SD_ButtonState.Feet:
                    state.Button.GetComponent<GuiGearButton>().SetItemToShow(equip.FootSlot, this);
                    break;
                case SD_ButtonState.Kit:
                    state.Button.GetComponent<GuiGearButton>().SetItemToShow(null, this);
                    break;
                case SD_ButtonState.Tech:
                    state.Button.GetComponent<GuiGearButton>().SetItemToShow(equip.TechSlot, this);
                    break;
                case SD_ButtonState.Sani:
                    state.Button.GetComponent<GuiGearButton>().SetItemToShow(equip.SaniSlot, this);
                    break;
            }
        }
    }

    /// <summary>
    /// the user wants to unequip the item
    /// </summary>
    public void Unequip()
    {
        // Ignored while the Unequip button is disabled.
        if (unequipButton.isEnabled)
        {
            // Temporary combatants only get a notification and keep their gear.
            if (LeftSide.GetActiveCombatant.temp)
            {
                NotificationManager.DisplayNotification("Tmp_Combatant", "Tmp_Combatant_desc", 0.5f);
                return;
            }
            else
            {
                // The quest trigger gets the combatant ID and slot name before any unequip is
                // attempted.
                ZombieManager.GetInstance().questManager.CheckQuestTrigger(SDQuestTrigger.TriggerEvent.TryUnequip, new object[] { LeftSide.GetActiveCombatant.mCombatantID, activeType.ToString() }, true);
            }

            Debug.Log(activeType);
            // Stops when IsUnequippable reports true for the selected slot.
            if (LeftSide.GetActiveCombatant.mEquipment.IsUnequippable(activeType))
            {
                return;
            }

            // Saved because activeType is reset to none before the event below fires.
            GuiList.ItemType unequippedType = activeType;
            Gear gear = LeftSide.GetActiveCombatant.mEquipment.UnEquipSlot(activeType);
            if (gear != null)
            {
                // Gear goes to the party inventory, then the showcase, party filter and slot
                // highlight are reset to none.
                ZombieManager.GetInstance().partyManager.AddItem(gear, true, false);
                SetShowcase(GuiList.ItemType.none);
                GuiPartyInventory.SetAdvancedFilter(GuiList.ItemType.none, 0);
                if (gearButtons.ContainsKey(activeType))
                {
                    gearButtons[activeType].Highlight(false);
                }

                activeType = GuiList.ItemType.none;
                if (gearButtons.ContainsKey(activeType))
                {
                    gearButtons[activeType].Highlight(true);
                }

                Book.ChangedInCombat();
            }

            // The event and the book refresh also run when UnEquipSlot returned no gear.
            InventoryNotification.FireEvent(InventoryState.Unequiped, unequippedType);

            Book.UpdateData();
        }
    }

    public void SetShowcase(GuiList.ItemType type)
    {
        // The previous button is unhighlighted unless the previous selection was none.
        if (activeType != GuiList.ItemType.none && gearButtons.ContainsKey(activeType))
        {
            gearButtons[activeType].Highlight(false);
        }
        activeType = type;
        if (gearButtons.ContainsKey(activeType))
        {
            gearButtons[activeType].Highlight(true);
        }

        Gear gear = LeftSide.GetActiveCombatant.mEquipment.GetSlot(type);

        // Gear with a real type enables Unequip and is shown with this page as its handler;
        // otherwise Unequip is blocked, the standard buttons return and the slot's content is
        // shown without a handler. Both branches refresh the child navigation.
        if (gear != null && gear.getItemType() != GuiList.ItemType.none)
        {
            SetButtonNow(new PageButtons(BookStates.Inventory, new SD_ButtonState[1] { SD_ButtonState.Unequip }));
            showcase.SetItem(gear, this);
            GetComponentInChildren<SelektierungsBereich>().UpdateChildNavigation();
        }
        else
        {            
            BlockButtonNow(new PageButtons(BookStates.Inventory, new SD_ButtonState[1] { SD_ButtonState.Unequip }));
            SetButtonNow(stdView);

            showcase.SetItem(gear, null);
            GetComponentInChildren<SelektierungsBereich>().UpdateChildNavigation();
        }
    }

     //needed for melee/ranged weapon
    public void SetShowcase(GuiList.ItemType type, int subType)
    {
        if (activeType != GuiList.ItemType.none && gearButtons.ContainsKey(activeType))
        {
            gearButtons[activeType].Highlight(false);
        }

        activeType = type;

        // A melee weapon is redirected to the separate melee slot: type weapon with subtype
        // (int)melee becomes weapon_melee for the highlight and the slot lookup, while other
        // weapon subtypes keep the weapon slot.
        if (type == GuiList.ItemType.weapon && subType == (int)GuiList.WeaponType.melee)
        {
            type = GuiList.ItemType.weapon_melee;
            activeType = type;
        }

        if (gearButtons.ContainsKey(activeType))
        {
            gearButtons[activeType].Highlight(true);
        }

        // From here on this matches the one-argument overload, only using the possibly remapped
        // type.
        Gear gear = LeftSide.GetActiveCombatant.mEquipment.GetSlot(type);

        if (gear != null && gear.getItemType() != GuiList.ItemType.none)
        {
            SetButtonNow(new PageButtons(BookStates.Inventory, new SD_ButtonState[1] { SD_ButtonState.Unequip }));
            showcase.SetItem(gear, this);
            GetComponentInChildren<SelektierungsBereich>().UpdateChildNavigation();
        }
        else
        {
            BlockButtonNow(new PageButtons(BookStates.Inventory, new SD_ButtonState[1] { SD_ButtonState.Unequip }));
            SetButtonNow(stdView);

            showcase.SetItem(gear, null);
            GetComponentInChildren<SelektierungsBereich>().UpdateChildNavigation();
        }
    }

    void FindGearButtons()
    {
        GuiGearButton[] list = GetComponentsInChildren<GuiGearButton>();
        foreach (GuiGearButton button in list)
        {
            // The first button found per slot is kept; a destroyed one compares equal to null in
            // Unity and is replaced.
            if (!gearButtons.ContainsKey(button.slotType) || gearButtons[button.slotType] == null)
            {
                gearButtons[button.slotType] = button;
            }
        }
    }

    public bool SetActiveItem(Item item)
    {
        return false;
    }

    public void UseItem(Item item)
    {
        // Acts on the selected slot, not on the passed item, and only when the Unequip button is
        // usable.
        if (IsButtonUsable(new PageButtons(BookStates.Inventory, new SD_ButtonState[1] { SD_ButtonState.Unequip })))
        {
            Unequip();
        }
    }

    public void SellItem(Item item)
    {
    }
}
