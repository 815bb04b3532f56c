// Stand-in for NGUI's UISlider: a progress bar the player moves. The arrow keys step it by a
// tenth; the end of a drag or of a key press calls onDragFinished.
using UnityEngine;

public class UISlider : UIProgressBar
{
	void OnKey(KeyCode key)
	{
		if (!enabled) return;
		const float step = 0.1f;
		if (key == KeyCode.LeftArrow || key == KeyCode.DownArrow) value -= step;
		else if (key == KeyCode.RightArrow || key == KeyCode.UpArrow) value += step;
		else return;
		if (onDragFinished != null) onDragFinished();
	}

	void OnDragEnd()
	{
		if (enabled && onDragFinished != null) onDragFinished();
	}
}
