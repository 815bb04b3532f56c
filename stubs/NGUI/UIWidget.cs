// Stand-in for NGUI's UIWidget: a rectangle of width x height around its pivot, with a colour and
// alpha. Nothing is drawn; the rectangle gives the bounds that scroll views, panels and grids use.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int width = 100;
	public int height = 100;

	public override float alpha { get { return color.a; } set { color.a = Mathf.Clamp01(value); } }

	public Vector2 localSize { get { return new Vector2(width, height); } }

	/// <summary>Offset of the bottom-left corner from the pivot, in local units.</summary>
	internal static Vector2 PivotOffset(Pivot p, float w, float h)
	{
		int col = (int)p % 3, row = (int)p / 3;
		return new Vector2(-w * 0.5f * col, -h + h * 0.5f * row);
	}

	/// <summary>The corners in local space: bottom-left, top-left, top-right, bottom-right.</summary>
	internal Vector3[] localCorners
	{
		get
		{
			Vector2 o = PivotOffset(pivot, width, height);
			return new Vector3[] {
				new Vector3(o.x, o.y), new Vector3(o.x, o.y + height),
				new Vector3(o.x + width, o.y + height), new Vector3(o.x + width, o.y) };
		}
	}
}
