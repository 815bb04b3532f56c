using UnityEngine;

/// <summary>
/// Text panel of the item chosen in the inventory or the loot: name, description and value.
/// </summary>
public class GUIItemInfo : MonoBehaviour
{
	public UILabel mName;
	public UILabel mDescription;
	public UILabel mValue;

	public void SetItem(Item pItem)
	{
		if (pItem == null)
		{
			mName.text = string.Empty;
			mDescription.text = string.Empty;
			if (mValue != null)
				mValue.text = string.Empty;
			return;
		}
		mName.text = pItem.GetName();
		mDescription.text = pItem.GetDescription();
		if (mValue != null)
			mValue.text = pItem.GetCost().value.ToString();
	}
}
