/*
 * Describes an item to be forged rather than holding a live item: its type, subtype, quality,
 * level and attributes. Combatant uses it to forge start gear and to build the start summary. Its
 * helpers classify the type and build localisation and sprite keys from the type plus the subtype,
 * quality or level.
 */
using UnityEngine;
using static GuiList;
using System.Collections.Generic;

[System.Serializable]
public class ItemContainer
{
	public ItemType type;
	public string name = null;
	public int quality;
	/// <summary>
	/// A level below 1 counts as unset; CombatantStart replaces it with a level derived from its
	/// owner's level.
	/// </summary>
	public int level = -1;
	public List<AttributeDefinition> attrib = new List<AttributeDefinition>();
	public WeaponType wtype;
	public AmmunitionType ammoType;
	public Consumable.ConsumableType contype;
	
	public string GetItemName()
	{
		if(type == ItemType.weapon)
		{
			return type.ToString() + "_" + wtype.ToString();
		}
		if(type == ItemType.ammunition)
		{
			return type.ToString() + "_" + ammoType.ToString();
		}
		return type.ToString();
	}

	public bool IsGear() { return IsClothing() || IsWeapon(); }
	/// <summary>
	/// Relies on enum order: every type from chest through legs, inclusive, counts as clothing.
	/// </summary>
	public bool IsClothing() { return type == ItemType.clothing || (type >= ItemType.chest && type <= ItemType.legs); }
	public bool IsWeapon() { return type == ItemType.weapon || type == ItemType.weapon_melee || type == ItemType.weapon_ranged; }
	public bool IsConsumable() { return type == ItemType.consumable; }
	public bool IsSyringe() { return type == ItemType.syringe; }
	public bool IsAmmo() { return type == ItemType.ammunition; }
	public bool IsMedicalAmmo() { return type == ItemType.medicalAmmunition; }
	public bool IsTrapAmmo() { return type == ItemType.specialAmmunition; }

	// The localisation key of the item this describes, the same as that item's GetLocaName().
	public string GetLocaName()
	{
		switch(type)
		{
		case ItemType.weapon:
		case ItemType.weapon_melee:
		case ItemType.weapon_ranged:
			return "weapon_" + wtype.ToString();
		case ItemType.ammunition:
			// Unlike GetItemName, this key includes both the weapon type and the ammunition type.
			return "ammunition_" + wtype.ToString() + "_" + ammoType.ToString();
		case ItemType.consumable:
			return type.ToString() + "_" + quality;
		case ItemType.syringe:
			// Quality 1 selects the health key and any other quality the stat key, so quality 1 at
			// level 2 gives "Syringe_Health_2".
			return (quality == 1 ? "Syringe_Health_" : "Syringe_Stat_") + level;
		case ItemType.specialAmmunition:
			return "TrapMun_2";
		case ItemType.medicalAmmunition:
			return "MedicalMun_" + level;
		case ItemType.upgradekit:
			return "upgradekit_" + quality;
		case ItemType.snack:
			return "snack_" + level;
		case ItemType.weaponpiece:
			return "weapon_piece_" + level;
		case ItemType.gearpiece:
			return "gear_piece_" + level;
		case ItemType.ammopiece:
			return "ammo_piece_" + level;
		case ItemType.specialpiece:
			return "special_piece_" + level;
		case ItemType.trapammopiece:
			return "trap_ammo_piece_" + level;
		case ItemType.kitpiece:
			return "kit_piece_" + level;
		}
		return type.ToString();
	}

	public string GetSpriteName()
	{
		if(type == ItemType.syringe)
			return (quality == 1 ? "buff_syringe_health_" : "buff_syringe_stat_") + level;
		return GetLocaName();
	}
}
