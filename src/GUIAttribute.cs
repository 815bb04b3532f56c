/*
 * Shows one character attribute as an icon, a localized name, a value and a coloured difference.
 * SetAttribute picks the icon sprite and the name text for one attribute. SetValues then writes
 * the number and tints the value and difference labels green for a gain, red for a loss, or white
 * for no change. The Attribute property only reads or writes the stored enum, without updating the
 * icon or the name.
 */
using UnityEngine;

public class GUIAttribute : MonoBehaviour
{
    public GuiList.Attribute mAttribute;
    public UISprite mIcon;
    public UILabel mAttributeDisplay, mDifference, mName;

    public GuiList.Attribute Attribute{
        get{ return mAttribute;}
        set{mAttribute = value;}
    }

    // Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// Each case uses its own sprite name and a localization key that matches the enum member's
    /// name. An enum value with no case still gets stored in mAttribute, but the icon and name keep
    /// whatever they showed before.
    /// </summary>
    public void SetAttribute(GuiList.Attribute pAttribute)
    {
        mAttribute = pAttribute;

        switch(pAttribute)
        {
            case GuiList.Attribute.Attrib_Strength:
                mIcon.spriteName = "strength";
                mName.text = Localization.Get("Attrib_Strength");
                break;
            case GuiList.Attribute.Attrib_Intelligence:
                mIcon.spriteName = "intelligence";
                mName.text = Localization.Get("Attrib_Intelligence");
                break;
            case GuiList.Attribute.Attrib_Perception:
                mIcon.spriteName = "perception";
                mName.text = Localization.Get("Attrib_Perception");
                break;
            case GuiList.Attribute.Attrib_Endurance:
                mIcon.spriteName = "endurance";
                mName.text = Localization.Get("Attrib_Endurance");
                break;
            case GuiList.Attribute.Attrib_Wisdom:
                mIcon.spriteName = "wisdom";
                mName.text = Localization.Get("Attrib_Wisdom");
                break;
            case GuiList.Attribute.Attrib_ArmorPhys:
                mIcon.spriteName = "armorPhys";
                mName.text = Localization.Get("Attrib_ArmorPhys");
                break;
            case GuiList.Attribute.Attrib_ArmorRes:
                mIcon.spriteName = "armorRes";
                mName.text = Localization.Get("Attrib_ArmorRes");
                break;
            case GuiList.Attribute.Attrib_Crit:
                mIcon.spriteName = "crit";
                mName.text = Localization.Get("Attrib_Crit");
                break;
            case GuiList.Attribute.Attrib_Block:
                mIcon.spriteName = "block";
                mName.text = Localization.Get("Attrib_Block");
                break;
            case GuiList.Attribute.Attrib_Damage:
                mIcon.spriteName = "damage";
                mName.text = Localization.Get("Attrib_Damage");
                break;
        }
    }

    /// <summary>
    /// For example, values (12, 3) show "12" in green and "+ 3" in green. Values (12, -2) show "12"
    /// in red and "- 2" in red. Values (12, 0) show "12" in white and hide the difference label.
    /// </summary>
    public void SetValues(float lAttribute, float lDifference)
    {
        // The label is switched on first, because an earlier zero difference may have hidden it.
        mDifference.gameObject.SetActive(true);

        if(lDifference > 0)
        {
                mAttributeDisplay.color = Color.green;
                mDifference.color = Color.green;
        }
        else if(lDifference == 0)
        {
            mDifference.gameObject.SetActive(false);
            mAttributeDisplay.color = Color.white;
        }
        else
        {
            mAttributeDisplay.color = Color.red;
            mDifference.color = Color.red;
        }

        // The difference text is always written without its sign, and the "+ " or "- " prefix is
        // added in front. A zero difference still gets "- 0" here, but the label has already been
        // hidden above.
        mAttributeDisplay.text = ""+lAttribute;
        if(lDifference > 0)
            mDifference.text = "+ "+Mathf.Abs(lDifference);
        else
            mDifference.text = "- "+Mathf.Abs(lDifference);
    }
}
