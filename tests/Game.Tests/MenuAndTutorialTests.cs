// The main menu, its settings across a restart, a new game's options and the tutorial, played from
// the start.
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Shares the "Game" collection, so these tests run one at a time with the others that drive the
/// game's statics.
/// </summary>
[Collection("Game")]
public class MenuAndTutorialTests : IDisposable
{
    /// <summary>
    /// The settings clone's path, with no trailing slash, so sub-paths start with one.
    /// </summary>
    const string S = "UI Root/Settings(Clone)";

    /// <summary>
    /// Each test begins at a freshly started main menu.
    /// </summary>
    public MenuAndTutorialTests()
    {
        Session.Start();
    }

    /// <summary>
    /// Settings survive a quit and a restart, so the language is set back to English after each
    /// test. Otherwise German would carry into later tests.
    /// </summary>
    public void Dispose()
    {
        Settings.language = Settings.Language.English;
    }

    [Fact]
    public void QuickStartAndHardcoreAreTakenIntoTheNewGame()
    {
        // The new game is started with the Tutorial and Hardcore options clicked before the name
        // is entered.
        Session.Run("click UI Root/MainMenu/Main/Start", "click UI Root/MainMenu/SaveGame/Slot1", "wait 90",
            "click UI Root/Intro/CharSelection/Tutorial", "click UI Root/Intro/CharSelection/Hardcore",
            "click UI Root/Intro/CharSelection/Name", "type Alex", "click UI Root/Intro/CharSelection/Submit", "wait 300");

        ZombieManager zm = ZombieManager.GetInstance();
        // Clicking Tutorial leaves it off, and the game begins as a quick start: a level 3 hero
        // with a pistol, and the camp menu open.
        Assert.False(zm.tutorial);
        Assert.True(Progress.Instance.hardcore);
        Assert.False(Progress.Instance.casual);
        Assert.Equal(3, zm.partyManager.party[0].Level);
        Assert.Contains(zm.partyManager.GetAllItems(), i => i is Pistol);
        Assert.True(GuiIngameMenu.Instance.mainMenu.activeInHierarchy);
    }

    [Fact]
    public void CreditsOpenAndGoBackToTheMenu()
    {
        Session.Run("click UI Root/MainMenu/Main/Credits");
        string credits = Session.Screen();
        Assert.Contains("label  UI Root/MainMenu/Credits/Scroll/Text: ", credits);
        // The credits replace the main menu's buttons on screen, and Back swaps them the other
        // way.
        Assert.DoesNotContain("UI Root/MainMenu/Main/", credits);

        Session.Run("click UI Root/MainMenu/Credits/Back");
        string menu = Session.Screen();
        Assert.Contains("button UI Root/MainMenu/Main/Credits", menu);
        Assert.DoesNotContain("UI Root/MainMenu/Credits/", menu);
    }

    [Fact]
    public void SettingsChangedInTheMenuSurviveQuitAndRestart()
    {
        // Opens the settings, moves the music slider one step down with the left arrow key and
        // picks German.
        Session.Run("click UI Root/MainMenu/Main/Settings", "click " + S + "/PC/Music", "key LeftArrow",
            "click " + S + "/PC/Language", "click " + S + "/LanguagePopup/German", "click " + S + "/LanguagePopup/Close");
        Assert.Equal(0f, Time.timeScale);   // the open settings pause the game
        Session.Run("click " + S + "/PC/Close");
        Assert.NotEqual(0f, Time.timeScale);
        Session.Run("click UI Root/MainMenu/Main/Quit");
        // Quitting destroys every root object of the host.
        Assert.Empty(Host.Roots);

        // The restart boots again from the settings the quit left behind, so the slider and the
        // language must read as they were set.
        Session.Restart();
        Session.Run("click UI Root/MainMenu/Main/Settings");
        string settings = Session.Screen();
        Assert.Contains("slider " + S + "/PC/Music = 0.9", settings);
        Assert.Contains("label  " + S + "/PC/Language/Current: Deutsch", settings);
    }

    [Fact]
    public void ChosenResolutionIsApplied()
    {
        Session.Run("click UI Root/MainMenu/Main/Settings");
        // The first resolution button offers 1280x720, and clicking the second applies 1600x900 to
        // the screen.
        Assert.Contains("label  " + S + "/PC/Resolutions/ResolutionButton(Clone)[0]: 1280x720", Session.Screen());
        Session.Run("click " + S + "/PC/Resolutions/ResolutionButton(Clone)[1]");
        Assert.Equal(1600, UnityEngine.Screen.width);
        Assert.Equal(900, UnityEngine.Screen.height);
    }

    [Fact]
    public void TheTutorialRunsFromANewGameToTheCamp()
    {
        // T is the tutorial hint's path prefix, and C is the click that continues a dialogue line.
        const string T = "ZombieTutorialManager(Clone)/Hint/", C = "click Dialogue Manager/Dialogue UI/NPC Subtitle/Continue";
        Session.Run("click UI Root/MainMenu/Main/Start", "click UI Root/MainMenu/SaveGame/Slot1", "wait 90",
            "click UI Root/Intro/CharSelection/Name", "type Alex", "click UI Root/Intro/CharSelection/Submit", "wait 60");
        ZombieManager zm = ZombieManager.GetInstance();
        Assert.True(zm.tutorial);
        string welcome = Session.Screen();
        Assert.Contains("Line: Placeholder: the tutorial's welcome.", welcome); // its condition: the Submit_Name trigger
        Assert.Contains("label  " + T + "Text: Placeholder tutorial: welcome to the camp.", welcome);

        // Continues past the welcome and follows the hint on to its Equip step.
        Session.Run(C, "wait 30", "click " + T + "Next", "wait 30");
        Assert.Equal(2, zm.partyManager.GetAllItems().FindAll(i => i is MeleeWeapon).Count);   // the new game's and the Equip step's
        Session.Run("click " + T + "Equip", "wait 30");
        Assert.Contains("Line: Placeholder: the tutorial's weapon lies in the camp inventory.", Session.Screen()); // the Equip_1 trigger

        Session.Run(C, "wait 30", "click " + T + "Next", "wait 60");
        Assert.Contains("Line: Placeholder: a zombie blocks the road.", Session.Screen()); // DialogueCreator's line, its script opens the prefight
        string prefight = Session.Play(C, "wait 60");
        Assert.Equal("TutorialDungeon", zm.adventureManager.currentDungeon.mDungeonID);
        // The tutorial dungeon's prefight disables Retreat, and the hint asks for Fight.
        Assert.Contains("button UI Root/Book(Clone)/Right/Prefight/Retreat (disabled)", prefight);
        Assert.Contains("label  " + T + "Text: Placeholder tutorial: click Fight.", prefight);

        Session.Run("click UI Root/Book(Clone)/Right/Prefight/Fight", "wait 180");
        Combatant zombie = zm.combatManager.badGuys[0];
        // The zombie starts above 1 HP, so the later check shows the tutorial setting it to 1.
        Assert.True(zombie.GetCurrentHP() > 1);
        UnityEngine.Random.InitState(1); // the first blow hits
        Session.Run("click CombatHUD/Bar/Melee", "click CombatHUD/Bar/Skills/Skill0", "click CombatHUD/Bar/Targets/Target0", "wait 3");
        Assert.Equal(1, zombie.GetCurrentHP()); // Tutorial_NurseHP, as the first blow is on its way
        // A long wait lets the fight finish. The postfight page then offers Take, and the hint
        // offers the way to the camp.
        string won = Session.Play("wait 240");
        Assert.False(zm.combatManager.FightActive);
        Assert.Contains("button UI Root/Book(Clone)/Right/Postfight/Take", won);
        Assert.Contains("button " + T + "Camp", won);

        // The hint's Camp button ends the tutorial: the flag is off, its manager is gone and the
        // camp menu of day 1 is up.
        Session.Run("click " + T + "Camp", "wait 300");
        Assert.False(zm.tutorial);
        Assert.Null(ZombieTutorialManager.Instance);
        Assert.True(GuiIngameMenu.Instance.mainMenu.activeInHierarchy);
        Assert.Equal("Day: 1", GuiIngameMenu.Instance.dayCounter.label.text);
        Assert.False(ZombieManager.exception);
    }
}
