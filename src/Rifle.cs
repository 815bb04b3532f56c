/*
 * Machine-gun type ranged weapon whose damage range lies between the pistol's and the shotgun's
 * and grows with quality and item level before the base class finishes the range.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Rifle : RangedWeapon {

    public Rifle() : base() { }
    public Rifle(int level, List<BaseAttribute> attrib)
        : base(level, attrib, GuiList.WeaponType.machinegun)
    {
    }

    protected override void SetDamageRange()
    {
        minDamage = Mathf.FloorToInt(6F + 2F * GetQuality() + 2F * mItemLevel);
        maxDamage = Mathf.FloorToInt(8F + 2F * GetQuality() + 2F * mItemLevel);

        base.SetDamageRange();
    }
}
