/*
 * Rifle ammunition whose damage attributes depend on its ammunition type. The typed constructor
 * sets weapon type machinegun, a stack limit of 30 and the attribute list; the parameterless one
 * sets nothing of its own.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RifleMun : Ammunition
{
    public RifleMun ()
    {

    }
    public RifleMun (GuiList.AmmunitionType type, int value)
        : base(GuiList.WeaponType.machinegun, type)
    {
        maxAmount = 30;
        // Clamps into 1..30: 0 or a negative value gives 1, and 45 gives 30.
        Amount = Mathf.Clamp(value, 1, maxAmount);
        switch (type)
        {
            case GuiList.AmmunitionType.messing:
                attributes = new List<BaseAttribute>()
                {
                    new SD_Attribute(GuiList.Attribute.Attrib_Damage, 15)
                };
                break;
            case GuiList.AmmunitionType.stahl:
                attributes = new List<BaseAttribute>()
                {
                    new SD_Attribute(GuiList.Attribute.Attrib_Damage, 25)
                };
                break;
            case GuiList.AmmunitionType.gold:
                attributes = new List<BaseAttribute>()
                {
                    new SD_Attribute(GuiList.Attribute.Attrib_Damage, 35)
                };
                break;
            // feuer adds psy damage on top of 25 damage; types without a case keep whatever
            // attributes the base set.
            case GuiList.AmmunitionType.feuer:
                attributes = new List<BaseAttribute>()
                {
                    new SD_Attribute(GuiList.Attribute.Attrib_Damage, 25),
                    new SD_Attribute(GuiList.Attribute.Attrib_Damage_Psy, 25)
                };
                break;
        }
    }
}
