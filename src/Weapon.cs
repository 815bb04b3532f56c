/*
 * Gear for weapons: a weapon type and a damage range. The range is set by the subclass from quality
 * and level and stored as an AttributeMinMax damage attribute, so the damage of a hit is rolled from
 * it. Raising the level recomputes the range.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Weapon : Gear
{
    public GuiList.WeaponType weaponType;
    public int minDamage;
    public int maxDamage;

    public Weapon() : base()
    {
    }

    public Weapon(int level, List<BaseAttribute> attrib, GuiList.WeaponType wtype)
        : base(GuiList.ItemType.weapon, level, attrib)
    {
        weaponType = wtype;
        // The range counts as one of the weapon's attributes, also while the subclass computes it.
        attributes.Insert(0, new AttributeMinMax(GuiList.Attribute.Attrib_Damage, 0, 0));
        SetDamageRange();
    }

    // Writes minDamage - maxDamage into the item's damage range attribute.
    protected virtual void SetDamageRange()
    {
        AttributeMinMax range = null;
        for (int i = 0; i < attributes.Count; i++)
        {
            if (attributes[i] is AttributeMinMax && attributes[i].attrib == GuiList.Attribute.Attrib_Damage)
                range = (AttributeMinMax)attributes[i];
        }
        if (range == null)
        {
            range = new AttributeMinMax(GuiList.Attribute.Attrib_Damage, 0, 0);
            attributes.Insert(0, range);
        }
        range.minValue = minDamage;
        range.maxValue = maxDamage;
    }

    public float Damage()
    {
        return GetAttributeAmount(GuiList.Attribute.Attrib_Damage);
    }

    public override void UpgradeLevel(int amount)
    {
        base.UpgradeLevel(amount);
        SetDamageRange();
    }

    public override string GetLocaName()
    {
        return "weapon_" + weaponType.ToString();
    }
}
