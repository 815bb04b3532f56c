/// <summary>
/// Navigation layer of the question dialog: above the popups (4), the settings (10) and the
/// language popup (15), so a question always takes the pad.
/// </summary>
public static class Layer
{
	public const int GuiQuestion = 20;
}
