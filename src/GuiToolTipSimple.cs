/*
 * Puts caller-supplied headline and body text straight into the two labels, with no localization
 * and no change to the tooltip's visibility.
 */
using UnityEngine;

//*****************************************************************************
public class GuiToolTipSimple : MonoBehaviour {
	public UILabel		headline;
	public UILabel		body;

	//*************************************************************************
	//
	//	Sets & shows the texts in the tooltip
	//*************************************************************************
	public void SetToolTip(string headlineText, string bodyText)
	{
		headline.text = headlineText;
		body.text = bodyText;
	}
}
