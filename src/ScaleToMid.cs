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
		float single = (this.mPanel.transform.localPosition.x + base.transform.localPosition.x) - 470f;
		float single1 = 1f - Mathf.Abs(single / 1500f);
		// Clamped to [0.7, 1]. Within 15 units of the centre the scale snaps to exactly 1.
		if (single1 < 0.7f)
		{
			single1 = 0.7f;
		}
		if (single1 > 0.99f)
		{
			single1 = 1f;
		}
		base.transform.localScale = new Vector3(single1, single1, 1f);
	}
}
