/*
 * Item stack for one Ressource kind. Its enum name, for example Mats, is both the localisation key
 * and the sprite name, and the amount goes to the ItemStack base.
 */
using UnityEngine;

[System.Serializable]
public class ZombieResource : ItemStack
{
    public Ressource type;

    public ZombieResource() : base(GuiList.ItemType.ressource, 0, 0, -1) { }
    public ZombieResource(Ressource nType, int nValue) : base(GuiList.ItemType.ressource, 1, nValue, -1)
    {
        type = nType;
    }

    public override string GetName()
    {
        return Localization.Get(type.ToString());
    }

    public override string GetLocaName()
    {
        return type.ToString();
    }

    public override string GetSpriteName()
    {
        return type.ToString();
    }
}
