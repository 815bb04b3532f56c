/*
 * Shows a recipe's name, level text and description on three labels.
 */
using UnityEngine;

public class GuiRecipeTooltipp : MonoBehaviour {

	public UILabel title;
	public UILabel level;
	public UILabel body;
	
	public void SetToolTip(string headlineText, string levelText, string bodyText){
		title.text = headlineText;
		level.text = levelText;
		body.text = bodyText;
	}
}
