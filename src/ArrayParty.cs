/*
 * A serializable wrapper around a fixed three-element Combatant array that exposes an indexer and
 * both length properties over it.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class ArrayParty
{
    public Combatant[] slots = new Combatant[3];

    public Combatant this[int index]
    {
        get { return slots[index]; }
        set { slots[index] = value; }
    }

    public int Length
    {
        get { return slots.Length; }
    }
    public long LongLength
    {
        get { return slots.LongLength; }
    }
}
