using System;
using System.Xml.Serialization;

/// <summary>
/// A passive talent of a combatant (Medical, Gear, Body, Guard): its level raises one attribute by
/// basis per level, and events test their chances against it.
/// </summary>
[Serializable]
public class PassiveTalent
{
	public PassiveTalentID id;
	public int level;
	public GuiList.Attribute attribute;
	public float basis = 1;

	public PassiveTalent()
	{
	}

	public PassiveTalent(PassiveTalentID pID, GuiList.Attribute pAttribute)
	{
		id = pID;
		attribute = pAttribute;
	}

	public float GetAttributeBonus(GuiList.Attribute pAttribute)
	{
		if (pAttribute == attribute)
			return basis * level;
		return 0;
	}
}
