using UnityEngine;

/// <summary>
/// The right side of the Book: the party and medical inventories, jobs, quests, achievements, the
/// active and passive skills and the fight pages.
/// </summary>
public class RightSide : BookSide
{
	public delegate bool Leave(BookStates newState, bool manually);

	/// <summary>
	/// Leaves the page shown through the given change and reports that the Book may go on.
	/// </summary>
	public bool TryLeave(Leave leave, BookStates newState)
	{
		leave(newState, true);
		return true;
	}

	// the tabs of the right side's pages
	public void ShowCampInventory()
	{
		ChangeState(BookStates.CampInventory, true);
		EnterFirstBereich();
	}

	public void ShowMedInventory()
	{
		ChangeState(BookStates.MedInventory, true);
		EnterFirstBereich();
	}

	public void ShowJobs()
	{
		ChangeState(BookStates.Jobs, true);
		EnterFirstBereich();
	}

	// the tabs of the fight pages
	public void ShowPrefight()
	{
		ChangeState(BookStates.Prefight, true);
		EnterFirstBereich();
	}

	public void ShowPostfight()
	{
		ChangeState(BookStates.Postfight, true);
		EnterFirstBereich();
	}

	public void ShowMiddleFight()
	{
		ChangeState(BookStates.MiddleFight, true);
		EnterFirstBereich();
	}

	public void ShowFight()
	{
		ChangeState(BookStates.Fight, true);
		EnterFirstBereich();
	}

	public void ShowQuests()
	{
		ChangeState(BookStates.Quests, true);
	}

	public void ShowAchievements()
	{
		ChangeState(BookStates.Achievements, true);
	}

	public void ShowActiveSkills()
	{
		ChangeState(BookStates.ActiveSkills, true);
		EnterFirstBereich();
	}

	public void ShowPassiveSkills()
	{
		ChangeState(BookStates.PassiveSkills, true);
		EnterFirstBereich();
	}

	public void HighlightItem(ItemContainer ic)
	{
		foreach (BookState bs in states)
		{
			if (bs.Object is GuiPartyInventory)
			{
				((GuiPartyInventory)bs.Object).HighlightItem(ic);
			}
			else if (bs.Object is GuiMedInventory)
			{
				((GuiMedInventory)bs.Object).HighlightItem(ic);
			}
		}
	}

	public void BanItem(ItemContainer ic)
	{
		foreach (BookState bs in states)
		{
			if (bs.Object is GuiPartyInventory)
			{
				((GuiPartyInventory)bs.Object).BanItem(ic);
			}
		}
	}

	/// <summary>
	/// In pad mode, hovers the first selection area (or else the first key-navigable element) of
	/// the page shown.
	/// </summary>
	public void SelectFirstElement()
	{
		if (JoystickManager.Instance == null || !JoystickManager.IsControllerUsed() || activeState == null || activeState.Object == null)
		{
			return;
		}
		SelektierungsBereich bereich = activeState.Object.GetComponentInChildren<SelektierungsBereich>();
		if (bereich != null)
		{
			JoystickManager.Instance.HoverOn(bereich.gameObject);
			return;
		}
		UIKeyNavigation nav = activeState.Object.GetComponentInChildren<UIKeyNavigation>();
		if (nav != null)
		{
			JoystickManager.Instance.HoverOn(nav.gameObject);
		}
	}
}
