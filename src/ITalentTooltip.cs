/// <summary>
/// Contract for showing the tooltip of a skill, given by number, at a level.
/// </summary>
public interface ITalentTooltip
{
	void SkillTooltipp(int skillnumber, int lvl);
}
