using UnityEngine;

/// <summary>
/// A selection area nested in a SelektierungsBereich. While it is entered, the pad's back button
/// first leaves this inner area (ResetSelection) before the outer area is left.
/// </summary>
public class SubSelektierungsBereich : MonoBehaviour
{
	private static SubSelektierungsBereich active;

	void OnClick()
	{
		if (JoystickManager.IsControllerUsed())
		{
			active = this;
			UIKeyNavigation first = null;
			foreach (UIKeyNavigation nav in GetComponentsInChildren<UIKeyNavigation>())
			{
				if (nav.gameObject != gameObject)
				{
					first = nav;
					break;
				}
			}
			if (first != null)
			{
				JoystickManager.Instance.HoverOn(first.gameObject);
			}
		}
	}

	/// <summary>
	/// Leaves the entered inner area and hovers it again. False when none was entered.
	/// </summary>
	public static bool ResetSelection()
	{
		if (active == null)
		{
			return false;
		}
		SubSelektierungsBereich last = active;
		active = null;
		if (last.gameObject.activeInHierarchy)
		{
			JoystickManager.Instance.HoverOn(last.gameObject);
		}
		return true;
	}
}
