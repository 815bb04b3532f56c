using System.Collections.Generic;
using System.Text;

/// <summary>
/// Keeps the statistics in three sets: over all games (saved with Progress), of the running game
/// (saved with the game) and of the running day (for the day's resource report).
/// </summary>
public static class Stats
{
    private static Dictionary<Parameter, int> global = new Dictionary<Parameter, int>();
    private static Dictionary<Parameter, int> local = new Dictionary<Parameter, int>();
    private static Dictionary<Parameter, int> dayly = new Dictionary<Parameter, int>();

    public static void IncreaseStat(Statistic stat)
    {
        IncreaseStat(stat, true);
    }

    /// <summary>
    /// Counts the statistic over all games; with local set also for the running game and day.
    /// </summary>
    public static void IncreaseStat(Statistic stat, bool local)
    {
        Apply(global, stat);
        if (local)
        {
            Apply(Stats.local, stat);
            Apply(dayly, stat);
        }
    }

    private static void Apply(Dictionary<Parameter, int> set, Statistic stat)
    {
        int old = Get(set, stat.StatToInc);
        if (stat.Check)
        {
            if (stat.value > old)
            {
                set[stat.StatToInc] = stat.value;
            }
        }
        else
        {
            set[stat.StatToInc] = old + stat.value;
        }
    }

    private static int Get(Dictionary<Parameter, int> set, Parameter p)
    {
        int v;
        return set.TryGetValue(p, out v) ? v : 0;
    }

    /// <summary>
    /// The stat as the running game counts it (quests measure their targets from it).
    /// </summary>
    public static int GetStat(Parameter p)
    {
        return Get(local, p);
    }

    public static int GetLocalStat(Parameter p)
    {
        return Get(local, p);
    }

    public static int GetDaylyStat(Parameter p)
    {
        return Get(dayly, p);
    }

    public static void ResetLocalStat()
    {
        local.Clear();
        dayly.Clear();
    }

    public static void ResetDaylyStat()
    {
        dayly.Clear();
    }

    /// <summary>
    /// One localized stat name per line (the values are those over all games), matching GetStatReportValues line by line.
    /// </summary>
    public static string GetStatReport(List<Parameter> parameters)
    {
        StringBuilder sb = new StringBuilder();
        foreach (Parameter p in parameters)
        {
            sb.Append(Localization.Get(p.ToString())).Append('\n');
        }
        return sb.ToString();
    }

    public static string GetStatReportValues(List<Parameter> parameters)
    {
        StringBuilder sb = new StringBuilder();
        foreach (Parameter p in parameters)
        {
            sb.Append(Get(global, p)).Append('\n');
        }
        return sb.ToString();
    }

    public static StatContainer SaveStats()
    {
        return Save(global);
    }

    public static StatContainer SaveLocalStats()
    {
        return Save(local);
    }

    public static StatContainer SaveDaylyStats()
    {
        return Save(dayly);
    }

    public static void LoadStats(StatContainer c)
    {
        Load(global, c);
    }

    public static void LoadLocalStats(StatContainer c)
    {
        Load(local, c);
    }

    public static void LoadDaylyStats(StatContainer c)
    {
        Load(dayly, c);
    }

    private static StatContainer Save(Dictionary<Parameter, int> set)
    {
        StatContainer c = new StatContainer();
        foreach (KeyValuePair<Parameter, int> kv in set)
        {
            c.stats.Add(new Statistic(kv.Key, kv.Value));
        }
        return c;
    }

    private static void Load(Dictionary<Parameter, int> set, StatContainer c)
    {
        set.Clear();
        if (c == null)
        {
            return;
        }
        foreach (Statistic s in c.stats)
        {
            set[s.StatToInc] = s.value;
        }
    }
}
