/*
 * Statistics are checked directly: amounts that add up, a daily count and a level that keeps its
 * highest value, then a save and load round trip. The other class drives the game's UI through
 * Session commands from a fresh main menu. Each test's constructor calls Session.Start, and
 * Dispose puts the static language setting back to English for the tests that follow.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ServicesTests
{
	[Fact]
	public void StatisticsAddAmountsAndKeepHighestLevels()
	{
		// Stats are static, so clearing them first gives every count a known base of zero.
		Stats.ResetLocalStat();
		Stats.IncreaseStat(new Statistic(Parameter.Kill_Zombie, 1));
		// Both Kill_Zombie entries count, so 1 + 2 gives 3 in the local and the daily totals.
		Stats.IncreaseStat(new Statistic(Parameter.Kill_Zombie, 2, false), true);
		// Survived_days with true keeps the highest value: after 3 and then 2 the total is 3, not
		// 5.
		Stats.IncreaseStat(new Statistic(Parameter.Survived_days, 3, true));
		Stats.IncreaseStat(new Statistic(Parameter.Survived_days, 2, true));
		// With false passed here, Completed_Quests is expected to stay 0 locally.
		Stats.IncreaseStat(new Statistic(Parameter.Completed_Quests, 1), false);

		Assert.Equal(3, Stats.GetLocalStat(Parameter.Kill_Zombie));
		Assert.Equal(3, Stats.GetDaylyStat(Parameter.Kill_Zombie));
		Assert.Equal(3, Stats.GetLocalStat(Parameter.Survived_days));
		Assert.Equal(0, Stats.GetLocalStat(Parameter.Completed_Quests));

		// After the reset, loading the saved container must bring back the 3 kills.
		StatContainer saved = Stats.SaveLocalStats();
		Stats.ResetLocalStat();
		Stats.LoadLocalStats(saved);
		Assert.Equal(3, Stats.GetLocalStat(Parameter.Kill_Zombie));
	}
}

// Medal upgrades and saving and loading, played from the start.
[Collection("Game")]
public class ServicesFromTheStartTests : IDisposable
{
	public ServicesFromTheStartTests()
	{
		Session.Start();
	}

	public void Dispose()
	{
		Settings.language = Settings.Language.English;
	}

	static string Label(string path)
	{
		GameObject go;
		// Returns null when the path finds no object.
		return Program.Find(path, out go) ? go.GetComponent<UILabel>().text : null;
	}

	[Fact]
	public void BoughtUpgradeIsSavedAndRaisesTheNewCharacter()
	{
		Session.Run("click UI Root/MainMenu/Main/Start", "click UI Root/MainMenu/SaveGame/Slot1", "wait 90");
		UnityEngine.Object.FindObjectOfType<CharSelectionController>().OpenUpgrades();
		const string E = "UI Root/EndUpgrade(Clone)";
		Session.Run("wait 15", "click " + E + "/Chains/Grid/Upgrade(Clone)[0]/Increase");
		Assert.Equal("Medals: 25252524", Label(E + "/Medals"));
		// The first Back asks a question, True confirms it, and the second Back leaves the screen.
		Session.Run("click " + E + "/Back", "click UI Root/Question(Clone)/Buttons/True", "click " + E + "/Back");

		Assert.True(Progress.HasUpgrade("Strength_1"));
		Assert.True(SaveLoadXML.Load("Save1", out SaveContainer saved));
		Assert.Equal("Strength_1", Assert.Single(saved.progress.upgrades).name);

		Session.Run("click UI Root/Intro/CharSelection/Name", "type Alex", "click UI Root/Intro/CharSelection/Submit", "wait 300");
		ZombieCombatant main = ZombieManager.GetInstance().partyManager.party[0] as ZombieCombatant;
		// The new character is expected to gain one point of strength from the Strength_1 upgrade
		// over its base intelligence.
		Assert.Equal(main.baseIntelligence + 1, main.baseStrength);
	}

	[Fact]
	public void SavedGameShowsInItsSlotAndLoads()
	{
		// The run starts a game, leaves through Escape and the settings' MainMenu with the
		// confirmation, then opens Start again so the slots can be read.
		Session.Run("click UI Root/MainMenu/Main/Start", "click UI Root/MainMenu/SaveGame/Slot1", "wait 90",
			"click UI Root/Intro/CharSelection/Tutorial", "click UI Root/Intro/CharSelection/Name", "type Alex", "click UI Root/Intro/CharSelection/Submit", "wait 300",
			"key Escape", "click UI Root/Settings(Clone)/PC/MainMenu", "click UI Root/Question(Clone)/Buttons/True", "wait 90",
			"click UI Root/MainMenu/Main/Start");

		Assert.Equal("Alex", Label("UI Root/MainMenu/SaveGame/Slot1/Name"));
		Assert.EndsWith(" - Day: 1", Label("UI Root/MainMenu/SaveGame/Slot1/Date"));

		Session.Run("click UI Root/MainMenu/SaveGame/Slot1", "wait 90");
		// The flag stays false when no error occurred during the load.
		Assert.False(ZombieManager.exception);
		Assert.Equal("Student", ZombieManager.GetInstance().partyManager.party[0].mCombatantID);
		Assert.Single(ZombieManager.GetInstance().partyManager.party);
		Assert.Equal("Day: 1", Label("UI Root/GuiIngameMenu(Clone)/Main/Day"));
	}
}
