// Tests of the item, loot, crafting, job and inventory jobs, through the game's own entry points.
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Xunit;

public class ItemTests
{
    [Fact]
    public void ForgeItemBuildsPistolWithDamageRangeFromQualityAndLevel()
    {
        // Item level 3 and quality 2, in the order the asserts read them back.
        Item item = LootManager.ForgeItem(GuiList.ItemType.weapon, 3, null, GuiList.WeaponType.pistol, GuiList.AmmunitionType.none, 2);

        Pistol pistol = Assert.IsType<Pistol>(item);
        Assert.Equal(3, pistol.mItemLevel);
        Assert.Equal(2, pistol.GetQuality());             // one rolled attribute plus the damage range
        Assert.Equal(14, pistol.minDamage);               // 4 + 2 * quality + 2 * level
        Assert.Equal(15, pistol.maxDamage);
        Assert.InRange(pistol.Damage(), 14, 16);

        pistol.UpgradeLevel(1);                           // an upgrade kit raises the range
        // The upgrade raises the level from 3 to 4: 4 + 2 * 2 + 2 * 4 = 16.
        Assert.Equal(16, pistol.minDamage);
    }

    [Fact]
    public void DropCategoriesDrawFromTheNormalTableForAPlainEncounter()
    {
        DropChance table = new DropChance
        {
            items = new[] { new ItemContainer { type = GuiList.ItemType.weaponpiece, level = 1, quality = 3 } },
            chances = new[] { 1 }
        };
        DropCategories drops = new DropCategories { normalLoot = table };

        // With no encounter, GetLoot draws from the normal table. Its one entry has chance 1, so a
        // weapon piece comes back.
        WeaponPiece piece = Assert.IsType<WeaponPiece>(drops.GetLoot(null));
        // The piece's quality reads 1, while the container's quality value of 3 shows up as the
        // piece's amount.
        Assert.Equal(1, piece.GetQuality());
        Assert.Equal(3, piece.currentAmount);
    }

    [Fact]
    public void CraftingPiecesMergeIntoStacks()
    {
        PartyManager camp = new PartyManager();
        camp.AddItem(new AmmoPiece(0, 30));
        camp.AddItem(new AmmoPiece(0, 30));

        // Two pieces of 30 count as 60 in all.
        Assert.Equal(60, camp.CountCraftingItems(GuiList.ItemType.ammopiece, 0));
        Assert.Equal(2, camp.GetCraftingItems(GuiList.ItemType.ammopiece, 0).Count);   // 50 + 10
        // Taking 55 of the 60 succeeds and leaves 5.
        Assert.True(camp.ConsumeCraftingItems(GuiList.ItemType.ammopiece, 0, 55));
        Assert.Equal(5, camp.CountCraftingItems(GuiList.ItemType.ammopiece, 0));
    }

    [Fact]
    public void MedInventoryIsLimitedUntilUpgraded()
    {
        PartyManager camp = new PartyManager();
        // Six HP consumables fill the med inventory at its starting level, so the seventh is
        // refused.
        for (int i = 0; i < 6; i++)
            Assert.True(camp.AddConsumable(new Consumable(Consumable.ConsumableType.HP, 1, GuiList.ItemType.consumable)));

        Assert.False(camp.AddConsumable(new Consumable(Consumable.ConsumableType.HP, 1, GuiList.ItemType.consumable)));
        // One level up raises the limit to 8, so the seventh consumable now fits.
        camp.consumeables.Level++;
        Assert.Equal(8, camp.consumeables.Limit);
        Assert.True(camp.AddConsumable(new Consumable(Consumable.ConsumableType.HP, 1, GuiList.ItemType.consumable)));
    }
}
