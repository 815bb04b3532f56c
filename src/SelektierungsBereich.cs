using UnityEngine;

/// <summary>
/// A selection area for pad control. Outside it, the pad moves between areas (each carries its own
/// UIKeyNavigation); a click on an area enters it, and then only the key-navigable elements inside
/// it stay enabled, with SelectedOnClick (or the first of them) hovered. Back leaves it again
/// through ResetSelection. letzerBereich is the area entered last.
/// </summary>
public class SelektierungsBereich : MonoBehaviour
{
	public static SelektierungsBereich letzerBereich;

	private GameObject selectedOnClick;
	private bool areaActive;

	/// <summary>
	/// The element hovered when the area is entered.
	/// </summary>
	public GameObject SelectedOnClick
	{
		get { return selectedOnClick; }
		set { selectedOnClick = value; }
	}

	public bool AreaActive
	{
		get { return areaActive; }
	}

	void OnClick()
	{
		if (JoystickManager.IsControllerUsed() && !areaActive)
		{
			EnterSelectionMode();
		}
	}

	public void EnterSelectionMode()
	{
		if (letzerBereich != null && letzerBereich != this && letzerBereich.areaActive)
		{
			letzerBereich.ExitSelectionMode(false);
		}

		letzerBereich = this;
		areaActive = true;
		JoystickManager.bereichAktiv = true;

		UpdateSelektierunsgbereiche();

		GameObject first = selectedOnClick;
		if (first == null || !first.activeInHierarchy)
		{
			first = null;
			foreach (UIKeyNavigation nav in GetComponentsInChildren<UIKeyNavigation>())
			{
				if (nav.gameObject != gameObject)
				{
					first = nav.gameObject;
					break;
				}
			}
		}
		if (first != null)
		{
			JoystickManager.Instance.HoverOn(first);
		}
	}

	/// <summary>
	/// Leaves the area; forget also drops it as the last area (as on a switch to mouse control).
	/// </summary>
	public void ExitSelectionMode(bool forget)
	{
		if (areaActive)
		{
			areaActive = false;
			if (letzerBereich == this)
			{
				JoystickManager.bereichAktiv = false;
			}
			UpdateSelektierunsgbereiche();
		}
		if (forget && letzerBereich == this)
		{
			letzerBereich = null;
			JoystickManager.bereichAktiv = false;
		}
	}

	/// <summary>
	/// Leaves the active area. hover puts the pad back on that area; update re-applies the
	/// navigation of every area.
	/// </summary>
	public static void ResetSelection(bool hover, bool update)
	{
		SelektierungsBereich last = letzerBereich;
		if (last != null && last.areaActive)
		{
			last.ExitSelectionMode(false);
		}
		JoystickManager.bereichAktiv = false;

		if (update)
		{
			foreach (SelektierungsBereich b in FindObjectsOfType<SelektierungsBereich>())
			{
				b.UpdateSelektierunsgbereiche();
			}
		}
		if (hover && last != null && JoystickManager.Instance != null)
		{
			JoystickManager.Instance.HoverOn(last.gameObject);
		}
	}

	/// <summary>
	/// The area's own navigation is usable while it is not entered; its elements only while it is.
	/// </summary>
	public void UpdateSelektierunsgbereiche()
	{
		UIKeyNavigation own = GetComponent<UIKeyNavigation>();
		if (own != null)
		{
			if (areaActive)
			{
				own.enabled = false;
			}
			else
			{
				JoystickManager.TryEnableKeyNav(own);
			}
		}
		UpdateChildNavigation();
	}

	/// <summary>
	/// Re-applies the state of the elements inside the area, e.g. after a list was rebuilt.
	/// </summary>
	public void UpdateChildNavigation()
	{
		foreach (UIKeyNavigation nav in GetComponentsInChildren<UIKeyNavigation>())
		{
			if (nav.gameObject == gameObject)
			{
				continue;
			}
			if (areaActive)
			{
				JoystickManager.TryEnableKeyNav(nav);
			}
			else
			{
				nav.enabled = false;
			}
		}
	}

	/// <summary>
	/// True for a navigable element inside the area (not the area itself).
	/// </summary>
	public bool Contains(UIKeyNavigation nav)
	{
		if (nav == null || nav.gameObject == gameObject)
		{
			return false;
		}
		for (Transform t = nav.transform.parent; t != null; t = t.parent)
		{
			if (t == transform)
			{
				return true;
			}
		}
		return false;
	}
}
