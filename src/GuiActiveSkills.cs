using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Book page of the active combatant's talents: each talent with its level and unlocked skills,
/// the free talent points, and a plus button per talent that spends a point through
/// Combatant.IncreaseTalent. Points spent while the page is open can be taken back with
/// RevertSkills until the page is left.
/// </summary>
public class GuiActiveSkills : Page, ITalentTooltip
{
	public UIGrid grid;
	public UILabel points;
	public GuiTalentTooltipp tooltip;

	private Combatant member;
	private int[] savedLevels;
	private int savedPoints;
	private List<CombatantTalentAB> talents = new List<CombatantTalentAB>();
	private List<GuiTalentEntry> entries = new List<GuiTalentEntry>();

	public override void Activate()
	{
		base.Activate();
		SaveSkills();
	}

	private void SaveSkills()
	{
		member = LeftSide.GetActiveCombatant;
		savedLevels = new int[member.mTalents.Length];
		for (int i = 0; i < member.mTalents.Length; i++)
		{
			savedLevels[i] = member.mTalents[i].mTalentLevel;
		}
		savedPoints = member.mFreeTalentPoints;
	}

	public override void UpdateData()
	{
		if (member != LeftSide.GetActiveCombatant)
		{
			SaveSkills();
		}
		talents.Clear();
		foreach (CombatantTalentAB talent in member.mTalents)
		{
			if (!talent.mTalentID.Contains("[Hidden]"))
				talents.Add(talent);
		}
		for (int i = 0; i < talents.Count; i++)
		{
			if (i >= entries.Count)
				entries.Add(NGUITools.AddChild(grid.gameObject, (GameObject)Resources.Load("TalentEntry")).GetComponent<GuiTalentEntry>());
			string text = Localization.Get(talents[i].mTalentID) + " " + talents[i].mTalentLevel + "/" + GUITalentKnods.MaxTalentLevel;
			foreach (SkillActive skill in talents[i].GetActiveSkillObjects())
				text += "\n  " + Localization.Get(skill.mSkillID);
			entries[i].gameObject.SetActive(true);
			entries[i].number = i;
			entries[i].label.text = text;
			entries[i].plus.isEnabled = member.mFreeTalentPoints > 0 && talents[i].mTalentLevel < GUITalentKnods.MaxTalentLevel;
		}
		for (int i = talents.Count; i < entries.Count; i++)
			entries[i].gameObject.SetActive(false);
		grid.Reposition();
		points.text = string.Format(Localization.Get("Talent_Points"), member.mFreeTalentPoints);
		tooltip.ShowTooltipp((CombatantTalentAB)null);
	}

	/// <summary>
	/// Spends a free talent point on the talent of the given line.
	/// </summary>
	public void IncreaseSkill(int number)
	{
		if (member.mFreeTalentPoints > 0 && member.IncreaseTalent(talents[number]))
		{
			member.mFreeTalentPoints--;
			SkillPointDisplay.UpdateDisplay(member.mFreeTalentPoints);
			Book.UpdateData();
			SkillTooltipp(number, 1);
		}
	}

	public void SkillTooltipp(int skillnumber, int lvl)
	{
		tooltip.ShowTooltipp(talents[skillnumber], lvl);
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
