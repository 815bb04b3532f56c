/*
 * Weapon base for ranged types, identified by subtype 2, that passes level, attributes and weapon
 * type straight to Weapon.
 */
using System.Collections.Generic;

[System.Serializable]
public class RangedWeapon : Weapon
{
    public RangedWeapon() : base() { }
    public RangedWeapon(int level, List<BaseAttribute> attrib, GuiList.WeaponType wtype)
        : base(level, attrib, wtype)
    {
    }

    public override int GetSubType()
    {
        return 2;
    }
}
