/*
 * A component whose DoDisplay returns string.Empty for any input text, and which declares an enum
 * with a single none value.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class TextDisplayList : MonoBehaviour
{
	public TextDisplayList()
	{
	}

	public string DoDisplay(string text)
	{
		string empty;
		empty = string.Empty;
		return empty;
	}

	public enum TextNode
	{
		none = 0
	}
}
