// Stand-in for NGUI's UIPlayTween: while enabled, plays the tweens on tweenTarget (this object
// when unset) forward on a click, or forward on hover and back when the hover ends.
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	public enum Trigger { OnClick, OnHover }

	public GameObject tweenTarget;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren;

	void OnClick() { if (enabled && trigger == Trigger.OnClick) Play(true); }

	void OnHover(bool isOver) { if (enabled && trigger == Trigger.OnHover) Play(isOver); }

	void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
		foreach (UITweener tw in tweens) tw.Play(forward);
	}
}
