/*
 * Drives the class-selection screen. It enables the class buttons that are free from the start or
 * unlocked by class upgrades, keeps track of the chosen class, and fills the tutorial toggle and
 * the texts for that choice. Start picks Student and restores the player name from an existing
 * save. OnEnable sets button states, music, difficulty toggles and layout, and subscribes
 * Relocalize so that a language change reruns ChooseClass on the stored choice. The upgrade screen
 * is opened with ReOpenMe as its callback, which shows the panel again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class CharSelectionController : MonoBehaviour {
    public CharSelector[] chars;
    public UILabel selection;
    public UILabel info;
    public UIInput name;
    public UIToggle tut;
    public UIToggle hardcore;
    public UIToggle casual;
    public Combatant[] characters;
    public UIButton submitbutton;
    public AudioClip mainmenuMusic;
    /// <summary>
    /// The last class passed to ChooseClass, kept so Relocalize can rebuild the texts for it.
    /// </summary>
    ClassType chosen;
    /// <summary>
    /// Static one-shot flag: the next OnEnable clears it and opens the upgrade screen.
    /// </summary>
    public static bool openUpgradesOnStart = false;

    // Use this for initialization
    public void Start()
    {
        ChooseClass(ClassType.Student);

        // The name field is pre-filled only when a save file exists for the current slot, for
        // example Save2.xml for slot 2; otherwise it keeps its value.
        if (File.Exists(Application.persistentDataPath + "/Save" + GuiSaveGame.saveGame + ".xml"))
        {
            SaveContainer sc;
            SaveLoadXML.Load("Save" + GuiSaveGame.saveGame, out sc);
            name.value = sc.playerName;
        }
    }

    void OnEnable()
    {

        for (int i = 0; i < chars.Length; i++)
        {
            // Every button is first reset to its from-start state, and then CreateClassButtons
            // enables the unlocked ones. The order matters, because the reset would otherwise
            // disable unlocked classes.
            if (!chars[i].availableFromStart)
            {
                chars[i].DisableChar();
            }
            else
            {
                chars[i].EnableChar();
            }
        }
        CreateClassButtons();
        AudioSystem.Instance.PlayMusic(mainmenuMusic, false);
        hardcore.value = Progress.Instance.hardcore;
        casual.value = Progress.Instance.casual;

        if (openUpgradesOnStart)
        {
            openUpgradesOnStart = false;
            OpenUpgrades();
        }

        // Below an aspect ratio of 1.6, for example 4:3 at 1.33, the scroll view pivots to the top
        // left and its bounds and position are recomputed.
        if (transform.root.GetComponentInChildren<UICamera>().cachedCamera.aspect < 1.6f)
        {
            Debug.Log("not widescreen");
            GetComponentInChildren<UIScrollView>().contentPivot = UIWidget.Pivot.TopLeft;
            GetComponentInChildren<UIScrollView>().InvalidateBounds();
            GetComponentInChildren<UIScrollView>().ResetPosition();
        }
        Localization.onLocalize += Relocalize;
    }

    void OnDisable()
    {
        Localization.onLocalize -= Relocalize;
    }

    void Relocalize()
    {
        ChooseClass(chosen);
    }

    public void OpenUpgrades()
    {
        UpgradeScreen.ShowUpgradeScreen(ReOpenMe);
        // Hides the whole selection panel while the upgrade screen is open; ReOpenMe restores it
        // when that screen calls back.
        IntroUI.Instance.charSelectionPanel.gameObject.SetActive(false);
    }

    public void ReOpenMe()
    {
        IntroUI.Instance.charSelectionPanel.gameObject.SetActive(true);
    }

    public void CreateClassButtons()
    {
        List<ClassUpgrade> tmp = Progress.GetUpgradeType<ClassUpgrade>();
        for (int i = 0; i < tmp.Count; i++)
        {
            for (int j = 0; j < chars.Length; j++)
            {
                if (chars[j].mCharacter == tmp[i].classIdent)
                {
                    chars[j].EnableChar();
                }
            }
        }
    }


    /// <summary>
    /// A class is available if its button is marked available from the start or any class upgrade
    /// names it.
    /// </summary>
    bool IsClassAvailable(ClassType type)
    {
        //check if from start
        for (int i = 0; i < chars.Length; i++)
        {
            if (chars[i].mCharacter == type && chars[i].availableFromStart)
                return true;
        }

        List<ClassUpgrade> tmp = Progress.GetUpgradeType<ClassUpgrade>();
        for (int i = tmp.Count - 1; i >= 0; --i)
        {
            if (tmp[i].classIdent == type)
            {
                return true;
            }
        }

        return false;
    }

    public void ChooseClass(ClassType type)
    {
        // The submit button is disabled for locked classes, but the class is still selected and
        // described.
        submitbutton.isEnabled = IsClassAvailable(type);
        chosen = type;

        // Keeps only the upgrades for this class; the filtered list feeds GetStartInfo below.
        List<ClassUpgrade> tmp = Progress.GetUpgradeType<ClassUpgrade>();
        for (int i = tmp.Count - 1; i >= 0; --i)
        {
            if (tmp[i].classIdent != type)
            {
                tmp.RemoveAt(i);
            }
        }

        // For any class other than the enum's zero value, the tutorial is forced on and locked.
        // For the zero value it stays editable and starts on only when progress is non-zero.
        if (type != 0)
        {
            tut.value = true;
            tut.enabled = false;

        }
        else
        {
            tut.enabled = true;
            tut.value = Progress.Instance.progress == 0 ? false : true;
        }

        // Only buttons with a CustomToggle are switched: the one matching the chosen class is set
        // on, and the rest off.
        for (int i = 0; i < chars.Length; i++)
        {
            if (chars[i].GetComponent<CustomToggle>() != null)
            {
                chars[i].GetComponent<CustomToggle>().DoToggle(chars[i].mCharacter == type);
            }
        }

        selection.text = Localization.Get(type.ToString());
        info.text = Localization.Get(type.ToString() + "_requires") + "\n";
        // The description is a localised format string, for example under the key Student_desc,
        // filled with start info. The characters array is indexed by the class's enum number, so
        // its order must match ClassType.
        info.text += string.Format(Localization.Get(type.ToString() + "_desc"), characters[(int)type].GetStartInfo(tmp));
        IntroUI.Instance.SetClassType(type);
    }
}
