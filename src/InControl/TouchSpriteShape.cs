/*
 * Shape of a touch control sprite: an oval or a rectangle.
 */
namespace InControl
{
	public enum TouchSpriteShape
	{
		Oval,
		Rectangle
	}
}
