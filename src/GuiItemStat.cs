/*
 * Fills one stat row, a sprite child plus a label child, from a gear attribute or from a free
 * effect, and hides the row when there is nothing to show. Damage ranges get a melee or generic
 * damage icon and a "min - max" text, while other attributes use their enum name as the sprite
 * name.
 */
using UnityEngine;

public class GuiItemStat : MonoBehaviour 
{
	public void SetStat(BaseAttribute attribute, Gear item)
	{
		// The row is hidden for Attribute.None or when either child is missing, so the lookups
		// below can assume both children exist.
		if(attribute.attrib != GuiList.Attribute.Attrib_None && GetComponentInChildren<UISprite>() != null && GetComponentInChildren<UILabel>() != null)
		{
			gameObject.SetActive(true);
			
			if(attribute is AttributeMinMax)
			{
				if(item is Weapon && ((Weapon)item).weaponType == GuiList.WeaponType.melee)
				{
					GetComponentInChildren<UISprite>().spriteName = "Attrib_Meleedmg";
				}
				else
				{
					GetComponentInChildren<UISprite>().spriteName = "Attrib_Damage";
				}
				
				var a = (AttributeMinMax) attribute;
				GetComponentInChildren<UILabel>().text = a.minValue.ToString() + " - " + a.maxValue.ToString();
			}
			else
			{
				var a = (SD_Attribute) attribute;
								
				if(GetComponentInChildren<UISprite>() != null && a != null)
				{
					GetComponentInChildren<UISprite>().spriteName = a.attrib.ToString();
					
					// These four attributes read as percentages, e.g. a value of 15 shows as
					// "15%".
					if(a.attrib == GuiList.Attribute.Attrib_Block || a.attrib == GuiList.Attribute.Attrib_Crit
					   || a.attrib == GuiList.Attribute.Attrib_ArmorRes || a.attrib == GuiList.Attribute.Attrib_ArmorPhys)
					{
						GetComponentInChildren<UILabel>().text = a.value.ToString() + "%";
					}
					else
					{
						GetComponentInChildren<UILabel>().text = a.value.ToString();	
					}
				}
			}
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
	
	public void SetEffect(string sprite, string text)
	{
		// An empty sprite or text hides the row rather than showing a half-filled entry.
		if(sprite != string.Empty && text != string.Empty)
		{
			gameObject.SetActive(true);
			
			GetComponentInChildren<UISprite>().spriteName = sprite;
			GetComponentInChildren<UILabel>().text = text;
		}
		else
		{
			gameObject.SetActive(false);
		}
	} 
}
