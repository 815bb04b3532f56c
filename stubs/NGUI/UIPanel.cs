// Stand-in for NGUI's UIPanel: groups widgets and fades them with its alpha. A panel with a
// clipSize shows only that region, centred on clipOffset (which a scroll view moves); without
// one it shows the whole screen.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	public Vector2 clipSize;
	public Vector2 clipOffset;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	public float width { get { return clipSize.x > 0f ? clipSize.x : Screen.width; } }
	public float height { get { return clipSize.y > 0f ? clipSize.y : Screen.height; } }

	/// <summary>The visible region in the panel's space: bottom-left, top-left, top-right, bottom-right.</summary>
	public Vector3[] localCorners
	{
		get
		{
			float x0 = clipOffset.x - width * 0.5f, x1 = clipOffset.x + width * 0.5f;
			float y0 = clipOffset.y - height * 0.5f, y1 = clipOffset.y + height * 0.5f;
			return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	/// <summary>Moves the target by the least amount that puts its widgets inside the visible region.</summary>
	public void ConstrainTargetToBounds(Transform target, bool immediate)
	{
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, target);
		Vector3[] c = localCorners;
		Vector3 offset = new Vector3(ConstrainAxis(b.min.x, b.max.x, c[0].x, c[2].x), ConstrainAxis(b.min.y, b.max.y, c[0].y, c[2].y), 0f);
		target.localPosition += NGUIMath.VectorBetween(transform, target.parent, offset);
	}

	static float ConstrainAxis(float min, float max, float areaMin, float areaMax)
	{
		if (max - min > areaMax - areaMin) return (areaMin + areaMax) * 0.5f - (min + max) * 0.5f;
		if (min < areaMin) return areaMin - min;
		if (max > areaMax) return areaMax - max;
		return 0f;
	}
}
