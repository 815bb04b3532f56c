/*
 * Pistol-type ranged weapon whose damage range grows with quality and item level before the base
 * class finishes the range.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Pistol : RangedWeapon {
	
	public Pistol() : base() { }
    public Pistol(int level, List<BaseAttribute> attrib = null)
        : base (level, attrib, GuiList.WeaponType.pistol)
    {
	}

    protected override void SetDamageRange()
    {
        
        // Each point of quality or level adds 2 to both bounds; for example, quality 1 and level 2
        // give 10 to 11.
        minDamage = Mathf.FloorToInt(4F + 2F * GetQuality() + 2F * mItemLevel);
        maxDamage = Mathf.FloorToInt(5F + 2F * GetQuality() + 2F * mItemLevel);
        
        base.SetDamageRange();

    }
}
