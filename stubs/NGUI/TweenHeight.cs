// Stand-in for NGUI's TweenHeight: tweens the widget's height from 'from' to 'to'.
using UnityEngine;

public class TweenHeight : UITweener
{
	public int from = 100;
	public int to = 100;

	protected override void OnUpdate(float factor)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.height = Mathf.RoundToInt(from + (to - from) * factor);
	}
}
