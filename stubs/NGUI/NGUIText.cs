// Stand-in for NGUI's NGUIText: text metrics with the settings of the last label that called
// UpdateNGUIText. No font is loaded: a narrow glyph is half the font size wide, a CJK glyph a
// full font size; a line is one font size high. Colour and style tags are not printed.
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUIText
{
	public static int fontSize = 16;

	static readonly Regex tags = new Regex(@"\[(?:[0-9a-fA-F]{6}|-|/?[bius]|/?sub|/?sup)\]");

	public static Vector2 CalculatePrintedSize(string text)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		string[] lines = tags.Replace(text, "").Split('\n');
		float widest = 0f;
		foreach (string line in lines)
		{
			float w = 0f;
			foreach (char c in line) w += c >= '\u2E80' ? fontSize : fontSize * 0.5f;
			if (w > widest) widest = w;
		}
		return new Vector2(widest, lines.Length * fontSize);
	}
}
