/*
 * Shows the shared tooltip with the party's current threat level for the set Race as its only
 * substitution value, reusing the base caller's keys and offset.
 */
using UnityEngine;
using System.Collections.Generic;


public class GuiTooltipCallerThreat : GuiTooltipCaller
{
	#region Variables
	public Race threat;
	#endregion


	#region Methods
	public override void ActivateTooltip()
	{
		GuiTooltip tooltip = GuiTooltip.Instance;
		string h = headlineLocaKey;
		string t = textLocaKey;
		Vector3 p = this.transform.position;
		Vector3 o = this.offset;
		List<string> s = new List<string>();
		// The level is turned into a string by appending an empty string.
		s.Add(ZombieManager.GetInstance().partyManager.GetThreatLevel(threat) + "");
		string state = string.Empty;
		tooltip.ActivateTooltip(h, t, p, o, s, state);
	}
	#endregion
}
