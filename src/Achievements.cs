using System.Collections.Generic;

/// <summary>
/// The achievements gained in this save slot. They are kept with Progress; no platform
/// achievement service is here, so they stay in the game.
/// </summary>
public static class Achievements
{
    private static List<string> achieved = new List<string>();

    public static void GiveAchievement(string id)
    {
        if (!achieved.Contains(id))
        {
            achieved.Add(id);
        }
    }

    public static List<Achievement> SaveAchieved()
    {
        List<Achievement> result = new List<Achievement>();
        foreach (string id in achieved)
        {
            result.Add(new Achievement(id));
        }
        return result;
    }

    public static void Load(List<Achievement> list)
    {
        achieved.Clear();
        if (list == null)
        {
            return;
        }
        foreach (Achievement a in list)
        {
            GiveAchievement(a.id);
        }
    }
}
