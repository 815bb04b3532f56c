/*
 * Pairs one BookStates value with the Page that BookSide shows for it.
 */
using System;
using UnityEngine;

[Serializable]
public class BookState
{
	public BookStates State;
	public Page Object;
}
