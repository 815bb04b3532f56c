/*
 * Counts an item as a stack. AddItem fills up to maxAmount and returns the overflow, GetItem takes
 * from the stack or reports a shortfall, and UseItem consumes one unit and drops the stack from
 * the party inventory once it is empty.
 */
using UnityEngine;
using System.Security.Cryptography;
using System;

/// <summary>
/// Item that is held as a stack up to a maximum amount.
/// </summary>
[Serializable]
public class ItemStack : Item
{
    public int currentAmount;
    /// <summary>
    /// A maxAmount of zero or less disables the cap in AddItem.
    /// </summary>
    public int maxAmount = 50;

    public ItemStack()
    {
    }

    public ItemStack(GuiList.ItemType type, int level, int value = 1, int max = 50) : base(type, level)
    {
        currentAmount = value;
        maxAmount = max;
    }

    /// <summary>
    /// Example: 45 of 50 plus 10 gives 55, which is capped to 50, and 5 is returned as overflow.
    /// </summary>
    public int AddItem(int amount)
    {
        currentAmount += amount;
        if (maxAmount > 0 && currentAmount > maxAmount)
        {
            amount = currentAmount - maxAmount;
            currentAmount = maxAmount;
            return amount;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Returns -1 when the stack held more than the request and was reduced. Otherwise it returns
    /// the shortfall and leaves the count unchanged: 3 held with 5 asked returns 2, and 5 held with
    /// 5 asked returns 0.
    /// </summary>
    public int GetItem(int amount = 1)
    {
        if (currentAmount <= amount)
        {
            return amount - currentAmount;
        }
        else
        {
            currentAmount -= amount;
            return -1;
        }
    }

    public override Item UseItem(Combatant combatant)
    {
        // Each use removes one unit; at zero or below the stack leaves the party inventory, and
        // the method always returns null.
        currentAmount--;
        Debug.LogWarning("Current Amount: " + currentAmount);
        if (currentAmount <= 0)
        {
            ZombieManager.GetInstance().partyManager.RemoveItem(this);
        }
        return null;
    }

    public override string GetSpriteName()
    {
        return base.GetSpriteName();
    }


    public override string GetName()
    {
        return base.GetName();
    }

    public override string GetLocaName()
    {
        return base.GetLocaName();
    }
}
