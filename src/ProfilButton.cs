/*
 * Represents one save slot on the profile screen, backed by Save plus profilNummer plus .xml in
 * the persistent data path. Each time it is enabled it reads the slot to show player name, date,
 * day and difficulty, or a blank slot label. Loading stores the slot number in
 * GuiSaveGame.saveGame and, after a short delay, opens the camp world map. Resetting asks for
 * confirmation before deleting the file.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class ProfilButton : MonoBehaviour {
    public int profilNummer;
    public UILabel labelName;
    public UILabel labelDate;
    public UILabel labelDifficulty;
    public UIButton buttonReset;

    UILocalize loca;

    GuiSaveGame guiSaveGame;

    void Awake()
    {
        loca = GetComponentInChildren<UILocalize>();
    }

    void Start(){
        guiSaveGame = GetComponentInParent<GuiSaveGame>();
    }

    void OnEnable()
    {
        UpdateComponent();
    }

    public void LoadProfil()
    {
        GuiSaveGame.saveGame = profilNummer;

        StartCoroutine(LoadSave());
    }

    IEnumerator LoadSave()
    {
        yield return new WaitForSeconds(0.7f);

        if (File.Exists(Application.persistentDataPath + "/Save" + profilNummer + ".xml"))
        {
            SaveContainer save;

            // If the slot's file fails to load, the latest backup is used instead. A dead run or
            // an empty camp saver list changes the third ChangeLevel argument.
            if (!SaveLoadXML.Load("Save" + profilNummer, out save))
                SaveLoadXML.Load(ZombieManager.LatestBackup(), out save);

            if (save.progress.dead || save.camp.saver.Count == 0)
            {
                LoadingScreen.ChangeLevel((int)LoadingScreen.LevelID.WorldMapCamp, true, true);
            }
            else
            {
                LoadingScreen.ChangeLevel((int)LoadingScreen.LevelID.WorldMapCamp, true, false);
            }
        }
        else
        {
            // A slot without a file starts from reset progress.
            Progress.Reset();
            LoadingScreen.ChangeLevel((int)LoadingScreen.LevelID.WorldMapCamp, false, false);

        }
    }

    public void ResetProfil()
    {
        GuiQuestion.Instance.SetQuestion("ResetQuestion", "ResetQuestion_Text", "Yes", "No", new GuiQuestion.GetAnswer(Feedback), -1);
    }

    public void Feedback(bool value)
    {
        if (value)
        {
            if (File.Exists(Application.persistentDataPath + "/Save" + profilNummer + ".xml"))
            {
                Progress.Reset();

                File.Delete(Application.persistentDataPath + "/Save" + profilNummer + ".xml");
                UpdateComponent();
            }
        }
    }

    void UpdateComponent()
    {
        SaveContainer save;

        // The slot counts as filled only when its file exists and then either the file passes
        // CheckFile and loads, or the latest backup loads; && binds tighter than ||.
        if (File.Exists(Application.persistentDataPath + "/Save" + profilNummer + ".xml") && (SaveLoadXML.CheckFile("Save" + profilNummer) && SaveLoadXML.Load("Save" + profilNummer, out save) || SaveLoadXML.Load(ZombieManager.LatestBackup(), out save)))
        {
            buttonReset.enabled = true;

            labelName.text = save.playerName;

            // English shows day/month/year, other languages day.month.year; a stored day 0 is
            // displayed as Day: 1.
            if (Settings.language == Settings.Language.English)
                labelDate.text = save.date.Day + "/" + save.date.Month + "/"+save.date.Year;
            else
                labelDate.text = save.date.Day + "." + save.date.Month + "." + save.date.Year;

            labelDate.text += " - " + Localization.Get("Day") + ": " + (save.day + 1);

            // Hardcore wins over Casual if both flags are set.
            string difficulty = "Normal";
            if (save.progress.hardcore)
                difficulty = "Hardcore";
            else if (save.progress.casual)
                difficulty = "Casual";

            labelDifficulty.text = Localization.Get("Difficulty") + " " + Localization.Get(difficulty);
            
        }
        else
        {
            // Also reached when the file exists but nothing loads, in which case Feedback(true)
            // resets progress and deletes that file.
            Feedback(true);
            buttonReset.enabled = false;

            labelName.text = string.Empty;
            labelDate.text = Localization.Get("GUI_Profil") + " " + profilNummer;
            labelDifficulty.text = string.Empty;   
        }
    }
}
