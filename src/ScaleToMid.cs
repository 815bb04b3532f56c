/*
 * Scales an NGUI widget down as it moves away from a fixed horizontal point, using its own local x
 * plus its panel's.
 */
using UnityEngine;

public class ScaleToMid : MonoBehaviour
{
	public UIPanel mPanel;

	public ScaleToMid()
	{
	}

	public void Update()
	{
		if (this.mPanel == null)
		{
			this.mPanel = NGUITools.FindInParents<UIPanel>(base.transform);
		}
		// Distance from x = 470. A combined x of 845 gives 375, so the scale is 1 - 375/1500 =
		// 0.75.
		float offset = (this.mPanel.transform.localPosition.x + base.transform.localPosition.x) - 470f;
		float scale = 1f - Mathf.Abs(offset / 1500f);
		// Clamped to [0.7, 1]. Within 15 units of the centre the scale snaps to exactly 1.
		if (scale < 0.7f)
		{
			scale = 0.7f;
		}
		if (scale > 0.99f)
		{
			scale = 1f;
		}
		base.transform.localScale = new Vector3(scale, scale, 1f);
	}
}
