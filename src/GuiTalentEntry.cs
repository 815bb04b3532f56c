using UnityEngine;

/// <summary>
/// One talent's line on a skill page (GuiActiveSkills, GuiPassiveSkills): its name and level, and
/// a plus button that buys the next level with a free talent point. Hovering the line shows the
/// talent's tooltip with the cost of one level.
/// </summary>
public class GuiTalentEntry : MonoBehaviour
{
	public UILabel label;
	public UIButton plus;
	[HideInInspector]
	public int number;

	public void Increase()
	{
		GetComponentInParent<Page>().SendMessage("IncreaseSkill", number);
	}

	void OnHover(bool isOver)
	{
		if (isOver)
			GetComponentInParent<ITalentTooltip>().SkillTooltipp(number, 1);
	}
}
