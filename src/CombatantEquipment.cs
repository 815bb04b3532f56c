/*
 * Holds what one combatant has equipped: a ranged and a melee weapon, six gear slots, an
 * ammunition slot and two special-ammo slots, plus per-type flags that mark slots as unequippable.
 * GetSlot and GetSlotFor map a GuiList.ItemType to its slot, and SetSlot writes one. EquipGear
 * decides the slot for a new item, calls SetSlot and returns the item it displaced. Every SetSlot
 * call on a weapon slot goes through UpdateEquip, which needs parent set to a ZombieCombatant, and
 * every SetSlot call refreshes the book's left side while the book is open.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class CombatantEquipment
{
    [XmlIgnore]
    private Weapon weaponSlot;

    [XmlIgnore]
    private Weapon deadAgeMelee;

    [XmlIgnore]
    private Gear chestSlot;

    [XmlIgnore]
    private Gear footSlot;

    [XmlIgnore]
    private Gear headSlot;

    [XmlIgnore]
    private Gear legsSlot;

    [XmlIgnore]
    private Gear shoulderSlot;

    [XmlIgnore]
    private Gear handsSlot;

    [XmlIgnore]
    private Gear petSlot;

    [XmlIgnore]
    private Ammunition ammoSlot;

    [XmlIgnore]
    private SpecialAmmo techSlot;

    [XmlIgnore]
    private SpecialAmmo saniSlot;

    private Combatant _parent;
    
    /// <summary>
    /// Parallel lists: unValues[i] is the unequippable flag for unTypes[i]. Change them only
    /// through SetUnequippable, which keeps both in step; a length mismatch breaks the indexing in
    /// IsUnequippable.
    /// </summary>
    public List<GuiList.ItemType> unTypes = new List<GuiList.ItemType>();
    public List<bool> unValues = new List<bool>();

    /// <summary>
    /// The owner is left out of XML; UpdateEquip casts it to ZombieCombatant, so it must be one
    /// before any weapon slot is set.
    /// </summary>
    [XmlIgnore]
    public Combatant parent
    {
        get
        {
            return _parent;
        }
        set
        {
            _parent = value;
        }
    }

    public Weapon Melee
    {
        get { return deadAgeMelee; }
        set { deadAgeMelee = value; }
    }

    public Weapon WeaponSlot
    {
        get { return weaponSlot; }
        set { weaponSlot = (Weapon)value; }
    }

    public Gear ChestSlot
    {
        get { return chestSlot; }
        set { chestSlot = (Gear)value; }
    }

    public Gear FootSlot
    {
        get { return footSlot; }
        set { footSlot = (Gear)value; }
    }

    public Gear HeadSlot
    {
        get { return headSlot; }
        set { headSlot = (Gear)value; }
    }

    public Gear LegsSlot
    {
        get { return legsSlot; }
        set { legsSlot = (Gear)value; }
    }

    public Gear ShoulderSlot
    {
        get { return shoulderSlot; }
        set { shoulderSlot = (Gear)value; }
    }

    public Gear HandsSlot
    {
        get { return handsSlot; }
        set { handsSlot = (Gear)value; }
    }

    public Gear PetSlot
    {
        get { return petSlot; }
        set { petSlot = (Gear)value; }
    }

    /// <summary>
    /// The property is typed Gear but the field is Ammunition, so assigning any other Gear throws
    /// InvalidCastException; null is allowed.
    /// </summary>
    public Gear AmmoSlot
    {
        get { return ammoSlot; }
        set { ammoSlot = (Ammunition)value; }
    }

    /// <summary>
    /// TechSlot and SaniSlot likewise accept only SpecialAmmo or null.
    /// </summary>
    public Gear TechSlot
    {
        get { return techSlot; }
        set { techSlot = (SpecialAmmo)value; }
    }

    public Gear SaniSlot
    {
        get { return saniSlot; }
        set { saniSlot = (SpecialAmmo)value; }
    }

    /// <summary>
    /// Unlike GetSlot, this also maps weapon_ranged to WeaponSlot; chains, gold, ingredient, rings
    /// and any type without a case return null. Example: weapon_ranged gives WeaponSlot here but
    /// null from GetSlot.
    /// </summary>
    public Gear GetSlotFor(GuiList.ItemType pType)
    {
        Gear lResult = null;
        switch (pType)
        {
            case GuiList.ItemType.ammunition:
                lResult = AmmoSlot;
                break;
            case GuiList.ItemType.chest:
                lResult = ChestSlot;
                break;
            case GuiList.ItemType.chains:
                break;
            case GuiList.ItemType.feet:
                lResult = FootSlot;
                break;
            case GuiList.ItemType.gold:
                break;
            case GuiList.ItemType.hands:
                lResult = HandsSlot;
                break;
            case GuiList.ItemType.head:
                lResult = HeadSlot;
                break;
            case GuiList.ItemType.ingredient:
                break;
            case GuiList.ItemType.legs:
                lResult = LegsSlot;
                break;
            case GuiList.ItemType.rings:
                break;
            case GuiList.ItemType.weapon:
            case GuiList.ItemType.weapon_ranged:
                lResult = WeaponSlot;
                break;
            case GuiList.ItemType.weapon_melee:
                lResult = Melee;
                break;
            case GuiList.ItemType.specialAmmunition:
                lResult = TechSlot;
                break;
            case GuiList.ItemType.medicalAmmunition:
                lResult = SaniSlot;
                break;
        }
        return lResult;
    }

    /// <summary>
    /// Sums getAttributeBonus over both weapons and the seven gear slots; the three ammo slots add
    /// nothing. Example: chest +2 and head +3 with everything else empty gives 5; no equipment
    /// gives 0.
    /// </summary>
    public float AttributeAdjustment(GuiList.Attribute mAttrib)
    {
        float lResult = 0;

        if (weaponSlot != null)
        {
            lResult += weaponSlot.getAttributeBonus(mAttrib);
        }
        if (deadAgeMelee != null)
        {
            lResult += deadAgeMelee.getAttributeBonus(mAttrib);
        }
        if (chestSlot != null)
        {
            lResult += chestSlot.getAttributeBonus(mAttrib);
        }
        if (footSlot != null)
        {
            lResult += footSlot.getAttributeBonus(mAttrib);
        }
        if (headSlot != null)
        {
            lResult += headSlot.getAttributeBonus(mAttrib);
        }
        if (legsSlot != null)
        {
            lResult += legsSlot.getAttributeBonus(mAttrib);
        }
        if (shoulderSlot != null)
        {
            lResult += shoulderSlot.getAttributeBonus(mAttrib);
        }
        if (handsSlot != null)
        {
            lResult += handsSlot.getAttributeBonus(mAttrib);
        }
        if (petSlot != null)
        {
            lResult += petSlot.getAttributeBonus(mAttrib);
        }
        return lResult;
    }

    /// <summary>
    /// Reads the slot, then clears it through SetSlot, so clearing a weapon slot also runs
    /// UpdateEquip. Types that GetSlot cannot map return null and clear nothing.
    /// </summary>
    public Gear UnEquipSlot(GuiList.ItemType pItemType)
    {
        Gear lToUnequip = GetSlot(pItemType);
        SetSlot(pItemType, null);
        return lToUnequip;
    }

    /// <summary>
    /// Returns what was in the target slot before, or null. Melee weapons go to Melee and return at
    /// once; any other Weapon goes to WeaponSlot, and equipped ammunition whose weaponType differs
    /// is unequipped and handed to the party manager's AddItem. Non-weapons go to the slot for
    /// their item type.
    /// </summary>
    public Gear EquipGear(Gear pGear)
    {
        Gear lPrevGear = null;
        if (pGear is Weapon)
        {
            Weapon lWeapon = (Weapon)pGear;

            if (lWeapon.weaponType == GuiList.WeaponType.melee)
            {
                lPrevGear = GetSlotFor(GuiList.ItemType.weapon_melee);
                SetSlot(GuiList.ItemType.weapon_melee, pGear);
                return lPrevGear;
            }
            else
            {
                lPrevGear = GetSlotFor(GuiList.ItemType.weapon);
                SetSlot(GuiList.ItemType.weapon, pGear);
                if (AmmoSlot != null)
                {
                    if (ammoSlot.weaponType != lWeapon.weaponType)
                        ZombieManager.GetInstance().partyManager.AddItem(UnEquipSlot(GuiList.ItemType.ammunition), true, false);
                }
            }
        }
        else
        {
            // Ammunition that does not match the equipped weapon's weaponType is refused: pGear
            // itself comes back and nothing changes, so a caller can spot refusal by comparing the
            // result with pGear. With no ranged weapon equipped, any ammunition is accepted.
            // Example: a pistol equipped and a RifleMun (machinegun) offered is refused.
            if(pGear.getItemType() == GuiList.ItemType.ammunition && WeaponSlot != null)
            {
                Ammunition ammu = (Ammunition)pGear;
                if(ammu.weaponType != WeaponSlot.weaponType)
                    return pGear;
            }

            lPrevGear = GetSlotFor(pGear.getItemType());
            SetSlot(pGear.getItemType(), pGear);

            if(pGear.getItemType() == GuiList.ItemType.weapon)
            {
                if(parent is ZombieCombatant)
                {
                    UpdateEquip();
                }
            }
        }            

        return lPrevGear;
    }

    /// <summary>
    /// Types without a case change nothing; ShoulderSlot and PetSlot have no case, so they are set
    /// only through their properties. The book's left side is refreshed after every call while the
    /// book is open.
    /// </summary>
    public void SetSlot(GuiList.ItemType pItemType, Gear pGear)
    {
        switch (pItemType)
        {
            case GuiList.ItemType.weapon:
                if (pGear != null)
                    WeaponSlot = (Weapon)pGear;
                else
                    WeaponSlot = null;
                // UpdateEquip follows both weapon cases so the parent's active weapon matches the
                // new slot contents.
                UpdateEquip();
                break;
            case GuiList.ItemType.ammunition:
                if (pGear != null)
                    AmmoSlot = pGear;
                else
                    AmmoSlot = null;
                break;
            case GuiList.ItemType.chest:
                ChestSlot = pGear;
                break;
            case GuiList.ItemType.feet:
                FootSlot = pGear;
                break;
            case GuiList.ItemType.hands:
                HandsSlot = pGear;
                break;
            case GuiList.ItemType.head:
                HeadSlot = pGear;
                break;
            case GuiList.ItemType.legs:
                LegsSlot = pGear;
                break;
            //DA
            case GuiList.ItemType.weapon_melee:
                Melee = (Weapon)pGear;
                UpdateEquip();
                break;
            case GuiList.ItemType.specialAmmunition:
                if (pGear != null)
                    TechSlot = pGear;
                else
                    TechSlot = null;
                break;
            case GuiList.ItemType.medicalAmmunition:
                if (pGear != null)
                    SaniSlot = pGear;
                else
                    SaniSlot = null;
                break;
        }
        if (Book.bookOpen)
        {
            LeftSide.UpdateSide();
        }
    }

    /// <summary>
    /// Chooses the weapon type for the parent's EquipWeaponByAmmo: the ranged weapon's type if one
    /// is equipped, else melee if a melee weapon is equipped, else none. A parent that is not a
    /// ZombieCombatant makes the cast throw; a null parent only logs an error.
    /// </summary>
    private void UpdateEquip()
    {
        if (parent != null)
        {
            if (WeaponSlot != null)
            {
                ((ZombieCombatant)parent).EquipWeaponByAmmo(WeaponSlot.weaponType);
            }
            else
            {
                if (Melee != null)
                    ((ZombieCombatant)parent).EquipWeaponByAmmo(GuiList.WeaponType.melee);
                else
                    ((ZombieCombatant)parent).EquipWeaponByAmmo(GuiList.WeaponType.none);
            } 
        }
        else
        {
            Debug.LogError("No parent wtf");
        }
    }

    public Gear GetSlot(GuiList.ItemType pItemType)
    {
        Gear lResult = null;
        switch (pItemType)
        {
            case GuiList.ItemType.weapon:
                lResult = WeaponSlot;
                break;
            case GuiList.ItemType.weapon_melee:
                lResult = Melee;
                break;
            case GuiList.ItemType.chest:
                lResult = ChestSlot;
                break;
            case GuiList.ItemType.feet:
                lResult = FootSlot;
                break;
            case GuiList.ItemType.hands:
                lResult = HandsSlot;
                break;
            case GuiList.ItemType.head:
                lResult = HeadSlot;
                break;
            case GuiList.ItemType.legs:
                lResult = LegsSlot;
                break;
            case GuiList.ItemType.ammunition:
                lResult = AmmoSlot;
                break;
            case GuiList.ItemType.specialAmmunition:
                lResult = TechSlot;
                break;
            case GuiList.ItemType.medicalAmmunition:
                lResult = SaniSlot;
                break;
        }

        return lResult;
    }

    /// <summary>
    /// True only when the slot for the item's type holds this item by ==; null items, items of type
    /// none and types without a slot give false.
    /// </summary>
    public bool IsEquipped(Item pItem)
    {
        bool lResult = false;
        if (pItem != null)
        {
            if (pItem.getItemType() != GuiList.ItemType.none)
            {
                if (GetSlot(pItem.getItemType()) == pItem)
                {
                    lResult = true;
                }
            }
        }
        
        return lResult;
    }

    /// <summary>
    /// Updates the flag of a known type in place or appends a new type and value pair. Example:
    /// setting head to true and then false leaves one head entry holding false.
    /// </summary>
    public void SetUnequippable(GuiList.ItemType type, bool value)
    {
        if (unTypes.Contains(type))
        {
            unValues[unTypes.IndexOf(type)] = value;
        }
        else
        {
            unTypes.Add(type);
            unValues.Add(value);
        }
    }

    /// <summary>
    /// Types never passed to SetUnequippable count as equippable.
    /// </summary>
    public bool IsUnequippable(GuiList.ItemType type)
    {
        if (unTypes.Contains(type))
        {
            return unValues[unTypes.IndexOf(type)];
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Builds a new list on each call in a fixed order: ranged weapon, melee, six gear slots, ammo,
    /// tech, sani. Empty slots are skipped, so a combatant with nothing equipped yields an empty
    /// list.
    /// </summary>
    public List<Item> GetAllItems()
    {
        List<Item> allItems = new List<Item>();

        if (WeaponSlot != null) allItems.Add(WeaponSlot);

        if (Melee != null) allItems.Add(Melee);

        if (ChestSlot != null) allItems.Add(ChestSlot);

        if (FootSlot != null) allItems.Add(FootSlot);

        if (HeadSlot != null) allItems.Add(HeadSlot);

        if (LegsSlot != null) allItems.Add(LegsSlot);

        if (ShoulderSlot != null) allItems.Add(ShoulderSlot);

        if (HandsSlot != null) allItems.Add(HandsSlot);

        if (PetSlot != null) allItems.Add(PetSlot);

        if (AmmoSlot != null) allItems.Add(AmmoSlot);

        if (TechSlot != null) allItems.Add(TechSlot);

        if (SaniSlot != null) allItems.Add(SaniSlot);

        return allItems;
    }
}
