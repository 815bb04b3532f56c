/*
 * Shotgun-type ranged weapon whose damage range starts higher than the pistol's and grows with
 * quality and item level before the base class finishes the range.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Shotgun : RangedWeapon {
	
	public Shotgun() : base() { }
    public Shotgun(int level, List<BaseAttribute> attrib)
        : base (level, attrib, GuiList.WeaponType.shotgun)
    {
	}

    protected override void SetDamageRange()
    {
        
        // Base 9 to 12, plus 2 for each point of quality and each point of level; for example,
        // quality 0 and level 1 give 11 to 14.
        minDamage = Mathf.FloorToInt(9F + 2F * GetQuality() + 2F * mItemLevel);
        maxDamage = Mathf.FloorToInt(12F + 2F * GetQuality() + 2F * mItemLevel);
        
        base.SetDamageRange();
    }
}
