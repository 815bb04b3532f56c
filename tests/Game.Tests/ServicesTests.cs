using System.Collections.Generic;
using Xunit;

public class ServicesTests
{
	[Fact]
	public void StatisticsAddAmountsAndKeepHighestLevels()
	{
		Stats.ResetLocalStat();
		Stats.IncreaseStat(new Statistic(Parameter.Kill_Zombie, 1));
		Stats.IncreaseStat(new Statistic(Parameter.Kill_Zombie, 2, false), true);
		Stats.IncreaseStat(new Statistic(Parameter.Survived_days, 3, true));
		Stats.IncreaseStat(new Statistic(Parameter.Survived_days, 2, true));
		Stats.IncreaseStat(new Statistic(Parameter.Completed_Quests, 1), false);

		Assert.Equal(3, Stats.GetLocalStat(Parameter.Kill_Zombie));
		Assert.Equal(3, Stats.GetDaylyStat(Parameter.Kill_Zombie));
		Assert.Equal(3, Stats.GetLocalStat(Parameter.Survived_days));
		Assert.Equal(0, Stats.GetLocalStat(Parameter.Completed_Quests));

		StatContainer saved = Stats.SaveLocalStats();
		Stats.ResetLocalStat();
		Stats.LoadLocalStats(saved);
		Assert.Equal(3, Stats.GetLocalStat(Parameter.Kill_Zombie));
	}

	[Fact]
	public void BoughtMedalUpgradesUnlockTheirClass()
	{
		Progress.Reset();
		Progress.Instance.upgrades.Add(new ClassUpgrade { name = "Unlock_Soldier", classIdent = ClassType.All, medalCosts = 3 });
		Progress.Instance.upgrades.Add(new LevelUpgrade { name = "Start_Level", level = 2 });

		Assert.True(Progress.HasUpgrade("Unlock_Soldier"));
		Assert.False(Progress.HasUpgrade("Unknown"));
		Assert.Single(Progress.GetUpgradeType<ClassUpgrade>());
		Assert.Equal(2, Progress.GetUpgradeType<Upgrade>().Count);
	}

	[Fact]
	public void QuestPacketKeepsAFailure()
	{
		ReturnPacket rp = new ReturnPacket();
		rp.SetState(Quest.State.Initialized);
		Assert.True(rp.IsUpdate());
		rp.SetState(Quest.State.Failed);
		rp.SetState(Quest.State.Completed);
		Assert.Equal(Quest.State.Failed, rp.state);
		Assert.False(rp.IsUpdate());
	}
}
