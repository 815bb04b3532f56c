// Stand-in for NGUI's UIKeyNavigation: marks an object that pad or key navigation may move to.
// The enabled ones are kept in a static list; layer groups them, startsSelected picks the first.
using System.Collections.Generic;
using UnityEngine;

public class UIKeyNavigation : MonoBehaviour
{
	public static List<UIKeyNavigation> list = new List<UIKeyNavigation>();

	public int layer;
	public bool startsSelected;

	void OnEnable() { list.Add(this); }

	void OnDisable() { list.Remove(this); }
}
