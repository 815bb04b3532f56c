/*
 * Drives the save-slot menu. A slot button records the slot in a static field. After a short delay
 * it either loads that slot or starts a new game, depending on whether the slot's file exists.
 * Escape opens settings, and Back returns to the main menu.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class GuiSaveGame : MonoBehaviour
{
    public GuiMainMenu mainMenu;
    /// <summary>
    /// This is static so the chosen slot outlives the scene change that LoadSave triggers.
    /// </summary>
    public static int saveGame;

    void Start()
    {
        if (mainMenu == null)
        {
            mainMenu = FindObjectOfType<GuiMainMenu>().GetComponent<GuiMainMenu>();
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            JoystickManager.Instance.EnableNavElements(false, false);
            GuiSettings.ToogleSettings(true);
        }
    }

    public void LoadButton(int save)
    {
        saveGame = save;
        StartCoroutine(LoadSave(save));
    }

    IEnumerator LoadSave(int save)
    {
        yield return new WaitForSeconds(0.7f);
        
        // LoadButton(2) looks for Save2.xml, which is the same path SaveLoadXML builds for
        // filename "Save2".
        if (File.Exists(Application.persistentDataPath + "/Save" + save + ".xml"))
        {
            Debug.Log("Load Game: " + save);
            LoadingScreen.ChangeLevel(1, true, false);
        }
        else
        {
            Debug.Log("Start new Game");
            LoadingScreen.ChangeLevel(1, false, false);
        }
    }

    public void BackToMenu()
    {
        mainMenu.ShowSaveMenu(false);
    }
}
