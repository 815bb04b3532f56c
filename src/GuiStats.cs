/*
 * Fills a character sheet from a combatant: level, status, current and maximum health, coloured
 * attribute values, and ranged and melee damage ranges. Each attribute goes through SetStatLabel,
 * which wraps the buffed value in an NGUI colour tag chosen by GetColorKey, so buffs read green
 * and debuffs red. Damage ranges add buffed perception to ranged weapon damage and buffed strength
 * to melee damage.
 */
using UnityEngine;


public class GuiStats : MonoBehaviour 
{
	public UILabel level;
	public GameObject status;
	public UILabel health;
	public UILabel maxHealth;
	public UILabel stamina;
	public UILabel strength;
	public UILabel perception;
	public UILabel movement;
	public UILabel inteligence;
	public UILabel ranged;
	public UILabel meleeCrit;
	public UILabel defence;
	public UILabel melee;
	public UILabel block;
	public UILabel resistance;
	


	public void UpdateCombatantStats(ZombieCombatant combatant)
	{
		SetLabel(level, Localization.Get("Label_Stufe") + ": " + combatant.Level.ToString());

		// The status id is a key suffix, e.g. Hungry maps to "hunrig" and reads
		// "Attrib_Status_hunrig".
		var statusId = GetStatusId(combatant.state);

		status.GetComponent<UILabel>().text = Localization.Get("Attrib_Status_" + statusId);
		SetStatusTooltip(combatant.state);

		SetLabel(health, combatant.GetCurrentHPasInt().ToString());

		SetLabel(maxHealth, combatant.CalculateMaxHP(true).ToString());

		float perc = combatant.GetBuffedAttribute(GuiList.Attribute.Attrib_Perception);
		float st = combatant.GetBuffedAttribute(GuiList.Attribute.Attrib_Strength);

		SetStatLabel(stamina, combatant, GuiList.Attribute.Attrib_Endurance);
		SetStatLabel(strength, combatant, GuiList.Attribute.Attrib_Strength);
		SetStatLabel(perception, combatant, GuiList.Attribute.Attrib_Perception);
		// The movement label shows the Wisdom attribute.
		SetStatLabel(movement, combatant, GuiList.Attribute.Attrib_Wisdom);
		SetStatLabel(inteligence, combatant, GuiList.Attribute.Attrib_Intelligence);
		SetStatLabel(meleeCrit, combatant, GuiList.Attribute.Attrib_Crit, true);
		SetStatLabel(defence, combatant, GuiList.Attribute.Attrib_ArmorPhys, true);
		SetStatLabel(block, combatant, GuiList.Attribute.Attrib_Block, true);
		SetStatLabel(resistance, combatant, GuiList.Attribute.Attrib_ArmorRes, true);


		if(combatant.mEquipment.WeaponSlot != null && combatant.mEquipment.WeaponSlot.weaponType != GuiList.WeaponType.none)
		{
			if(combatant.mEquipment.AmmoSlot != null && combatant.mEquipment.AmmoSlot.mItemType != GuiList.ItemType.none)
			{
				// Ammo damage and perception are summed and truncated once, then added to both
				// ends. For example, weapon damage 3 to 5, ammo 2 and perception 1.5 give dmg 3
				// and the text "6 - 8".
				int dmg = (int)(combatant.mEquipment.AmmoSlot.GetAttributeAmount(GuiList.Attribute.Attrib_Damage) + perc);
				SetLabel(ranged, combatant.mEquipment.WeaponSlot.minDamage + dmg  + " - " + (combatant.mEquipment.WeaponSlot.maxDamage  + dmg));
			}
			else
			{
				// Without ammo, perception is added to each end before truncating, so 3 to 5 with
				// perception 1.5 shows "4 - 6".
				SetLabel(ranged, (int)(combatant.mEquipment.WeaponSlot.minDamage + perc)  + " - " 
				         + (int)(combatant.mEquipment.WeaponSlot.maxDamage  + perc));
			}
		}
		else
		{
			SetLabel(ranged , "0");
		}


		if(combatant.mEquipment.Melee != null && combatant.mEquipment.Melee.weaponType != GuiList.WeaponType.none)
		{
			SetLabel(melee, (int)(combatant.mEquipment.Melee.minDamage + st) + " - " + (int)(combatant.mEquipment.Melee.maxDamage + st));
		}
		else
		{
			// With no melee weapon, the truncated buffed strength alone is shown as melee damage.
			SetLabel(melee , ((int)st).ToString());
		}
	}

	/// <summary>
	/// Builds the colour tag, the buffed value, an optional percent sign and the [-] closing tag.
	/// For example, strength 10 buffed to 12 gives "[00FF00]12[-]".
	/// </summary>
	private void SetStatLabel(UILabel label , Combatant c , GuiList.Attribute attrib , bool percent = false)
	{		
		string final = GetColorKey(attrib, c) + c.GetBuffedAttribute(attrib).ToString();

		if(percent)
		{
			final += "%";
		}

		final += "[-]";
		SetLabel(label, final);
	}

	private void SetLabel(UILabel label , string text)
	{
		label.text = text;
	}

	private string GetColorKey(GuiList.Attribute pAttrib , Combatant c)
	{
		// Compares the buffed value against the unbuffed one: higher is green, lower is red, and
		// equal is black.
		if(c.GetBuffedAttribute(pAttrib) > c.GetAttribute(pAttrib))
		{
			return "[00FF00]";
		}
		else if(c.GetBuffedAttribute(pAttrib) < c.GetAttribute(pAttrib))
		{
			return "[FF0000]";
		}

		return "[000000]";
	}
	
	/// <summary>
	/// Points the status GuiTooltipCaller at the headline key "Attrib_Status_&lt;id&gt;" and the
	/// body key "Attrib_Status_&lt;id&gt;_Tooltip", using the same state-to-id mapping as
	/// GetStatusId.
	/// </summary>
	private void SetStatusTooltip(CombatantState state)
	{
		var callerCompnent = status.GetComponent<GuiTooltipCaller>();
		
		string key = string.Empty;
		
		switch(state)
		{
		case CombatantState.None:
			
			key = "ok";
			break;
			
		case CombatantState.Unavailable:
			
			key = "nichtansprechbar";
			break;
			
		case CombatantState.Sad:
			
			key = "traurig";
			break;
			
		case CombatantState.Hungry:
			
			key = "hunrig";
			break;
			
		case CombatantState.Sick:
			
			key = "verletzt";
			break;
			
		case CombatantState.Death:
			
			key = "tod";
			break;
			
		case CombatantState.HasJob:
			
			key = "job";
			break;
			
		default:
			
			key = "ok";
			break;
		}
		
		callerCompnent.headlineLocaKey = "Attrib_Status_" + key;
		callerCompnent.textLocaKey = "Attrib_Status_" + key + "_Tooltip";
	}

    /// <summary>
    /// Maps a combatant state to its localization key suffix. Any state outside the listed cases
    /// falls back to "ok", as None does.
    /// </summary>
    private string GetStatusId(CombatantState state)
    {
        string key = string.Empty;

        switch (state)
        {
            case CombatantState.None:

                key = "ok";
                break;

            case CombatantState.Unavailable:

                key = "nichtansprechbar";
                break;

            case CombatantState.Sad:

                key = "traurig";
                break;

            case CombatantState.Hungry:

                key = "hunrig";
                break;

            case CombatantState.Sick:

                key = "verletzt";
                break;

            case CombatantState.Death:

                key = "tod";
                break;

            case CombatantState.HasJob:

                key = "job";
                break;

            default:

                key = "ok";
                break;
        }

        return key;
    }
}
