/*
 * A list of items with a limit. The limit starts at baseLimit and grows by perLevel for each
 * upgrade Level, up to maxLevel upgrades. Adding to a full inventory fails unless forced.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Inventory<T> where T : Item
{
    public List<T> items = new List<T>();
    public int baseLimit;
    public int perLevel;
    public int maxLevel;
    private int level;

    public Inventory()
    {
    }

    public Inventory(int limit, int levelStep, int levels)
    {
        baseLimit = limit;
        perLevel = levelStep;
        maxLevel = levels;
    }

    public int Level
    {
        get { return level; }
        set { level = value; }
    }

    public int Limit
    {
        get { return baseLimit + Math.Max(0, Math.Min(level, maxLevel)) * perLevel; }
    }

    public bool AddItem(T item, bool force = false)
    {
        if (item == null || (!force && items.Count >= Limit))
            return false;

        items.Add(item);
        return true;
    }

    public bool RemoveItem(T item)
    {
        return items.Remove(item);
    }

    // A copy, so callers may remove items while they walk through it.
    public List<Item> GetItemList()
    {
        return new List<Item>(items.ConvertAll(i => (Item)i));
    }

    public IEnumerable<T> GetItems()
    {
        return items;
    }
}
