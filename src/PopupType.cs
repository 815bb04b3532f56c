/// <summary>
/// Kind of popup content: an icon or text.
/// </summary>
public enum PopupType
{
	Icon,
	Text
}
