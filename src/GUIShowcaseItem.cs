using UnityEngine;

/// <summary>
/// Shows one item with its sprite and name (loot after a fight, carousel entries).
/// </summary>
public class GUIShowcaseItem : MonoBehaviour
{
	public Item mItem;
	public UISprite mSprite;
	public UILabel mName;

	public void SetItem(Item pItem)
	{
		mItem = pItem;
		if (mSprite != null)
		{
			mSprite.gameObject.SetActive(pItem != null);
			if (pItem != null)
				mSprite.spriteName = pItem.GetSpriteName();
		}
		if (mName != null)
		{
			mName.text = pItem != null ? pItem.GetName() : string.Empty;
		}
	}
}
