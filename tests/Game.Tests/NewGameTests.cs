// A new game from the start: the main menu, a save slot, the intro's class choice and name, the camp
// of day 1.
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

    [Fact]
    public void NewGameReachesTheCampOfDayOne()
    {
        Session.Run("click UI Root/MainMenu/Main/Start", "click UI Root/MainMenu/SaveGame/Slot1", "wait 90",
            "click UI Root/Intro/CharSelection/Classes/Bodyguard", "click UI Root/Intro/CharSelection/Name", "type Alex", "key Return", "wait 60");
        ZombieManager zm = ZombieManager.GetInstance();
        Assert.Empty(zm.partyManager.party);   // a locked class: Return starts no game
        Session.Run("click UI Root/Intro/CharSelection/Classes/Sani", "click UI Root/Intro/CharSelection/Name", "key Return", "wait 300");

        Assert.False(ZombieManager.exception);
        Assert.Equal(1, zm.Day);
        ZombieCombatant player = Assert.IsType<ZombieCombatant>(Assert.Single(zm.partyManager.party));
        Assert.Equal("Sani", player.mCombatantID);
        Assert.True(GuiIngameMenu.Instance.mainMenu.activeInHierarchy);
        Assert.Equal("Day: 1", GuiIngameMenu.Instance.dayCounter.label.text);
        Assert.False(IntroUI.Instance.charSelectionPanel.gameObject.activeSelf);
    }
}
