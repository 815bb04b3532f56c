/*
 * Connects an equipment screen to the inventory list. Each GUIEquipmentSlot receives NGUI's
 * OnClick on its collider and passes its slot type to GUIEquipment. GUIEquipment maps that type to
 * the matching GuiList.ItemType and asks the handler's inventory organizer to list those items for
 * the party manager. SetPlayer separately copies a combatant's equipped items into the per-slot
 * sprites.
 */
using UnityEngine;

/// <summary>
/// The BoxCollider is what the UI raycast hits, so without it the slot never gets OnClick.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class GUIEquipmentSlot : MonoBehaviour
{
	public enum SlotType
	{
		Head,
		Chest,
		Legs,
		Feet,
		Hands,
		Waepon,
		Ammunition,
		Trinket
	}

	/// <summary>
	/// Must be assigned before the first click, since OnClick dereferences it without a check.
	/// </summary>
	public GUIEquipment mEquipment;
	public SlotType mSlotType;
	void OnClick()
	{
		mEquipment.SlotClicked(mSlotType);
	}
}

public class GUIEquipment: MonoBehaviour 
{
	public UISprite mHead;
	public UISprite mChest;
	public UISprite mLegs;
	public UISprite mFeet;
	public UISprite mHands;
	public UISprite mWeapon;
	public UISprite mAmmunition;
	public UISprite mTrinket;
	public GUIHandler mHandler;


	public void SetPlayer( Combatant pPlayer )
	{
		CombatantEquipment lEquipment = pPlayer.mEquipment;
		
		//set up every slot
		if(lEquipment.HeadSlot != null)
		{
			mHead.gameObject.SetActive(true);
			mHead.spriteName = lEquipment.HeadSlot.GetSpriteName();
		}
		else{
			mHead.gameObject.SetActive(false);
		}
		if(lEquipment.ChestSlot != null)
		{
			mChest.gameObject.SetActive(true);
			mChest.spriteName = lEquipment.ChestSlot.GetSpriteName();
		}
		else{
			mChest.gameObject.SetActive(false);
		}
		if(lEquipment.LegsSlot != null)
		{
			mLegs.gameObject.SetActive(true);
			mLegs.spriteName = lEquipment.LegsSlot.GetSpriteName();
		}
		else{
			mLegs.gameObject.SetActive(false);
		}
		if(lEquipment.FootSlot != null)
		{
			mFeet.gameObject.SetActive(true);
			mFeet.spriteName = lEquipment.FootSlot.GetSpriteName();
		}
		else{
			mFeet.gameObject.SetActive(false);
		}
		if(lEquipment.HandsSlot != null)
		{
			mHands.gameObject.SetActive(true);
			mHands.spriteName = lEquipment.HandsSlot.GetSpriteName();
		}
		else{
			mHands.gameObject.SetActive(false);
		}
		if(lEquipment.WeaponSlot != null)
		{
			mWeapon.gameObject.SetActive(true);
			mWeapon.spriteName = lEquipment.WeaponSlot.GetSpriteName();
		}
		else{
			mWeapon.gameObject.SetActive(false);
		}		
		if(lEquipment.AmmoSlot != null)
		{
			mAmmunition.gameObject.SetActive(true);
			mAmmunition.spriteName = lEquipment.AmmoSlot.GetSpriteName();
		}
		else{
			mAmmunition.gameObject.SetActive(false);
		}
		mTrinket.gameObject.SetActive(false);//there are no trinkets atm
	}

	public void SlotClicked(GUIEquipmentSlot.SlotType mSlotType)
	{
		Debug.Log ("Slot clicked: " + mSlotType);
		// Trinket has no case here and reaches the default branch, which opens nothing.
		switch(mSlotType)
		{
		// Each case differs only in the ItemType passed; the party manager and the null third
		// argument are the same for all.
		case GUIEquipmentSlot.SlotType.Ammunition: 
			mHandler.mInvOrganizer.ShowItemsFor(mHandler.mMainManager.partyManager, GuiList.ItemType.ammunition, null);
			break;
		case GUIEquipmentSlot.SlotType.Chest : 
			mHandler.mInvOrganizer.ShowItemsFor(mHandler.mMainManager.partyManager, GuiList.ItemType.chest, null);
			break;
		case GUIEquipmentSlot.SlotType.Feet : 
			mHandler.mInvOrganizer.ShowItemsFor(mHandler.mMainManager.partyManager, GuiList.ItemType.feet, null);
			break;
		case GUIEquipmentSlot.SlotType.Hands: 
			mHandler.mInvOrganizer.ShowItemsFor(mHandler.mMainManager.partyManager, GuiList.ItemType.hands, null);
			break;
		case GUIEquipmentSlot.SlotType.Head: 
			mHandler.mInvOrganizer.ShowItemsFor(mHandler.mMainManager.partyManager, GuiList.ItemType.head, null);
			break;
		case GUIEquipmentSlot.SlotType.Legs: 
			mHandler.mInvOrganizer.ShowItemsFor(mHandler.mMainManager.partyManager, GuiList.ItemType.legs, null);
			break;
		case GUIEquipmentSlot.SlotType.Waepon: 
			mHandler.mInvOrganizer.ShowItemsFor(mHandler.mMainManager.partyManager, GuiList.ItemType.weapon, null);
			break;
		default : break; //should not happen
		}
	}
}
