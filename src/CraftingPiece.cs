/*
 * Item stack type for crafting pieces whose name, localization key and sprite all come from the
 * item level, and which returns no item when used. The XmlInclude attributes let XmlSerializer
 * write and read the listed subclasses wherever a CraftingPiece is declared.
 */
using UnityEngine;
using System;

[Serializable]
[System.Xml.Serialization.XmlInclude(typeof(SpecialPiece))]
[System.Xml.Serialization.XmlInclude(typeof(GearPiece))]
[System.Xml.Serialization.XmlInclude(typeof(AmmoPiece))]
[System.Xml.Serialization.XmlInclude(typeof(WeaponPiece))]
[System.Xml.Serialization.XmlInclude(typeof(TrapAmmoPiece))]
[System.Xml.Serialization.XmlInclude(typeof(KitPiece))]
public class CraftingPiece : ItemStack {

	/// <summary>
	/// Each constructor passes item type, level or quality, amount and 50 to ItemStack; the default
	/// is level 0 with amount 1.
	/// </summary>
	public CraftingPiece () : base(GuiList.ItemType.craftingpiece,0, 1, 50){}
	
	public CraftingPiece (int alevel) : base(GuiList.ItemType.craftingpiece, alevel, 1, 50){
	}

	public CraftingPiece (GuiList.ItemType type, int quality) : base(type, quality, 1, 50){
	}

	public CraftingPiece (GuiList.ItemType type, int quality, int amount) : base(type, quality, amount, 50){
	}

	public virtual int GetQuality(){
		return mItemLevel;
	}
	
	public override string GetName()
	{
		// Level 3, for example, looks up the key crafting_piece_3.
		return Localization.Get("crafting_piece_"+mItemLevel);

	}

    public override string GetLocaName() { return "crafting_piece_" + mItemLevel; }

	public override string GetSpriteName()
	{
        return "crafting_piece_" + mItemLevel;
	}
	
	public override string GetDescription()
	{
		
		return Localization.Get("crafting_piece_desc");
	}
	
	public override Item UseItem(Combatant combatant)
	{
		return null;
	}
}
