/*
 * Crafting piece for weapons whose quality tier is stored in both level and mItemLevel. Only
 * mItemLevel drives its quality, its localisation and sprite keys (weapon_piece_ followed by the
 * tier) and its cost.
 */
using UnityEngine;

[System.Serializable]
public class WeaponPiece : CraftingPiece
{
    public int level;       //Tier 0 - 2     

    public WeaponPiece(int quality)
        : base(GuiList.ItemType.weaponpiece, quality)
    {
        level = quality;
        mItemLevel = quality;
    }

    public WeaponPiece() : base(GuiList.ItemType.weaponpiece, 0) { }

        public WeaponPiece(int quality, int amount)
        : base(GuiList.ItemType.weaponpiece, quality, amount)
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
        return Localization.Get("weapon_piece_" + mItemLevel.ToString());
    }

    public override string GetLocaName()
    {
        return  "weapon_piece_" + mItemLevel.ToString();
    }

    public override string GetSpriteName()
    {
        return "weapon_piece_" + mItemLevel.ToString();
    }

    public override Costs GetCost()
    {
        // Costs 2 × (1 + 1.25 × tier) Mats, rounded up: tier 0 costs 2, tier 1 costs 5 (4.5
        // rounded up) and tier 2 costs 7.
        return new Costs(Ressource.Mats, Mathf.CeilToInt(2 * (1 + mItemLevel * 1.25f)));
    }
}
