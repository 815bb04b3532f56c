/*
 * Settings sub-panel that binds the music and sound sliders to Settings and shows the name of the
 * current language.
 */
using UnityEngine;

public class GuiSubSettings : MonoBehaviour 
{
	public GuiSettings parent;
	public UISlider music;
	public UISlider sound;
	public UIButton mainMenu;
	public UILabel currentLang;
	public UIGrid resolutions;
	public ResolutionButton resolutionButton;
    public GameObject[] onlyOnDebug;

	[Tooltip("These Elements will be hidden in a non-drm version")]
	public UIButton[] hideInDrmFree;
	
	private void Start()
	{
		music.value = Settings.musicVolume;
		sound.value = Settings.soundVolume;

		// Values are stored only when a drag ends. The sound slider's handlers run in subscription
		// order, so the volume is saved before the test sound plays.
		music.onDragFinished += SetMusicVolume;
		sound.onDragFinished += SetSoundVolume;
		sound.onDragFinished += parent.PlayTestSound;

		foreach (Resolution res in Screen.resolutions)
		{
			NGUITools.AddChild(resolutions.gameObject, resolutionButton.gameObject).GetComponent<ResolutionButton>().SetButton(res);
		}
		resolutions.Reposition();
	}
	
	private void OnEnable()
	{
		Localization.onLocalize += Relocalize;
	}

	private void OnDisable()
	{
		Localization.onLocalize -= Relocalize;
	}

	public void Toggle(bool active , bool inMain)
	{
		gameObject.SetActive(active);

		// The main-menu button is disabled when the panel is already opened from the main menu.
		mainMenu.isEnabled = !inMain;

        foreach(var obj in onlyOnDebug)
        {
            obj.SetActive(GameManager.allowDebug);
        }

		foreach(var button  in hideInDrmFree)
		{
			// A button is enabled when Steam is running or when the build is not DRM-free.
			button.isEnabled = SteamManager.Existent || !PlatformSimulator.Instance.drmFree;
		}

		Relocalize();
	}
	
	private void Relocalize()
	{
		if(currentLang != null)
		{
			currentLang.text = Localization.Get("Lang_" + Settings.language);
		}
	}
	
	public void SetSoundVolume()
	{
		Settings.soundVolume = sound.value;
	}
	
	public void SetMusicVolume()
	{
		Settings.musicVolume = music.value;
	}
}
