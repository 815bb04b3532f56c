/*
 * Equippable item with a list of attributes: the base of armor, weapons, ammunition and special
 * ammunition. Its quality is the number of attributes it carries, and using it equips it on the
 * combatant; the gear it replaces is handed back to the inventory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Gear : Item
{
    public List<BaseAttribute> attributes;

    public Gear()
    {
    }

    public Gear(GuiList.ItemType type, int level, List<BaseAttribute> attrib) : base(type, level)
    {
        attributes = attrib != null ? attrib : new List<BaseAttribute>();
    }

    public int getItemLevel()
    {
        return mItemLevel;
    }

    public int GetQuality()
    {
        if (attributes == null)
            return 0;
        return attributes.Count;
    }

    // Sum of all attribute values of this kind on the item.
    public float GetAttributeAmount(GuiList.Attribute attrib)
    {
        float result = 0;
        if (attributes == null)
            return result;

        for (int i = 0; i < attributes.Count; i++)
        {
            if (attributes[i].attrib == attrib)
                result += attributes[i].value;
        }
        return result;
    }

    public float getAttributeBonus(GuiList.Attribute attrib)
    {
        return GetAttributeAmount(attrib);
    }

    public virtual void UpgradeLevel(int amount)
    {
        mItemLevel += amount;
    }

    public override string GetName()
    {
        return Localization.Get(GetLocaName());
    }

    public override string GetLocaName()
    {
        return mItemType.ToString();
    }

    public override string GetSpriteName()
    {
        return GetLocaName();
    }

    // Equips the gear; the item that was in the slot comes back to be put into the inventory.
    public override Item UseItem(Combatant combatant)
    {
        ZombieManager.GetInstance().partyManager.RemoveItem(this);
        return combatant.mEquipment.EquipGear(this);
    }
}
