/*
 * A predefined attribute for a forged item (set in the inspector or in quest and recipe data).
 * LootManager.CreateAttributes turns each one into an SD_Attribute instead of rolling at random.
 */
using System;

[Serializable]
public class AttributeDefinition
{
    public GuiList.Attribute attribute;
    public int value;

    public AttributeDefinition() { }
}
