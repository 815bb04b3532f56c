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
        Item item = LootManager.ForgeItem(GuiList.ItemType.weapon, 3, null, GuiList.WeaponType.pistol, GuiList.AmmunitionType.none, 2);

        Pistol pistol = Assert.IsType<Pistol>(item);
        Assert.Equal(3, pistol.mItemLevel);
        Assert.Equal(2, pistol.GetQuality());             // one rolled attribute plus the damage range
        Assert.Equal(14, pistol.minDamage);               // 4 + 2 * quality + 2 * level
        Assert.Equal(15, pistol.maxDamage);
        Assert.InRange(pistol.Damage(), 14, 16);

        pistol.UpgradeLevel(1);                           // an upgrade kit raises the range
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

        WeaponPiece piece = Assert.IsType<WeaponPiece>(drops.GetLoot(null));
        Assert.Equal(1, piece.GetQuality());
        Assert.Equal(3, piece.currentAmount);
    }

    [Fact]
    public void ItemKeysMatchTheirContainerAndPiecesCostByTier()
    {
        Item rifle = new Rifle(2, null);
        ItemContainer wanted = new ItemContainer { type = GuiList.ItemType.weapon, wtype = GuiList.WeaponType.machinegun };

        Assert.Equal("weapon_machinegun", rifle.GetLocaName());
        Assert.Equal(rifle.GetLocaName(), wanted.GetLocaName());
        Assert.Equal("weapon_machinegun", rifle.GetSpriteName());
        Assert.Equal(7, new AmmoPiece(2, 1).GetCost().value);
        Assert.Equal("MedicalMun_2", new MedicalMun(2).GetLocaName());
    }

    [Fact]
    public void CraftingPiecesMergeIntoStacks()
    {
        PartyManager camp = new PartyManager();
        camp.AddItem(new AmmoPiece(0, 30));
        camp.AddItem(new AmmoPiece(0, 30));

        Assert.Equal(60, camp.CountCraftingItems(GuiList.ItemType.ammopiece, 0));
        Assert.Equal(2, camp.GetCraftingItems(GuiList.ItemType.ammopiece, 0).Count);   // 50 + 10
        Assert.True(camp.ConsumeCraftingItems(GuiList.ItemType.ammopiece, 0, 55));
        Assert.Equal(5, camp.CountCraftingItems(GuiList.ItemType.ammopiece, 0));
    }

    [Fact]
    public void MedInventoryIsLimitedUntilUpgraded()
    {
        PartyManager camp = new PartyManager();
        for (int i = 0; i < 6; i++)
            Assert.True(camp.AddConsumable(new Consumable(Consumable.ConsumableType.HP, 1, GuiList.ItemType.consumable)));

        Assert.False(camp.AddConsumable(new Consumable(Consumable.ConsumableType.HP, 1, GuiList.ItemType.consumable)));
        camp.consumeables.Level++;
        Assert.Equal(8, camp.consumeables.Limit);
        Assert.True(camp.AddConsumable(new Consumable(Consumable.ConsumableType.HP, 1, GuiList.ItemType.consumable)));
    }

    [Fact]
    public void JobDatabaseGivesTheRecipeNeedsOfACraftedItem()
    {
        CompoundList needs = Job.Instance.GetCompoundList(new ItemContainer { type = GuiList.ItemType.weapon, wtype = GuiList.WeaponType.pistol });

        Assert.Equal(Ressource.Mats, needs.resources[0].ress);
        Assert.Equal(2, needs.resources[0].value);
        Assert.IsType<WeaponPiece>(needs.pieces[0].piece);
        Assert.Equal(2, needs.pieces[0].amount);
        Assert.Empty(Job.Instance.GetCompoundList(new ItemContainer { type = GuiList.ItemType.rings }).resources);
    }

    [Fact]
    public void AssignedJobKeepsItsProductionPerLevel()
    {
        Jobs hunter = System.Array.Find(Job.Instance.jobs, j => j.info.ident == Combatant.Job.Jaeger);
        JobInfo assigned = ObjectCopier.Clone<JobInfo>(hunter.info);      // as GuiJobs.AssignJob does

        Assert.Equal(3, assigned.production.Count);
        Assert.Equal(Ressource.Food, assigned.production[2][0].ress);
        Assert.Equal(6, assigned.production[2][0].max);
        Assert.Equal(3, hunter.recepies.Count);
    }

    [Fact]
    public void CampItemsSurviveTheSaveFormat()
    {
        PartyManager camp = new PartyManager();
        camp.AddItem(new Pistol(2, new List<BaseAttribute> { new SD_Attribute(GuiList.Attribute.Attrib_Crit, 3) }));
        camp.AddItem(new RifleMun(GuiList.AmmunitionType.gold, 12));
        camp.AddItem(new SpecialPiece(1, 4));
        camp.AddConsumable(new Snack(10, 2));

        XmlSerializer xml = new XmlSerializer(typeof(PartyManager), SaveLoadXML.type);
        StringWriter text = new StringWriter();
        xml.Serialize(text, camp);
        PartyManager loaded = (PartyManager)xml.Deserialize(new StringReader(text.ToString()));

        Pistol pistol = Assert.IsType<Pistol>(loaded.items.items[0]);
        Assert.Equal(3, pistol.GetAttributeAmount(GuiList.Attribute.Attrib_Crit));
        Assert.Equal(12, Assert.IsType<RifleMun>(loaded.items.items[1]).Amount);
        Assert.Equal(4, Assert.IsType<SpecialPiece>(loaded.items.items[2]).currentAmount);
        Assert.Equal(10, Assert.IsType<Snack>(loaded.consumeables.items[0]).mItemLevel);
        Assert.Equal(999, loaded.items.Limit);           // limit settings come back with the inventory
    }
}
