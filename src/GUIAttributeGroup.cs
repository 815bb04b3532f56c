using UnityEngine;

/// <summary>
/// The attribute list of the inventory screen: each GUIAttribute shows the player's value and the
/// change that equipping the given item would bring against the item worn in that slot.
/// </summary>
public class GUIAttributeGroup : MonoBehaviour
{
	public GUIAttribute[] mAttributes = new GUIAttribute[0];
	private Combatant mPlayer;

	public void SetPlayer(Combatant pPlayer)
	{
		mPlayer = pPlayer;
		DisplayAttributes(null);
	}

	public void DisplayAttributes(Item pItem)
	{
		if (mPlayer == null)
			return;
		Gear gear = pItem as Gear;
		Gear worn = gear != null && mPlayer.mEquipment != null ? mPlayer.mEquipment.GetSlot(gear.getItemType()) : null;
		foreach (GUIAttribute a in mAttributes)
		{
			a.SetAttribute(a.Attribute);
			float diff = 0;
			if (gear != null)
			{
				diff = (float)gear.GetAttributeAmount(a.Attribute);
				if (worn != null)
					diff -= (float)worn.GetAttributeAmount(a.Attribute);
			}
			a.SetValues(mPlayer.GetAttribute(a.Attribute), diff);
		}
	}
}
