using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Book's achievements page: every achievement named in achievements, with whether it is
/// reached (Achievements, kept with Progress over all games).
/// </summary>
public class GuiAchievements : Page
{
	public List<string> achievements = new List<string>();
	public UILabel names;
	public UILabel states;

	public override void UpdateData()
	{
		List<Achievement> reached = Achievements.SaveAchieved();
		names.text = string.Empty;
		states.text = string.Empty;
		foreach (string id in achievements)
		{
			names.text += Localization.Get(id) + "\n";
			states.text += Localization.Get(reached.Exists(a => a.id == id) ? "Achievement_Reached" : "Achievement_Open") + "\n";
		}
	}
}
