/*
 * Highlights the set item in Book whenever enabled; with dehighlight set, clears the highlight
 * immediately after.
 */
using UnityEngine;


public class ItemHighlighter : MonoBehaviour
{
	#region Variables
	public ItemContainer item;
	public bool dehighlight;
	#endregion


	#region Methods
	void OnEnable()
	{
		Book.HighlightItem(item);
		if (dehighlight)
			Book.HighlightItem(null);
	}
	#endregion
}
