// Stand-in for NGUI's UILabel: a widget holding a text, its font size and effect style.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }

	public string text = "";
	public int fontSize = 16;
	public Effect effectStyle = Effect.None;

	/// <summary>Makes NGUIText measure with this label's font settings.</summary>
	public void UpdateNGUIText()
	{
		NGUIText.fontSize = fontSize;
	}
}
