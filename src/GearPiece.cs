/*
 * Crafting piece for gear that keeps its tier in both level and mItemLevel. Only mItemLevel drives
 * its quality, its localisation and sprite keys (gear_piece_ followed by the tier) and its cost.
 */
using UnityEngine;

[System.Serializable]
public class GearPiece : CraftingPiece
{
    public int level;       //Tier 0 - 2     

    public GearPiece(int quality)
        : base(GuiList.ItemType.gearpiece, quality)
    {
        level = quality;
        mItemLevel = quality;
    }

    public GearPiece() : base(GuiList.ItemType.gearpiece, 0) { }

    public GearPiece(int quality, int amount)
        : base(GuiList.ItemType.gearpiece, quality, amount)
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
        return Localization.Get("gear_piece_" + mItemLevel.ToString());
    }

    public override string GetLocaName()
    {
        return "gear_piece_" + mItemLevel.ToString();
    }

    public override string GetSpriteName()
    {
        return "gear_piece_" + mItemLevel.ToString();
    }

    public override Costs GetCost()
    {
        // Costs half the rate of the other pieces, 1 × (1 + 1.25 × tier) Mats rounded up, so tiers
        // 0, 1 and 2 cost 1, 3 and 4.
        return new Costs(Ressource.Mats, Mathf.CeilToInt(1 * (1 + mItemLevel * 1.25f)));
    }
}
