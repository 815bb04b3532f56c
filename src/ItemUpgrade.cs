using System;

/// <summary>
/// The camp starts the game with one more item, forged at the given type and level.
/// </summary>
[Serializable]
public class ItemUpgrade : Upgrade
{
    public GuiList.ItemType itemType = GuiList.ItemType.none;
    public int level = 1;

    public override void ApplyUpgrade(ZombieCombatant main)
    {
        Item item = LootManager.ForgeItem(itemType, level);
        if (item != null)
        {
            ZombieManager.GetInstance().partyManager.AddItem(item, true);
        }
    }
}
