using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Book page of the active combatant's passive talents. Points spent while the page is open can be
/// taken back with RevertSkills until the page is left.
/// </summary>
public class GuiPassiveSkills : Page
{
	private Combatant member;
	private int[] savedLevels;
	private int savedPoints;

	public override void Activate()
	{
		base.Activate();
		member = LeftSide.GetActiveCombatant;
		List<PassiveTalent> talents = member.GetPassiveSkills();
		savedLevels = new int[talents.Count];
		for (int i = 0; i < talents.Count; i++)
		{
			savedLevels[i] = talents[i].level;
		}
		savedPoints = member.mFreeTalentPoints;
	}

	/// <summary>
	/// Puts the passive talent levels and free points back to where they stood when the page opened.
	/// </summary>
	public void RevertSkills()
	{
		if (member == null || savedLevels == null)
		{
			return;
		}
		List<PassiveTalent> talents = member.GetPassiveSkills();
		for (int i = 0; i < talents.Count && i < savedLevels.Length; i++)
		{
			talents[i].level = savedLevels[i];
		}
		member.mFreeTalentPoints = savedPoints;
		SkillPointDisplay.UpdateDisplay(member.mFreeTalentPoints);
		Book.UpdateData();
	}
}
