using UnityEngine;

/// <summary>
/// A life or mana bar: sliderValue (0..1) scales the bar's foreground sprite along x.
/// </summary>
public class GUIBarHandler : MonoBehaviour
{
	public UISprite mForeground;
	private float mSliderValue;

	public float sliderValue
	{
		get { return mSliderValue; }
		set
		{
			mSliderValue = Mathf.Clamp01(value);
			if (mForeground != null)
				mForeground.transform.localScale = new Vector3(mSliderValue, 1f, 1f);
		}
	}
}
