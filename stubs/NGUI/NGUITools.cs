// Stand-in for NGUI's NGUITools: adding a child (a copy of a prefab) under a parent, and finding
// a component on an object or its parents.
using UnityEngine;

public static class NGUITools
{
	/// <summary>Instantiates the prefab under parent, keeping the prefab's local position and scale.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		if (parent != null)
		{
			Transform t = go.transform;
			Vector3 pos = prefab.transform.localPosition, scale = prefab.transform.localScale;
			t.parent = parent.transform;
			t.localPosition = pos;
			t.localScale = scale;
		}
		return go;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go != null ? FindInParents<T>(go.transform) : null;
	}

	public static T FindInParents<T>(Transform t) where T : Component
	{
		for (; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}
}
