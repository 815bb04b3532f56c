/*
 * Holds the audio volumes, language and resolution in static fields and keeps their dependents in
 * step. The volume setters raise their events, and the language setter updates the localization
 * and the font set. Load pushes PlayerPrefs values through these same setters, so listeners and
 * fonts follow. Save writes back only the volumes and language; the resolution is written only by
 * SetResolution with save set.
 */
using UnityEngine;

/// <summary>
/// The player's settings: music and sound volume (with events for the audio sources that follow
/// them), the language (handed on to the localization and the fonts) and the screen resolution.
/// Load reads them from PlayerPrefs, Save writes them back.
/// </summary>
public static class Settings
{
    /// <summary>
    /// Stored in PlayerPrefs as its int value, so the order of members decides which saved number
    /// means which language.
    /// </summary>
    public enum Language
    {
        German,
        English,
        French,
        Polish,
        Spanish,
        Chinese,
        Russian
    }

    public delegate void ChangeMusicVolume(float volume);
    public delegate void ChangeSoundVolume(float volume);

    public static event ChangeMusicVolume musicVolumeChanged;
    public static event ChangeSoundVolume soundVolumeChanged;

    private static float music = 1f;
    private static float sound = 1f;
    private static Language lang = Language.English;

    public static float musicVolume
    {
        get { return music; }
        set
        {
            // The value is clamped to 0..1 before listeners hear it: 1.4 is stored and sent as 1.
            music = Mathf.Clamp01(value);
            if (musicVolumeChanged != null)
            {
                musicVolumeChanged(music);
            }
        }
    }

    public static float soundVolume
    {
        get { return sound; }
        set
        {
            sound = Mathf.Clamp01(value);
            if (soundVolumeChanged != null)
            {
                soundVolumeChanged(sound);
            }
        }
    }

    public static Language language
    {
        get { return lang; }
        set
        {
            lang = value;
            // Localization gets the member name as a string, e.g. "Polish".
            Localization.language = value.ToString();
            FontManager.GetInstance().SwitchFontSet(value);
        }
    }

    public static void SetResolution(Resolution res, bool save)
    {
        Screen.SetResolution(res.width, res.height, Screen.fullScreen);
        if (save)
        {
            PlayerPrefs.SetInt("ResolutionWidth", res.width);
            PlayerPrefs.SetInt("ResolutionHeight", res.height);
        }
    }

    public static void Load()
    {
        musicVolume = PlayerPrefs.GetFloat("MusicVolume", 1f);
        soundVolume = PlayerPrefs.GetFloat("SoundVolume", 1f);
        language = (Language)PlayerPrefs.GetInt("Language", (int)Language.English);
        // The resolution is applied only when a width was saved; the fullscreen state is kept as
        // it is.
        if (PlayerPrefs.GetInt("ResolutionWidth", 0) > 0)
        {
            Screen.SetResolution(PlayerPrefs.GetInt("ResolutionWidth"), PlayerPrefs.GetInt("ResolutionHeight"), Screen.fullScreen);
        }
    }

    public static void Save()
    {
        PlayerPrefs.SetFloat("MusicVolume", music);
        PlayerPrefs.SetFloat("SoundVolume", sound);
        PlayerPrefs.SetInt("Language", (int)lang);
    }
}
