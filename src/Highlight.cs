/*
 * Grows a frame by tweenDiff pixels over tweenDuration using NGUI width and height tweens.
 * Animatate either sets them to PingPong so they pulse, or plays them once forward to rest at the
 * enlarged size.
 */
using UnityEngine;

public class Highlight : MonoBehaviour
{
	public TweenHeight height;
	public TweenWidth width;
	public int tweenDiff = 10;
	public float tweenDuration = 0.2f;

	void Start()
	{
		UIWidget widget = GetComponent<UIWidget>();
		// For a 100-wide widget with tweenDiff 10, the width tweens between 100 and 110.
		width.from = (int)widget.width;
		width.to = (int)widget.width + tweenDiff;
		width.duration = tweenDuration;
		height.from = (int)widget.height;
		height.to = (int)widget.height + tweenDiff;
		height.duration = tweenDuration;
		height.enabled = true;
		width.enabled = true;
	}

	/// <summary>
	/// Unlike Start, this leaves the existing durations unchanged.
	/// </summary>
	public void Init(Vector2 size){
		width.from = (int)size.x;
		width.to = (int)size.x + tweenDiff;
		height.from = (int)size.y;
		height.to = (int)size.y + tweenDiff;
		height.enabled = true;
		width.enabled = true;
	}

	public void Animatate(bool active)
	{
		if(active)
		{
			height.style = UITweener.Style.PingPong;
			width.style = UITweener.Style.PingPong;
		}
		else
		{
			height.style = UITweener.Style.Once;
			width.style = UITweener.Style.Once;
			height.PlayForward();
			width.PlayForward();
		}
	}
}
