/*
 * Language picker that marks the current language's button when opened and shows debug-only
 * entries when debug is allowed. Open and Close are paired with opening and closing joystick layer
 * 15.
 */
using UnityEngine;

public class LanguagePopup : MonoBehaviour 
{
	public LanguageButton [] buttons;
    public GameObject[] onlyWithDebug;
	public UIGrid grid;

	private void OnEnable()
	{
		for (int i = 0 ; i < buttons.Length ; i++)
		{
			buttons[i].Setup(buttons[i].language == Settings.language);
		}

        foreach(var obj in onlyWithDebug)
        {
            obj.SetActive(GameManager.allowDebug);
        }

		// The grid is repositioned after the debug entries change visibility, so the layout is
		// rebuilt.
		grid.Reposition();
	}

	public void ChangeLanguage(Settings.Language lang)
	{
		Settings.language = lang;
	}
	
	public void Open()
	{
		gameObject.SetActive(true);
		JoystickManager.Instance.OpenLayer(15);
	}

	public void Close()
	{
		gameObject.SetActive(false);
		JoystickManager.Instance.CloseLayer(15);
	}
}
