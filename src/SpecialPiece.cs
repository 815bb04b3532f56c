/*
 * Crafting piece for special ammunition that keeps its tier in both level and mItemLevel. Only mItemLevel
 * drives its quality, its localisation and sprite keys (special_piece_ followed by the tier) and its cost.
 */
using UnityEngine;

[System.Serializable]
public class SpecialPiece : CraftingPiece
{
    public int level;       //Tier 0 - 2

    public SpecialPiece() : base(GuiList.ItemType.specialpiece, 0) { }

    public SpecialPiece(int quality, int amount)
        : base(GuiList.ItemType.specialpiece, quality, amount)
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
        return Localization.Get("special_piece_" + mItemLevel.ToString());
    }

    public override string GetLocaName()
    {
        return "special_piece_" + mItemLevel.ToString();
    }

    public override string GetSpriteName()
    {
        return "special_piece_" + mItemLevel.ToString();
    }

    public override Costs GetCost()
    {
        return new Costs(Ressource.Mats, Mathf.CeilToInt(2 * (1 + mItemLevel * 1.25f)));
    }
}
