/*
 * One stage of the trader's stock: how many items a restock brings, the table they are drawn
 * from and the level range of the gear.
 */
using System;

[Serializable]
public class ShopTier
{
    public int itemAmount;
    public DropChance items;
    public int gearLevelMin;
    public int gearLevelMax;

    public ShopTier() { }
}
