using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One page of the Book (or a menu screen built the same way). It is shown and hidden by its
/// BookSide and owns the buttons at its bottom: each PageState ties an SD_ButtonState to a UIButton.
/// A button is usable while it is enabled and not blocked; a blocked button stays disabled until a
/// reset or an explicit SetButtonNow on it.
/// </summary>
public class Page : MonoBehaviour
{
	public PageState[] buttons = new PageState[0];

	private List<SD_ButtonState> blocked = new List<SD_ButtonState>();

	public virtual void Activate()
	{
		gameObject.SetActive(true);
	}

	public virtual void Deactivate()
	{
		gameObject.SetActive(false);
	}

	public virtual void UpdateData()
	{
	}

	/// <summary>
	/// Asks the player before an action; the answer comes back through Feedback.
	/// </summary>
	public virtual void Question()
	{
	}

	public virtual void Feedback(bool value)
	{
	}

	/// <summary>
	/// Enables exactly the buttons named (all of them for All) that are not blocked, and disables
	/// the others. With reset the blocked buttons are freed first.
	/// </summary>
	public void SetButtons(PageButtons pb)
	{
		if (pb.reset)
		{
			blocked.Clear();
		}
		foreach (PageState ps in buttons)
		{
			if (ps.Button != null)
			{
				ps.Button.isEnabled = pb.Contains(ps.State) && !blocked.Contains(ps.State);
			}
		}
	}

	/// <summary>
	/// Enables the named buttons now and frees them from the blocked list; All enables every button
	/// that is not blocked. The other buttons keep their state.
	/// </summary>
	public void SetButtonNow(PageButtons pb)
	{
		if (pb.reset)
		{
			blocked.Clear();
		}
		bool all = pb.Contains(SD_ButtonState.All);
		foreach (PageState ps in buttons)
		{
			if (ps.Button == null || !pb.Contains(ps.State))
			{
				continue;
			}
			if (!all)
			{
				blocked.Remove(ps.State);
			}
			if (!blocked.Contains(ps.State))
			{
				ps.Button.isEnabled = true;
			}
		}
	}

	/// <summary>
	/// Disables the named buttons now and keeps them blocked.
	/// </summary>
	public void BlockButtonNow(PageButtons pb)
	{
		foreach (PageState ps in buttons)
		{
			if (pb.Contains(ps.State))
			{
				if (!blocked.Contains(ps.State))
				{
					blocked.Add(ps.State);
				}
				if (ps.Button != null)
				{
					ps.Button.isEnabled = false;
				}
			}
		}
	}

	public void BlockButtons(PageButtons pb)
	{
		BlockButtonNow(pb);
	}

	/// <summary>
	/// Disables every button and frees the blocked ones.
	/// </summary>
	public void ResetButtons()
	{
		blocked.Clear();
		foreach (PageState ps in buttons)
		{
			if (ps.Button != null)
			{
				ps.Button.isEnabled = false;
			}
		}
	}

	/// <summary>
	/// True when every named button the page has is enabled and not blocked.
	/// </summary>
	public bool IsButtonUsable(PageButtons pb)
	{
		bool found = false;
		foreach (PageState ps in buttons)
		{
			if (pb.Contains(ps.State))
			{
				found = true;
				if (ps.Button == null || !ps.Button.isEnabled || blocked.Contains(ps.State))
				{
					return false;
				}
			}
		}
		return found;
	}

	public UIButton GetButton(SD_ButtonState state)
	{
		foreach (PageState ps in buttons)
		{
			if (ps.State == state)
			{
				return ps.Button;
			}
		}
		return null;
	}

	/// <summary>
	/// Highlights the named buttons and takes the highlight off the others.
	/// </summary>
	public void Highlight(PageButtons pb)
	{
		foreach (PageState ps in buttons)
		{
			if (ps.Button != null)
			{
				ps.Button.Highlight(pb.Contains(ps.State));
			}
		}
	}
}
