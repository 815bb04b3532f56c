using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The item list of the inventory screen: one GUIShowcaseItem per party item of the chosen type
/// (all items for ItemType.none), for the member in mPlayerToShow.
/// </summary>
public class GUIInventoryOrganizer : MonoBehaviour
{
	public Combatant mPlayerToShow;
	public UIGrid mGrid;
	public GameObject mItemPrefab;
	private List<GUIShowcaseItem> mShown = new List<GUIShowcaseItem>();

	public void ShowItemsFor(PartyManager pParty, GuiList.ItemType pType, Item pSelected)
	{
		List<Item> items = new List<Item>();
		foreach (Item i in pParty.GetAllItems())
		{
			if (pType == GuiList.ItemType.none || i.getItemType() == pType)
				items.Add(i);
		}

		while (mShown.Count < items.Count)
			mShown.Add(NGUITools.AddChild(mGrid.gameObject, mItemPrefab).GetComponent<GUIShowcaseItem>());

		for (int k = 0; k < mShown.Count; k++)
		{
			mShown[k].gameObject.SetActive(k < items.Count);
			if (k < items.Count)
				mShown[k].SetItem(items[k]);
		}
		mGrid.Reposition();
	}
}
