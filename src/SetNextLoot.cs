/*
 * Forges one item from the configured type, level, attributes, weapon type and amount, with no
 * ammunition type, and hands it to the loot manager as the next loot, either on enable or when
 * SetLoot is called.
 */
using UnityEngine;

public class SetNextLoot : MonoBehaviour
{
    public bool onEnable = false;
    public GuiList.ItemType itemType;
    public AttributeDefinition[] attributes;
    public int itemLevel;
    public GuiList.WeaponType weaponType;
    public int amount = -1;

    void OnEnable()
    {
        if (onEnable)
            SetLoot();
    }

    public void SetLoot()
    {
        ZombieManager.GetInstance().lootManager.SetLoot(LootManager.ForgeItem(itemType, itemLevel, attributes, weaponType, GuiList.AmmunitionType.none, amount));
    }
}
