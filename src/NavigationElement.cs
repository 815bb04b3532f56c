using UnityEngine;

/// <summary>
/// Navigation layers of the pad control (the layer of a UIKeyNavigation), opened and closed
/// through JoystickManager.OpenLayer and CloseLayer.
/// </summary>
public class NavigationElement
{
	public static class LayerID
	{
		public const int Settings = 10;
	}
}
