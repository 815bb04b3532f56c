/*
 * Serializable pairing of a button state with the UI button it drives.
 */
using System;
using UnityEngine;

[Serializable]
public class PageState
{
	public SD_ButtonState State;
	public UIButton Button;
}
