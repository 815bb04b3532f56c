using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Book page of the active combatant's talents. Points spent while the page is open can be taken
/// back with RevertSkills until the page is left.
/// </summary>
public class GuiActiveSkills : Page
{
	private Combatant member;
	private int[] savedLevels;
	private int savedPoints;

	public override void Activate()
	{
		base.Activate();
		member = LeftSide.GetActiveCombatant;
		savedLevels = new int[member.mTalents.Length];
		for (int i = 0; i < member.mTalents.Length; i++)
		{
			savedLevels[i] = member.mTalents[i].mTalentLevel;
		}
		savedPoints = member.mFreeTalentPoints;
	}

	/// <summary>
	/// Puts the talent levels and free points back to where they stood when the page opened.
	/// </summary>
	public void RevertSkills()
	{
		if (member == null || savedLevels == null)
		{
			return;
		}
		for (int i = 0; i < member.mTalents.Length && i < savedLevels.Length; i++)
		{
			member.mTalents[i].mTalentLevel = savedLevels[i];
		}
		member.mFreeTalentPoints = savedPoints;
		SkillPointDisplay.UpdateDisplay(member.mFreeTalentPoints);
		Book.UpdateData();
	}
}
