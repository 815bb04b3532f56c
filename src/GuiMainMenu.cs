/*
 * Main menu page that switches between the main, save-game and credits panels and starts the menu
 * music. If the static upgradeCommand flag was set, it opens the upgrade screen once. Each frame
 * it also collects typed characters to unlock debug mode, and it opens settings on Escape.
 */
using System;
using UnityEngine;

public class GuiMainMenu : Page
{
    /// <summary>
    /// Read and cleared in Start, so setting it before the menu loads opens the upgrade screen
    /// exactly once.
    /// </summary>
    public static bool upgradeCommand = false;//Upgrade menu startet direkt ...

    public AudioClip mainmenuMusic;

    public GameObject mainMenu;
    public GameObject saveGameMenu;

    public GameObject creditsMenu;

    /// <summary>
    /// Characters typed since the last reset; cleared on backspace, on a match, or once it grows
    /// past 50.
    /// </summary>
    string codeWord = string.Empty;

    public void Start()
    {
        Settings.Load();
        ShowSaveMenu(false);
        if (mainmenuMusic != null)
        {
            AudioSystem.Instance.PlayMusic(mainmenuMusic, false);
        }

        if(upgradeCommand)
        {
            DebugUpgrades();
            upgradeCommand = false;
        }
    }

    public void StartGame()
    {
        ShowSaveMenu(true);
    }

    public void ShowSaveMenu(bool show)
    {
        mainMenu.SetActive(!show);
        saveGameMenu.SetActive(show);
    }

    //GotoCreditsMenu
    public void GotoCreditsMenu()
    {
        ShowCreditsMenu(true);
    }
    
	//ShowCreditsMenu
    public void ShowCreditsMenu(bool show)
    {
        mainMenu.SetActive(!show);
        creditsMenu.SetActive(show);
    }

    //DebugUpgrades();
    public void DebugUpgrades()
    {
        // The menu page is deactivated while the upgrade screen is open; Activate is passed as the
        // callback that brings it back.
        Deactivate();
        //sound
        AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.guiClick));

        UpgradeScreen.ShowUpgradeScreen(Activate);
    }

    public override void UpdateData()
    {
        //Placeholder
    }

    public void Update()
    {
        if (!GameManager.allowDebug)
        {
            // Caps the buffer: after more than 50 characters it starts over, so the code word has
            // to fall within that window.
            if (codeWord.Length > 50)
            {
                codeWord = string.Empty;
            }

            char c;
            foreach (char input in Input.inputString)
            {
                c = input;

                // Backspace clears everything typed so far instead of removing one character.
                if (c == "\b"[0])
                {
                    codeWord = string.Empty;
                }
                else
                {
                    codeWord += c;
                    // Contains rather than equality lets the code word match even after earlier
                    // stray typing.
                    if (codeWord.Contains("sddebug"))
                    {
                        GameManager.allowDebug = true;
                        AudioSystem.Instance.StartCoroutine(
                            AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.guiLevelup));
                        codeWord = string.Empty;
                    }
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            JoystickManager.Instance.EnableNavElements(false, false);
            GuiSettings.ToogleSettings(true);
        }
    }

    //NOTE: This is our debug shit!
    public void OnGUI()
    {
        // The debug toggle button is only drawn on simulated Android, and only after debug mode
        // has been unlocked.
        if (PlatformSimulator.Instance.SimulateAndroid())
        {
            if (GameManager.allowDebug)
            {
                if (GUI.Button(new Rect(0, 200, 120, 50), "Debug: " + ZombieManager.debug))
                {
                    ZombieManager.debug = !ZombieManager.debug;
                }
            }
        }
    }

    public void OpenSettings()
    {
        //Turn off JS elements hear
        JoystickManager.Instance.EnableNavElements(false, false);
        GuiSettings.ToogleSettings(true);
    }

    public void Quit()
    {
        //sound
        AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.guiClick));
        Application.Quit();
    }

    /// <summary>
    /// Settings are saved whenever the menu is destroyed, for example on a scene change.
    /// </summary>
    void OnDestroy()
    {
        //Speicherung in den Settings, falls Uprgades und settings zusammen laufen
        Settings.Save();
    }

    public void SelraniaLink()
    {
        Application.OpenURL("www.publisher.example");
    }

    public void SDLink()
    {
        Application.OpenURL("http://store.steampowered.com/search/?developer=Example%20Studio");
    }
}
