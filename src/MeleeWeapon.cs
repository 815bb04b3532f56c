/*
 * Melee weapon whose damage range grows with quality and item level and which reports the melee
 * weapon subtype.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class MeleeWeapon : Weapon {

    public MeleeWeapon()
        : base()
    {
    }

    public MeleeWeapon(int level, List<BaseAttribute> attrib = null)
        : base(level, attrib, GuiList.WeaponType.melee)
    {
        mItemType = GuiList.ItemType.weapon;
    }

    protected override void SetDamageRange()
    {
        // Quality 1 at level 3 gives a minimum of 6 and a maximum of 8; the base method runs after
        // these are set.
        minDamage = Mathf.FloorToInt(2 + GetQuality() + mItemLevel);
        maxDamage = Mathf.FloorToInt(4 + GetQuality() + mItemLevel);

        base.SetDamageRange();
    }

    public override int GetSubType()
    {
        return (int)GuiList.WeaponType.melee;
    }
}
