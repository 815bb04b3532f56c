// Stand-in for NGUI's UIScrollView: moves its content inside the clipped region of its panel.
// Moving by d shifts this transform by d and the panel's clipOffset by -d, so in the panel's
// space the content stays put and the visible region slides over it.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }

	const float PixelsPerScrollUnit = 100f;

	public Movement movement = Movement.Vertical;
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	public UIProgressBar verticalScrollBar;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	/// <summary>Bounds of the content in the panel's space.</summary>
	public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

	/// <summary>Bounds are measured on each read, so there is no cached value to drop.</summary>
	public void InvalidateBounds() { }

	bool canMoveHorizontally { get { return movement != Movement.Vertical; } }
	bool canMoveVertically { get { return movement != Movement.Horizontal; } }

	public bool shouldMoveHorizontally { get { return canMoveHorizontally && bounds.size.x > panel.width + 0.001f; } }
	public bool shouldMoveVertically { get { return canMoveVertically && bounds.size.y > panel.height + 0.001f; } }

	internal void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
	}

	/// <summary>Moves by a world-space amount.</summary>
	public void MoveAbsolute(Vector3 absolute)
	{
		MoveRelative(NGUIMath.VectorBetween(null, transform, absolute));
	}

	/// <summary>Scrolls as a mouse wheel does: a positive delta shows what lies above (or left).</summary>
	public void Scroll(float delta)
	{
		if (shouldMoveVertically) MoveRelative(new Vector3(0f, -delta * PixelsPerScrollUnit, 0f));
		else if (shouldMoveHorizontally) MoveRelative(new Vector3(delta * PixelsPerScrollUnit, 0f, 0f));
		else return;
		MoveRelative(Restrict(false));
	}

	/// <summary>Puts the content's contentPivot corner on the same corner of the visible region.</summary>
	public void ResetPosition()
	{
		MoveRelative(Restrict(true));
	}

	/// <summary>The move that keeps the region inside larger content, or aligns smaller content (all content when align) by contentPivot.</summary>
	Vector3 Restrict(bool align)
	{
		Bounds b = bounds;
		Vector3[] c = panel.localCorners;
		int col = (int)contentPivot % 3, row = (int)contentPivot / 3;
		float dx = align || canMoveHorizontally ? Axis(c[0].x, c[2].x, b.min.x, b.max.x, col, align) : 0f;
		float dy = align || canMoveVertically ? Axis(c[0].y, c[2].y, b.min.y, b.max.y, 2 - row, align) : 0f;
		return new Vector3(dx, dy, 0f);
	}

	/// <summary>side 0 aligns the low edges, 1 the centres, 2 the high edges.</summary>
	static float Axis(float r0, float r1, float b0, float b1, int side, bool align)
	{
		if (!align && b1 - b0 > r1 - r0)
		{
			if (r0 < b0) return r0 - b0;
			if (r1 > b1) return r1 - b1;
			return 0f;
		}
		if (side == 0) return r0 - b0;
		if (side == 2) return r1 - b1;
		return (r0 + r1) * 0.5f - (b0 + b1) * 0.5f;
	}
}
