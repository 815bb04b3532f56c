/*
 * Forwards this arrow's press and release to the scroll manager, and disabling the arrow counts as
 * a release so scrolling stops.
 */
using UnityEngine;

public class GuiScrollIndicator : MonoBehaviour 
{
	public ScrollDir direction;
	public GuiMobileScroll manager;

	public enum ScrollDir
	{
		Up,
		Down
	}

	private void OnPress(bool isDown)
	{
		manager.GetPress(isDown , direction);
	}

	private void OnDisable()
	{
		OnPress(false);
	}
}
