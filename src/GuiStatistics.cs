using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Book's statistics page: the game's Stats named in statsToShow, names and values side by
/// side, as the medal upgrade screen shows them.
/// </summary>
public class GuiStatistics : Page
{
	public List<Parameter> statsToShow = new List<Parameter>();
	public UILabel statsLabels;
	public UILabel statsValues;

	public override void UpdateData()
	{
		statsLabels.text = Stats.GetStatReport(statsToShow);
		statsValues.text = Stats.GetStatReportValues(statsToShow);
	}
}
