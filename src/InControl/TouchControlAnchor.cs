/*
 * Nine anchor points for touch controls, numbered column by column: left 0 to 2, center 3 to 5,
 * right 6 to 8.
 */
namespace InControl
{
	public enum TouchControlAnchor
	{
		TopLeft      = 0,
		CenterLeft   = 1,
		BottomLeft   = 2,
		TopCenter    = 3,
		Center       = 4,
		BottomCenter = 5,
		TopRight     = 6,
		CenterRight  = 7,
		BottomRight  = 8
	}
}
