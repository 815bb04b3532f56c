/*
 * Serializable pairing of a book state with the button that opens it.
 */
using System;
using UnityEngine;

[Serializable]
public class BookNav
{
	public BookStates State;
	public UIButton Button;
}
