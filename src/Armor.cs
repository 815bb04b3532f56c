/*
 * Builds armor gear. The constructor copies any given attributes into a fresh list and then
 * appends one physical-armor attribute whose value is rolled near the item level.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using System;

/// <summary>
/// Sub class defining properties of armor gear types.
/// </summary>
public class Armor : Gear
{
	public Armor()
	{

	}

	public Armor(GuiList.ItemType type, int level, List<BaseAttribute> attrib) : base(type, level, attrib)
	{
        attributes = new List<BaseAttribute>();

        // The integer Range excludes its upper bound, so the roll is level-1 to level+1, then
        // clamped to 1..10; for level 10 the roll of 9..11 yields 9 or 10.
        int rnd = Mathf.Clamp(UnityEngine.Random.Range(level - 1, level + 2), 1, 10);
        if (attrib != null) attributes.AddRange(attrib);
        attributes.Add(new SD_Attribute(GuiList.Attribute.Attrib_ArmorPhys, rnd));
	}

    public override void UpgradeLevel(int amount)
    {
        base.UpgradeLevel(amount);
    }
}
