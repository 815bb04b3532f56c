// Stand-in for NGUI's UITweener: moves a factor from 0 to 1 (forward) or back (reverse) over
// duration seconds of unscaled time while enabled, hands the factor to the tween to apply, and at
// the end of a Once tween disables itself and runs onFinished. Loop restarts; PingPong turns back.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	public float delay;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	int mDirection = 1;
	float mDelayLeft;

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	public void Play(bool forward)
	{
		mDirection = forward ? 1 : -1;
		mDelayLeft = delay;
		enabled = true;
	}

	/// <summary>Puts the tween back at the start of its current direction.</summary>
	public void ResetToBeginning()
	{
		mFactor = mDirection > 0 ? 0f : 1f;
		mDelayLeft = delay;
		Sample(mFactor);
	}

	void Sample(float factor) { OnUpdate(Mathf.Clamp01(factor)); }

	protected abstract void OnUpdate(float factor);

	void Update()
	{
		float dt = Time.unscaledDeltaTime;
		if (mDelayLeft > 0f) { mDelayLeft -= dt; return; }
		mFactor += duration > 0f ? mDirection * dt / duration : mDirection;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.FloorToInt(mFactor);
			else if (mFactor < 0f) mFactor += Mathf.CeilToInt(-mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 2f - mFactor; mDirection = -1; }
			else if (mFactor < 0f) { mFactor = -mFactor; mDirection = 1; }
		}

		bool done = style == Style.Once && (mFactor >= 1f || mFactor <= 0f);
		mFactor = Mathf.Clamp01(mFactor);
		Sample(mFactor);
		if (done)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}
}
