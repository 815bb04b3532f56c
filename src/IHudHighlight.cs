/// <summary>
/// Contract for HUD elements that can be highlighted, with a tutorial flag exposed through a getter
/// and a setter.
/// </summary>
public interface IHudHighlight
{
	void Highlight(bool value, bool tutorial = false);

	bool GetTutorial();
	void SetTutorial(bool value);
}
