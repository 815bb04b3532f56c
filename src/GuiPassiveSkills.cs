using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Book page of the active combatant's passive talents: each with its level, the free talent
/// points, and a plus button per talent that spends a point on the next level (at most 10).
/// Points spent while the page is open can be taken back with RevertSkills until the page is left.
/// </summary>
public class GuiPassiveSkills : Page, ITalentTooltip
{
	public UIGrid grid;
	public UILabel points;
	public GuiTalentTooltipp tooltip;

	private Combatant member;
	private int[] savedLevels;
	private int savedPoints;
	private List<GuiTalentEntry> entries = new List<GuiTalentEntry>();

	public override void Activate()
	{
		base.Activate();
		SaveSkills();
	}

	private void SaveSkills()
	{
		member = LeftSide.GetActiveCombatant;
		List<PassiveTalent> talents = member.GetPassiveSkills();
		savedLevels = new int[talents.Count];
		for (int i = 0; i < talents.Count; i++)
		{
			savedLevels[i] = talents[i].level;
		}
		savedPoints = member.mFreeTalentPoints;
	}

	public override void UpdateData()
	{
		if (member != LeftSide.GetActiveCombatant)
		{
			SaveSkills();
		}
		List<PassiveTalent> talents = member.GetPassiveSkills();
		for (int i = 0; i < talents.Count; i++)
		{
			if (i >= entries.Count)
				entries.Add(NGUITools.AddChild(grid.gameObject, (GameObject)Resources.Load("TalentEntry")).GetComponent<GuiTalentEntry>());
			entries[i].gameObject.SetActive(true);
			entries[i].number = i;
			entries[i].label.text = Localization.Get(talents[i].id.ToString()) + " " + talents[i].level + "/10";
			entries[i].plus.isEnabled = member.mFreeTalentPoints > 0 && talents[i].level < 10;
		}
		for (int i = talents.Count; i < entries.Count; i++)
			entries[i].gameObject.SetActive(false);
		grid.Reposition();
		points.text = string.Format(Localization.Get("Talent_Points"), member.mFreeTalentPoints);
		tooltip.ShowTooltipp((PassiveTalent)null);
	}

	/// <summary>
	/// Spends a free talent point on the passive talent of the given line.
	/// </summary>
	public void IncreaseSkill(int number)
	{
		PassiveTalent talent = member.GetPassiveSkills()[number];
		if (member.mFreeTalentPoints > 0 && talent.level < 10)
		{
			talent.level++;
			member.mFreeTalentPoints--;
			SkillPointDisplay.UpdateDisplay(member.mFreeTalentPoints);
			Book.UpdateData();
			SkillTooltipp(number, 1);
		}
	}

	public void SkillTooltipp(int skillnumber, int lvl)
	{
		tooltip.ShowTooltipp(member.GetPassiveSkills()[skillnumber], 0, lvl);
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
