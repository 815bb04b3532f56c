/*
 * Crafting piece for trap ammunition that keeps its tier in both level and mItemLevel. Only
 * mItemLevel drives its quality, its localisation and sprite keys (trap_ammo_piece_ followed by
 * the tier) and its cost.
 */
using UnityEngine;

[System.Serializable]
public class TrapAmmoPiece : CraftingPiece
{
    public int level;       //Tier 0 - 2     

    public TrapAmmoPiece() : base(GuiList.ItemType.trapammopiece, 0) { }

    public TrapAmmoPiece(int quality)
        : base(GuiList.ItemType.trapammopiece, quality)
    {
        level = quality;
        mItemLevel = quality;
    }

    public TrapAmmoPiece(int quality, int amount)
        : base(GuiList.ItemType.trapammopiece, quality, amount)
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
        return Localization.Get("trap_ammo_piece_" + mItemLevel.ToString());
    }

    public override string GetLocaName()
    {
        return "trap_ammo_piece_" + mItemLevel.ToString();
    }

    public override string GetSpriteName()
    {
        return "trap_ammo_piece_" + mItemLevel.ToString();
    }

    public override Costs GetCost()
    {
        // Costs 2 × (1 + 1.25 × tier) Mats, rounded up, so tiers 0, 1 and 2 cost 2, 5 and 7.
        return new Costs(Ressource.Mats, Mathf.CeilToInt(2 * (1 + mItemLevel * 1.25f)));
    }
}
