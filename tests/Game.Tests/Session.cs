// The start as the tests drive it: a fresh main menu with a data folder of its own, the start's
// commands, and a new game played to the camp of day 1.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Session
{
    /// <summary>Everything destroyed, and the statics an earlier test may leave set cleared.</summary>
    public static void Reset()
    {
        Host.Reset();
        ZombieManager.exception = false;
        // statics that an earlier test's level may leave set: a pending tooltip, open events still
        // listening for buttons and dialogues
        GuiTooltip.showTooltip = false;
        EventProcess.ClearAllEvents();
        DialogueQueue.CleanEvents();
        typeof(ButtonClickNotificator).GetField("ButtonClick", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        typeof(GuiSettings).GetField("active", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);   // settings left open
    }

    /// <summary>Everything destroyed, then level 0 loaded as the start loads it.</summary>
    public static void Start()
    {
        Reset();
        string data = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", data);
        Host.LevelLoader = Levels.Load;
        Application.LoadLevel(0);
        Run("wait 9");
    }

    public static void Run(params string[] commands)
    {
        foreach (string c in commands) Program.Do(c);
    }

    /// <summary>The main character takes the guard job and the day ends, as the camp's Jobs page does it.</summary>
    public static void NextDay()
    {
        Run("click UI Root/GuiIngameMenu(Clone)/Main/Camp", "wait 15");
        JobShowcase guard = Array.Find(UnityEngine.Object.FindObjectsOfType<JobShowcase>(), j => j.GetJob.info.ident == Combatant.Job.Waechter);
        UICamera.HostClick(guard.gameObject);
        Run("wait 15");
        GameObject question = GameObject.Find("Question(Clone)");
        if (question == null || !question.activeSelf)
        {
            UICamera.HostClick(guard.gameObject);   // he kept yesterday's job: the first click took him off it
            Run("wait 15");
        }
        Run("click UI Root/Question(Clone)/Buttons/True", "wait 300");
    }

    /// <summary>Plays the day's dialogues, choosing the response whose text holds the first choice offered; returns the lines seen.</summary>
    public static string PlayDialogues(params string[] choices)
    {
        PixelCrushers.DialogueSystem.NGUI.NGUIDialogueUI ui = PixelCrushers.DialogueSystem.DialogueManager.Instance.dialogueUI;
        string seen = "";
        for (int idle = 0; idle < 3 || (ZombieManager.GetInstance().eventing && idle < 60); idle++)   // till the day's events are over
        {
            while (PixelCrushers.DialogueSystem.DialogueManager.IsConversationActive && !ZombieManager.exception)   // an error box stops the dialogue
            {
                idle = 0;
                if (ui.responseMenu.activeSelf)
                {
                    if (ui.subtitlePanel.activeSelf) seen += ui.lineLabel.text + "\n";
                    string choice = Array.Find(choices, c => ui.responseButtons.Exists(r => r.gameObject.activeSelf && r.label.text.Contains(c))) ?? "";
                    PixelCrushers.DialogueSystem.NGUI.NGUIResponseButton b = ui.responseButtons.Find(r => r.gameObject.activeSelf && r.label.text.Contains(choice));
                    seen += "> " + b.label.text + "\n";
                    UICamera.HostClick(b.gameObject);
                }
                else if (ui.subtitlePanel.activeSelf)
                {
                    seen += ui.lineLabel.text + "\n";
                    UICamera.HostClick(ui.continueButton);
                }
                Run("wait 30");
            }
            Run("wait 30");
        }
        return seen;
    }

    /// <summary>The player starts again on the same data folder: a new process knows no settings.</summary>
    public static void Restart()
    {
        Settings.musicVolume = 1f;
        Settings.soundVolume = 1f;
        Settings.language = Settings.Language.English;
        Host.Reset();
        Host.LevelLoader = Levels.Load;
        Application.LoadLevel(0);
        Run("wait 9");
    }

    /// <summary>What the start's show prints.</summary>
    public static string Screen()
    {
        var o = new StringWriter();
        Show.Print(o);
        return o.ToString();
    }

    public static string Play(params string[] commands)
    {
        Run(commands);
        return Screen();
    }

    /// <summary>A new game's party travels to the highway; the seed rolls its fights and events.</summary>
    public static ZombieManager TravelToTheHighway(int seed)
    {
        return Travel(NewGame(), seed);
    }

    /// <summary>The party travels from the camp to the highway; the seed rolls its fights and events.</summary>
    public static ZombieManager Travel(ZombieManager zm, int seed)
    {
        UnityEngine.Random.InitState(seed);
        Run("click UI Root/GuiIngameMenu(Clone)/Main/Travel", "wait 9",
            "click UI Root/GuiIngameMenu(Clone)/Travel/Targets/Target1", "click UI Root/GuiIngameMenu(Clone)/Travel/Go", "wait 120");
        return zm;
    }

    /// <summary>The prefight page's Fight, then the player's turns on the combat HUD till the fight ends.</summary>
    public static void Fight(ZombieManager zm)
    {
        Run("click UI Root/Book(Clone)/Right/Prefight/Fight", "wait 60");
        for (int i = 0; i < 12 && zm.combatManager.FightActive; i++) // the player's turns, as the HUD's bar comes up
        {
            WaitForTheTurn(zm);
            Run("click CombatHUD/Bar/Melee", "click CombatHUD/Bar/Skills/Skill0", "click CombatHUD/Bar/Targets/Target0", "wait 60");
        }
    }

    public static void WaitForTheTurn(ZombieManager zm)
    {
        for (int i = 0; i < 100 && zm.combatManager.FightActive && !DeadAgeCombatHUD.Instance.IsVisible(); i++)
            Run("wait 30");
    }

    /// <summary>A new game in slot 1 by the Sani's quick start (level 3; a pistol, its ammunition and armour in the camp), at the camp of day 1.</summary>
    public static ZombieManager QuickStart()
    {
        Start();
        Run("click UI Root/MainMenu/Main/Start", "click UI Root/MainMenu/SaveGame/Slot1", "wait 90", "click UI Root/Intro/CharSelection/Classes/Sani",
            "click UI Root/Intro/CharSelection/Name", "type Alex", "click UI Root/Intro/CharSelection/Submit", "wait 300");
        return ZombieManager.GetInstance();
    }

    /// <summary>A new game in slot 1 by a player named Alex, through the tutorial, up to the camp of day 1.</summary>
    public static ZombieManager NewGame()
    {
        Start();
        Run("click UI Root/MainMenu/Main/Start", "click UI Root/MainMenu/SaveGame/Slot1", "wait 90",
            "click UI Root/Intro/CharSelection/Name", "type Alex", "click UI Root/Intro/CharSelection/Submit", "wait 60");
        const string C = "click Dialogue Manager/Dialogue UI/NPC Subtitle/Continue", T = "click ZombieTutorialManager(Clone)/Hint/";
        Run(C, "wait 30", T + "Next", "wait 30", T + "Equip", "wait 30", C, "wait 30", T + "Next", "wait 60", C, "wait 60",
            "click UI Root/Book(Clone)/Right/Prefight/Fight", "wait 60");
        ZombieManager zm = ZombieManager.GetInstance();
        for (int i = 0; i < 100 && zm.combatManager.FightActive; i++, Run("wait 30")) // the tutorial's fight: on each turn Melee, a skill, the zombie
            if (DeadAgeCombatHUD.Instance.IsVisible())
                Run("click CombatHUD/Bar/Melee", "click CombatHUD/Bar/Skills/Skill0", "click CombatHUD/Bar/Targets/Target0");
        // the pointer crosses the threat bar to the Camp hint: the skill clicked last left its tooltip pending
        // (the skill bar hides as the targets come), and leaving the bar clears it
        Run("wait 60", "hover UI Root/Book(Clone)/Status/ZombieThreat", T + "Camp", "wait 300");
        return zm;
    }
}

/// <summary>A new game's camp, for the tests that play in it and its Book.</summary>
public abstract class CampSession
{
    protected const string B = "UI Root/Book(Clone)";
    protected readonly ZombieCamp camp;
    protected readonly ZombieCombatant player;

    protected CampSession()
    {
        camp = Session.NewGame().partyManager;
        player = (ZombieCombatant)camp.party[0];
    }

    protected static void Click(GameObject go)
    {
        UICamera.HostClick(go);
        Session.Run("wait 9");
    }

    protected static ItemShowcase Card(Page page, Item item)
    {
        return Array.Find(page.GetComponentsInChildren<ItemShowcase>(), c => c.Item == item);
    }
}
