/*
 * A loot table: each entry of items is drawn with the weight at the same index of chances and is
 * forged through LootManager.ForgeItem. A level range of min and max (both 0 or more) replaces the
 * entry's own level; otherwise the entry's level is used (-1 lets ForgeItem derive it).
 */
using System;
using UnityEngine;

[Serializable]
public class DropChance
{
    public ItemContainer[] items;
    public int[] chances;

    public DropChance() { }

    public Item GetLoot(int min, int max)
    {
        if (items == null || items.Length == 0)
            return null;

        int total = 0;
        for (int i = 0; i < items.Length; i++)
            total += GetChance(i);

        if (total <= 0)
            return null;

        int roll = UnityEngine.Random.Range(0, total);
        int index = 0;
        for (int i = 0; i < items.Length; i++)
        {
            roll -= GetChance(i);
            if (roll < 0)
            {
                index = i;
                break;
            }
        }

        ItemContainer entry = items[index];
        int level = entry.level;
        if (min >= 0 && max >= min)
            level = UnityEngine.Random.Range(min, max + 1);

        return LootManager.ForgeItem(entry.type, level, entry.attrib != null ? entry.attrib.ToArray() : null, entry.wtype, entry.ammoType, entry.quality);
    }

    // Entries without a weight count once.
    private int GetChance(int i)
    {
        if (chances == null || i >= chances.Length)
            return 1;
        return Mathf.Max(0, chances[i]);
    }
}
