// Stand-in for NGUI's NGUIMath: the bounds that the widgets under a transform cover. UI objects
// are taken as unrotated: a point moves to its parent's space by localScale and localPosition.
using UnityEngine;

public static class NGUIMath
{
	/// <summary>Bounds of the active widgets under t (t included), in world space.</summary>
	public static Bounds CalculateAbsoluteWidgetBounds(Transform t)
	{
		return CalculateRelativeWidgetBounds(null, t);
	}

	/// <summary>Bounds of the active widgets under content, in the space of relativeTo (null: world).</summary>
	internal static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		bool any = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			foreach (Vector3 c in w.localCorners)
			{
				Vector3 p = FromWorld(relativeTo, ToWorld(w.transform, c));
				if (!any) { min = max = p; any = true; continue; }
				min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
				max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
			}
		}
		if (!any) return new Bounds(FromWorld(relativeTo, ToWorld(content, Vector3.zero)), Vector3.zero);
		return new Bounds((min + max) * 0.5f, max - min);
	}

	internal static Vector3 ToWorld(Transform t, Vector3 p)
	{
		for (; t != null; t = t.parent) p = Scale(p, t.localScale, false) + t.localPosition;
		return p;
	}

	internal static Vector3 FromWorld(Transform t, Vector3 p)
	{
		if (t == null) return p;
		return Scale(FromWorld(t.parent, p) - t.localPosition, t.localScale, true);
	}

	/// <summary>A vector given in the space of from, expressed in the space of to.</summary>
	internal static Vector3 VectorBetween(Transform from, Transform to, Vector3 v)
	{
		return FromWorld(to, ToWorld(from, v)) - FromWorld(to, ToWorld(from, Vector3.zero));
	}

	static Vector3 Scale(Vector3 p, Vector3 s, bool divide)
	{
		if (!divide) return new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
		return new Vector3(s.x != 0f ? p.x / s.x : 0f, s.y != 0f ? p.y / s.y : 0f, s.z != 0f ? p.z / s.z : 0f);
	}
}
