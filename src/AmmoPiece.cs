/*
 * Crafting piece for ammunition that keeps its tier in both level and mItemLevel. Only mItemLevel
 * drives its quality, its localisation and sprite keys (ammo_piece_ followed by the tier) and its cost.
 */
using UnityEngine;

[System.Serializable]
public class AmmoPiece : CraftingPiece
{
    public int level;       //Tier 0 - 3

    public AmmoPiece() : base(GuiList.ItemType.ammopiece, 0) { }

    public AmmoPiece(int quality, int amount)
        : base(GuiList.ItemType.ammopiece, quality, amount)
    {
        level = quality;
        mItemLevel = quality;
    }

    public override int GetQuality()
    {
        return mItemLevel;
    }

    public override string GetName()
    {
        return Localization.Get("ammo_piece_" + mItemLevel.ToString());
    }

    public override string GetLocaName()
    {
        return "ammo_piece_" + mItemLevel.ToString();
    }

    public override string GetSpriteName()
    {
        return "ammo_piece_" + mItemLevel.ToString();
    }

    public override Costs GetCost()
    {
        return new Costs(Ressource.Mats, Mathf.CeilToInt(2 * (1 + mItemLevel * 1.25f)));
    }
}
