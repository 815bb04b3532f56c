using System;
using UnityEngine;

/// <summary>
/// The buttons of one Book page (state) that a call enables, blocks or highlights. Without a button
/// list it stands for all the page's buttons. reset clears the page's blocked buttons first, as
/// Navigation.ShowNavigation does with its blocked list.
/// </summary>
[Serializable]
public class PageButtons
{
	public BookStates state;
	public SD_ButtonState[] buttons = new SD_ButtonState[] { SD_ButtonState.All };
	public bool reset;

	public PageButtons()
	{
	}

	public PageButtons(BookStates pState)
	{
		state = pState;
	}

	public PageButtons(BookStates pState, bool pReset)
	{
		state = pState;
		reset = pReset;
	}

	public PageButtons(BookStates pState, SD_ButtonState[] pButtons)
	{
		state = pState;
		buttons = pButtons;
	}

	public PageButtons(BookStates pState, SD_ButtonState[] pButtons, bool pReset)
	{
		state = pState;
		buttons = pButtons;
		reset = pReset;
	}

	/// <summary>
	/// True when the button is named in the list, or the list holds All.
	/// </summary>
	public bool Contains(SD_ButtonState button)
	{
		if (buttons == null)
			return false;
		foreach (SD_ButtonState b in buttons)
		{
			if (b == button || b == SD_ButtonState.All)
				return true;
		}
		return false;
	}
}
