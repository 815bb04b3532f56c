/*
 * Crafting piece for kits that keeps its tier in both level and mItemLevel. Only mItemLevel drives
 * its quality, its localisation and sprite keys (kit_piece_ followed by the tier) and its cost.
 */
using UnityEngine;

[System.Serializable]
public class KitPiece : CraftingPiece
{
    public int level;       //Tier 0 - 2     

    public KitPiece() : base(GuiList.ItemType.kitpiece, 0) { }

    public KitPiece(int quality)
        : base(GuiList.ItemType.kitpiece, quality)
    {
        level = quality;
        mItemLevel = quality;
    }

    public KitPiece(int quality, int amount)
        : base(GuiList.ItemType.kitpiece, quality, amount)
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
        return Localization.Get("kit_piece_" + mItemLevel.ToString());
    }

    public override string GetLocaName()
    {
        return "kit_piece_" + mItemLevel.ToString();
    }

    public override string GetSpriteName()
    {
        return "kit_piece_" + mItemLevel.ToString();
    }

    public override Costs GetCost()
    {
        // Same rate as weapon pieces, 2 × (1 + 1.25 × tier) Mats rounded up, so tiers 0, 1 and 2
        // cost 2, 5 and 7.
        return new Costs(Ressource.Mats, Mathf.CeilToInt(2 * (1 + mItemLevel * 1.25f)));
    }

}
