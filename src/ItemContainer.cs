using UnityEngine;
using GuiList;
using System.Collections.Generic;

public class ItemContainer
{
	public ItemType type;
	public string name = null;
	public int quality;
	public int level = -1;
	public List<float> attrib;
	public WeaponType wtype;
	public AmmunitionType ammoType;
	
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
}
