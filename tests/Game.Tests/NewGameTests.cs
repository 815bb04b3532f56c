// A new game from the start: the main menu, a save slot, the intro's class choice and name, the camp
// of day 1, and the next day.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class NewGameTests
{
    public NewGameTests()
    {
        Session.Start();
    }

    static void StartNewGame()
    {
        Session.Run("click UI Root/MainMenu/Main/Start", "click UI Root/MainMenu/SaveGame/Slot1", "wait 90",
            "click UI Root/Intro/CharSelection/Classes/Sani", "click UI Root/Intro/CharSelection/Name", "type Alex",
            "click UI Root/Intro/CharSelection/Submit", "wait 300");
    }

    [Fact]
    public void NewGameReachesTheCampOfDayOne()
    {
        StartNewGame();

        ZombieManager zm = ZombieManager.GetInstance();
        Assert.False(ZombieManager.exception);
        Assert.Equal(1, zm.Day);
        ZombieCombatant player = Assert.IsType<ZombieCombatant>(Assert.Single(zm.partyManager.party));
        Assert.Equal("Sani", player.mCombatantID);
        Assert.True(GuiIngameMenu.Instance.mainMenu.activeInHierarchy);
        Assert.Equal("Day: 1", GuiIngameMenu.Instance.dayCounter.label.text);
        Assert.False(IntroUI.Instance.charSelectionPanel.gameObject.activeSelf);
    }

    [Fact]
    public void NextDayInTheCampCountsOn()
    {
        StartNewGame();

        // The camp's Jobs page: the main character takes a job without recipes, agrees, and the day ends.
        Session.Run("click UI Root/GuiIngameMenu(Clone)/Main/Camp", "wait 15");
        JobShowcase guard = Array.Find(UnityEngine.Object.FindObjectsOfType<JobShowcase>(), j => j.GetJob.info.ident == Combatant.Job.Waechter);
        UICamera.HostClick(guard.gameObject);
        Session.Run("wait 15", "click UI Root/Question(Clone)/Buttons/True", "wait 300");

        Assert.False(ZombieManager.exception);
        Assert.Equal(2, ZombieManager.GetInstance().Day);
        Assert.Equal("Day: 2", GuiIngameMenu.Instance.dayCounter.label.text);
    }
}
