using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One side of the Book. It holds the pages of the side, each under its BookStates, and shows the
/// page of the current state. ChangeState switches page and moves the matching Navigation tab:
/// the tab of the page that is left becomes usable again and the tab of the new page is disabled.
/// </summary>
public class BookSide : MonoBehaviour
{
	public BookState[] states = new BookState[0];
	public BookStates state = BookStates.None;
	public BookState activeState;

	public BookState ActiveState
	{
		get { return activeState; }
	}

	public virtual bool IsLeftSide()
	{
		return false;
	}

	/// <summary>
	/// Shows the side with the page of its current state (the Book's start-up mode).
	/// </summary>
	public void Activate()
	{
		gameObject.SetActive(true);
		if (activeState != null && activeState.Object != null)
		{
			activeState.Object.Activate();
			activeState.Object.UpdateData();
		}
	}

	/// <summary>
	/// None leaves the side as it is. CloseBook hides the page shown. Another state shows its page
	/// and hides the one before; a state without a page on this side changes nothing.
	/// Returns whether the side now shows the asked state.
	/// </summary>
	public virtual bool ChangeState(BookStates newState, bool manually = false)
	{
		if (newState == BookStates.None)
		{
			return false;
		}

		BookState next = GetState(newState);
		if (next == null && newState != BookStates.CloseBook)
		{
			return false;
		}

		if (activeState != null && activeState != next && activeState.Object != null)
		{
			activeState.Object.Deactivate();
		}

		BookStates oldState = state;
		state = newState;
		activeState = next;

		foreach (Navigation nav in GetNavigations())
		{
			if (oldState != newState && oldState != BookStates.None)
			{
				nav.ActivateNavigationButton(oldState);
			}
			if (next != null)
			{
				nav.DisableNavigation(newState, manually);
			}
		}

		if (next != null && next.Object != null)
		{
			next.Object.Activate();
			next.Object.UpdateData();
		}
		return next != null;
	}

	public virtual void UpdateData()
	{
		if (activeState != null && activeState.Object != null && activeState.Object.gameObject.activeSelf)
		{
			activeState.Object.UpdateData();
		}
	}

	public void SetButtons(List<PageButtons> list)
	{
		foreach (PageButtons pb in list)
		{
			BookState bs = GetState(pb.state);
			if (bs != null && bs.Object != null)
			{
				bs.Object.SetButtons(pb);
			}
		}
	}

	public void BlockButtons(List<PageButtons> list)
	{
		foreach (PageButtons pb in list)
		{
			BookState bs = GetState(pb.state);
			if (bs != null && bs.Object != null)
			{
				bs.Object.BlockButtons(pb);
			}
		}
	}

	public void ResetButtons()
	{
		foreach (BookState bs in states)
		{
			if (bs.Object != null)
			{
				bs.Object.ResetButtons();
			}
		}
	}

	public void Highlight(List<PageButtons> list)
	{
		foreach (PageButtons pb in list)
		{
			BookState bs = GetState(pb.state);
			if (bs != null && bs.Object != null)
			{
				bs.Object.Highlight(pb);
			}
		}
	}

	/// <summary>
	/// Hides the page shown; the next OpenBook chooses the page again.
	/// </summary>
	public void Close()
	{
		if (activeState != null && activeState.Object != null)
		{
			activeState.Object.Deactivate();
		}
		activeState = null;
		state = BookStates.None;
	}

	/// <summary>
	/// In pad mode, enters the first selection area of the given page, or of the page shown.
	/// </summary>
	public void EnterFirstBereich(Page page = null)
	{
		if (JoystickManager.Instance == null || !JoystickManager.IsControllerUsed())
		{
			return;
		}
		if (page == null && activeState != null)
		{
			page = activeState.Object;
		}
		if (page == null)
		{
			return;
		}
		SelektierungsBereich bereich = page.GetComponentInChildren<SelektierungsBereich>();
		if (bereich != null)
		{
			bereich.EnterSelectionMode();
		}
	}

	protected BookState GetState(BookStates s)
	{
		foreach (BookState bs in states)
		{
			if (bs.State == s)
			{
				return bs;
			}
		}
		return null;
	}

	private Navigation[] GetNavigations()
	{
		Book book = GetComponentInParent<Book>();
		if (book == null)
		{
			return new Navigation[0];
		}
		return book.GetComponentsInChildren<Navigation>(true);
	}
}
