/*
 * Groups enums shared by items, combat and the GUI; their numeric values are what serialized data
 * and Item's ordering table see.
 */
using UnityEngine;
using System;

public class GuiList : MonoBehaviour
{
    /// <summary>
    /// Values are explicit and not contiguous, so entries must keep their numbers; crafting pieces
    /// and other materials sit below zero.
    /// </summary>
    public enum ItemType
    {
        none=0,
        chest=1,
        head=2,
        feet=3,
        hands=4,
        legs=5,
        gold=7,
        ammunition=8,
		ingredient=9,
		specialAmmunition=10,
		medicalAmmunition=11,
		weapon=101,
		chains=102,
		rings=103,
		weapon_melee = 201,
		weapon_ranged = 202,
		consumable = 203,
		ressource = 204,
		craftingpiece = -1,
		weaponpiece = -2,
		gearpiece = -3,
		ammopiece = -4,
		specialpiece = -5,
		snack = -6,
		clothing = -7, //clothing is outdated, but is still used in serialization!
		syringe = -8,
		trapammopiece = -9,
		upgradekit = -10,
		kitpiece = -11,
    }
	
	public enum WeaponType
	{
		none = 0,
		melee = 1,
		pistol = 2,
		shotgun = 3,
		machinegun = 4
	}

    public enum AmmunitionType
    {
        none =0,
        messing=1,
        stahl=2,
        gold=3,
        feuer=4
    }
	
	/// <summary>
	/// Implicit values count up from Attrib_None = 0, so Attrib_Strength is 1 and Attrib_Damage_Psy
	/// is 11, and inserting an entry shifts every later value.
	/// </summary>
	public enum Attribute{
		Attrib_None = 0,
		Attrib_Strength,
		Attrib_Intelligence,
		Attrib_Perception,
		Attrib_Endurance,
		Attrib_Wisdom,
		Attrib_ArmorPhys,
		Attrib_ArmorRes,
		Attrib_Crit,
		Attrib_Block,
		Attrib_Damage,
		Attrib_Damage_Psy
	}
	
	public enum ButtonFunction
    {
        none=1       
    }

    //sound types for the gui
    public enum GUISound { click, buy, sell , fight , adventure , equip, equipSword , heal , goblin, back, chest, nogold, drink, levelUp}


}
