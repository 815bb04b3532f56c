/*
 * Picks the loot table for an opponent's drop and draws from it with -1, -1. Bosses use special
 * loot, loot value 2 uses elite loot, 3 uses event loot, and everything else, including a null
 * opponent, uses normal loot.
 */
using UnityEngine;
using System;

[Serializable]
public class DropCategories
{
    public DropChance normalLoot;
    public DropChance eliteLoot;
    public DropChance specialLoot;
    public DropChance eventLoot;

    public DropCategories() { }

    public Item GetLoot(Encounter opponent)
    {
        // The boss check comes first, so a boss with loot value 2 or 3 still gets special loot.
        if (opponent != null && opponent.mBoss)
        {
            return specialLoot.GetLoot(-1, -1);                       
        }
        else
        {
            if(opponent != null && opponent.lootValue == 2)
                return eliteLoot.GetLoot(-1, -1);            

            else if(opponent != null && opponent.lootValue == 3)
                return eventLoot.GetLoot(-1, -1);
 
            return normalLoot.GetLoot(-1, -1);            
        }
        
    }

    public void DebugDrop()
    {
        // Draws 1000 items from normal loot and logs each sprite name, or an error for a null
        // result.
        for (int i = 0; i < 1000; i++)
        {
            Item temp = normalLoot.GetLoot(-1, -1);
            if (temp != null)
            {
                Debug.Log("Item:" + temp.GetSpriteName());
            }
            else
            {
                Debug.LogError("null!?");
            }
        }
    }
}
