using System;
using System.Collections.Generic;

/// <summary>
/// What the player keeps from game to game in a save slot: bought medal upgrades, medals, deaths
/// and wins, the story events that already happened, achievements and the statistics over all
/// games, the difficulty choice and how many games were started. Saved inside the SaveContainer.
/// </summary>
[Serializable]
public class Progress
{
    private static Progress instance = null;

    public static Progress Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Progress();
            }
            return instance;
        }
        set { instance = value; }
    }

    public List<StoryMarker> events = new List<StoryMarker>();
    public List<Upgrade> upgrades = new List<Upgrade>();
    public int medals;
    public int deaths;
    public int wins;
    public bool dead;
    public int progress;
    public bool hardcore;
    public bool casual;
    public List<Achievement> achieved = new List<Achievement>();
    public StatContainer stats = new StatContainer();

    /// <summary>
    /// Starts the slot afresh.
    /// </summary>
    public static void Reset()
    {
        instance = new Progress();
        Stats.LoadStats(instance.stats);
        Achievements.Load(instance.achieved);
    }

    /// <summary>
    /// The bought upgrades of type T (all of them for Upgrade), as a new list.
    /// </summary>
    public static List<T> GetUpgradeType<T>() where T : Upgrade
    {
        List<T> result = new List<T>();
        foreach (Upgrade u in Instance.upgrades)
        {
            if (u is T)
            {
                result.Add((T)u);
            }
        }
        return result;
    }

    public static bool HasUpgrade(string name)
    {
        foreach (Upgrade u in Instance.upgrades)
        {
            if (u.name == name)
            {
                return true;
            }
        }
        return false;
    }
}
