// Stand-in for NGUI's UIGrid: lays its active children out in cells of cellWidth x cellHeight,
// in a row (Horizontal) or a column (Vertical), wrapping after maxPerLine when that is set.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;

	void Start() { Reposition(); }

	void Update() { if (repositionNow) Reposition(); }

	/// <summary>The active children in layout order.</summary>
	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf) list.Add(t);
		}
		Sort(list);
		return list;
	}

	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		return index >= 0 && index < list.Count ? list[index] : null;
	}

	/// <summary>Orders the children before layout; the plain grid keeps the hierarchy order.</summary>
	protected virtual void Sort(List<Transform> list) { }

	public void Reposition()
	{
		repositionNow = false;
		List<Transform> list = GetChildList();
		for (int i = 0; i < list.Count; i++)
		{
			int along = maxPerLine > 0 ? i % maxPerLine : i;
			int across = maxPerLine > 0 ? i / maxPerLine : 0;
			int x = arrangement == Arrangement.Horizontal ? along : across;
			int y = arrangement == Arrangement.Horizontal ? across : along;
			float z = list[i].localPosition.z;
			list[i].localPosition = new Vector3(x * cellWidth, -y * cellHeight, z);
		}
	}
}
