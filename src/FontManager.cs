/*
 * Swaps fonts by language. Each language maps to a font region, and every font set gets that
 * region's replacement font assigned to its dummy font. One instance is cloned from a Resources
 * prefab on first request and then cached.
 */
using UnityEngine;
using System.Collections.Generic;

public class FontManager : MonoBehaviour
{
    public enum FontRegion
    {
        Europe,
        China,
        Russia
    }

    private static FontManager instance = null;

    /// <summary>
    /// Only the seven languages added in the constructor have a region; SwitchFontSet throws
    /// KeyNotFoundException for any other.
    /// </summary>
    private Dictionary<Settings.Language, FontRegion> fontDict;

    public SD_FontSet[] fontSets;

    public FontManager()
    {
        fontDict = new Dictionary<Settings.Language, FontRegion>();

        fontDict.Add(Settings.Language.German, FontRegion.Europe);
        fontDict.Add(Settings.Language.English, FontRegion.Europe);
        fontDict.Add(Settings.Language.French, FontRegion.Europe);
        fontDict.Add(Settings.Language.Polish, FontRegion.Europe);
        fontDict.Add(Settings.Language.Spanish, FontRegion.Europe);
        fontDict.Add(Settings.Language.Chinese, FontRegion.China);
        fontDict.Add(Settings.Language.Russian, FontRegion.Russia);
    }

    /// <summary>
    /// Gets a handle to the FontManager instance
    /// </summary>
    /// <returns>Handle to FontManager</returns>
    public static FontManager GetInstance()
    {
        // The prefab is cloned only while nothing is cached; later calls return that same clone.
        if (instance == null)
        {
            instance = GameObject.Instantiate(Resources.Load<FontManager>("FontManager")) as FontManager;
        }

        return instance;
    }

    public void SwitchFontSet(Settings.Language langCode)
    {
        foreach(SD_FontSet fontSet in fontSets)
        {
            // Every set gets the same region; Polish, for example, resolves to Europe for all of
            // them.
            fontSet.ReplaceFont(fontDict[langCode]);
        }
    }
}

[System.Serializable]
public class SD_FontSet
{
    public UIFont dummyFont;

    public SD_LanguageSet[] variations;

    public void ReplaceFont(FontManager.FontRegion region)
    {
        foreach(SD_LanguageSet set in variations)
        {
            // If several variations match, the last one wins; if none match, the dummy keeps its
            // current replacement.
            if (set.region == region)
            {
                dummyFont.replacement = set.replacement;
            }
        }
    }
}

[System.Serializable]
public class SD_LanguageSet
{
    public FontManager.FontRegion region;

    public UIFont replacement;
}
