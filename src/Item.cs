using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Item
{
	//order of the item types in the inventory list
	private static Dictionary<GuiList.ItemType, int> ordering = new Dictionary<GuiList.ItemType,int>() {
		{GuiList.ItemType.chest, 1},
		{GuiList.ItemType.head, 2},
		{GuiList.ItemType.feet, 3},
		{GuiList.ItemType.hands, 4},
		{GuiList.ItemType.legs, 5},
		{GuiList.ItemType.ammunition, 8},
		{GuiList.ItemType.weapon, 201},
		{GuiList.ItemType.specialAmmunition, 7},
		{GuiList.ItemType.medicalAmmunition, 6},
		{GuiList.ItemType.upgradekit, -3},
		{GuiList.ItemType.weaponpiece, -11},
		{GuiList.ItemType.gearpiece, -12},
		{GuiList.ItemType.ammopiece, -13},
		{GuiList.ItemType.trapammopiece, -14},
		{GuiList.ItemType.specialpiece, -15},
		{GuiList.ItemType.kitpiece, -16},
		{GuiList.ItemType.snack, 18},
		{GuiList.ItemType.syringe, 19},
		{GuiList.ItemType.consumable, 20},
		
	};
	public GuiList.ItemType mItemType;
	public int mItemLevel;
	public string itemID = string.Empty;
	public Item(){}
	
	public Item(GuiList.ItemType type, int level){
		this.mItemType = type;
		this.mItemLevel = level;
	}
	
	//return name of item
	public virtual string GetName() {
		return "Error base Item";
	}
	public virtual string GetShortName() {
		return GetName();
	}
	//returns locaKey of item
	public virtual string GetLocaName() {
		return "Error base Item";
	}
	public virtual string GetDescription() {
		return Localization.Get(GetLocaName()+"_desc");
	}
	
	public GuiList.ItemType getItemType() {
		return this.mItemType;
	}
	public virtual int GetSubType() {
		return 0;
	}
	public virtual string GetSpriteName(){
		return this.mItemType.ToString()+"_"+this.mItemLevel.ToString();
	}
	
	//get buy/sell value, standard formula depends on item level
	public virtual Costs GetCost(){
		return new Costs(Ressource.Mats, Mathf.CeilToInt(mItemLevel*1.25f));
	}
	
	//item usage code (heal, activate skills, force target selection etc...)
	//return new item, if the item turns into something else after use:
	//inventory gets updated, return null if no change in inventory
	public virtual Item UseItem(Combatant combatant){
		return null;
	}
	
	//used for inventory item order
	private static int GetOrder(GuiList.ItemType t)
	{
		if (ordering.ContainsKey(t))
		{
			return ordering[t];
		}
		return 0;
	}
	
	//wrapper for sorting criteria
	public static int Compare(Item a, Item b)
	{
		if (a==null || b==null){
			if (a!=null){
				return 1;
			}
			else{
				return -1;
			}
		} else if (a.mItemType != b.mItemType)
		{
			if (GetOrder(a.mItemType) < GetOrder(b.mItemType))
			{
				return 1;
			}
			return -1;
		} else if (a is Ammunition)
		{
			return CompareAmmunition((Ammunition)a, (Ammunition)b);
		} else if (a is Gear)
		{
			return CompareGear((Gear)a, (Gear)b);
		} else if (a is Consumable)
		{
			return CompareConsumeable((Consumable)a, (Consumable)b);
		}
		return -1;
	}
	
	//track gear numbers, best come first
	public static int CompareGear(Gear a, Gear b)
	{
		if (a is Weapon && b is Weapon)
		{
			return Compare((int)((Weapon)a).weaponType, (int)((Weapon)b).weaponType);
		} else if (a.getItemLevel() == b.getItemLevel())
		{
			return Compare(a.GetQuality(), b.GetQuality());
		} else
		{
			return Compare(a.getItemLevel(), b.getItemLevel());
		}
	}
	
	public static int CompareAmmunition(Ammunition a, Ammunition b){
		if (a.weaponType != b.weaponType)
		{
			return Compare((int)b.weaponType, (int)a.weaponType);
		} else if (a.mAmmoType == b.mAmmoType)
		{
			return Compare(b.Amount, a.Amount);
		}
		else
		{
			return Compare((int)b.mAmmoType, (int)a.mAmmoType);
		}
	}
	
	public static int CompareConsumeable(Consumable a, Consumable b)
	{
		return Compare(a.quality, b.quality);
	}
	
	public static int Compare(int a, int b)
	{
		if (a >= b) return -1;
		return 1;
	}
	
	//helper for better readable code
	int bType<T>(Item a, Item b)
    {
		if (a is T)
        {
			if (b is T)
			{
				return 0;
			}
			return 1;
		}
		else if (b is T)
		{
			return -1;
		}
		return -2;
		
    }
}
