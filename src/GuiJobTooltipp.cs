/*
 * Writes a job tooltip's title, level and body, then has a child scroll view recompute its bounds
 * so scrolling fits the new text length.
 */
using UnityEngine;

public class GuiJobTooltipp : MonoBehaviour
{
	public UILabel title;
	public UILabel level;
	public UILabel body;
	
	public void SetToolTip(string headlineText , string levelText , string bodyText)
	{
		title.text = headlineText;
		level.text = levelText;
		body.text = bodyText;
		
		if(GetComponentInChildren<UIScrollView>() != null)
		{
			GetComponentInChildren<UIScrollView>().InvalidateBounds();
		}
	}
}
