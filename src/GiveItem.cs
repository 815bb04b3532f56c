/*
 * Adds one forged item to the party inventory, either when the object is enabled with onEnable set
 * or when DoItem is called directly.
 */
using UnityEngine;
using System.Security.Cryptography;

public class GiveItem : MonoBehaviour
{
	public bool onEnable;
	public GuiList.ItemType itemType;
    public AttributeDefinition[] attributes;
    public GuiList.WeaponType weaponType;
    public GuiList.AmmunitionType ammoType;
	/// <summary>
	/// Level and amount are passed to ForgeItem unchanged, including the -1 default.
	/// </summary>
	public int itemLevel = -1;
    public int amount = -1;

	void OnEnable ()
	{
		if (onEnable)
		{
			DoItem();
		}
	}

	public void DoItem()
	{
        ZombieManager.GetInstance().partyManager.AddItem(LootManager.ForgeItem(itemType, itemLevel, attributes, weaponType, ammoType, amount), true, false);
	}
}
