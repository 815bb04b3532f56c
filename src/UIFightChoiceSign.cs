using UnityEngine;

/// <summary>
/// A sign on the combat HUD that explains a fight choice in the tooltip.
/// </summary>
public class UIFightChoiceSign : MonoBehaviour
{
	public string mTooltipKey;

	public void ActivateTooltip()
	{
		if (GuiTooltip.Instance != null)
			GuiTooltip.Instance.ActivateTooltip(mTooltipKey, mTooltipKey + "_desc", transform.position, Vector3.up);
	}
}
