using System;

/// <summary>
/// Raises one base attribute of the main character by value.
/// </summary>
[Serializable]
public class StatUpgrade : Upgrade
{
    public GuiList.Attribute attribute = GuiList.Attribute.Attrib_None;
    public int value;

    public override void ApplyUpgrade(ZombieCombatant main)
    {
        // A combatant without own base values uses its class values; those are fixed first, so
        // that raising one attribute keeps the others.
        if (main.baseStrength == 0)
        {
            int classBase = (int)(main.mStatsAttribute.mBaseAttrib + main.mStatsAttribute.mAttribInc);
            main.baseStrength = classBase;
            main.baseIntelligence = classBase;
            main.basePerception = classBase;
            main.baseEndurance = classBase;
            main.baseWisdom = classBase;
        }
        switch (attribute)
        {
            case GuiList.Attribute.Attrib_Strength:
                main.baseStrength += value;
                break;
            case GuiList.Attribute.Attrib_Intelligence:
                main.baseIntelligence += value;
                break;
            case GuiList.Attribute.Attrib_Perception:
                main.basePerception += value;
                break;
            case GuiList.Attribute.Attrib_Endurance:
                main.baseEndurance += value;
                break;
            case GuiList.Attribute.Attrib_Wisdom:
                main.baseWisdom += value;
                break;
            case GuiList.Attribute.Attrib_ArmorPhys:
                main.baseArmorPhys += value;
                break;
            case GuiList.Attribute.Attrib_ArmorRes:
                main.baseArmorRes += value;
                break;
        }
    }
}
