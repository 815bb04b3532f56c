/*
 * Credits screen. When enabled, it rewinds its scroll view and enables the store-link buttons only
 * when Steam is initialised or the build is not DRM-free. The link handlers open external pages,
 * and BackToMain hands control back to the main menu.
 */
using UnityEngine;

public class GuiCredits : MonoBehaviour 
{
    public GuiMainMenu main;
    public UIScrollView scroll;

    [Tooltip("These Elements will be hidden in a non-steam and non-mobile version")]
    public UIButton[] onlyWithSteam;

    void OnEnable()
    {
        scroll.ResetPosition();

        foreach(UIButton b in onlyWithSteam)
        {
            // A DRM-free build running without Steam disables these buttons.
            b.isEnabled = SteamManager.Existent || !PlatformSimulator.Instance.drmFree;
        }
    }

    //OpenSelrania
    public void OpenSelrania()
    {
        Application.OpenURL("https://www.publisher.example");

    }

    //OpenGartaRix
    public void OpenGartaRix()
    {
        // Steam takes precedence. On simulated Android, the real platform picks between the two
        // mobile store pages; otherwise nothing opens.
        if (SteamManager.Existent)
        {
            Application.OpenURL("https://store.steampowered.com/search/?publisher=Example%20Publisher");
        }
        else if(PlatformSimulator.Instance.SimulateAndroid())
        {
            if(PlatformSimulator.Instance.IsAndroid())
            {
                Application.OpenURL("https://g.co/play/examplepublisher");
            }
            else
            {
                Application.OpenURL("https://itunes.apple.com/de/developer/example-publisher/id000000000");
            }
            
        }

    }

	//BackToMain
    public void BackToMain()
    {
        main.ShowCreditsMenu(false);
    }
}
