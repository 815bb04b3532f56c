/// <summary>
/// Identifies the three HUD bars: actions, skills and targets.
/// </summary>
public enum HUDBar
{
	Action,
	Skill,
	Target
}
