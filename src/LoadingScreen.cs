using UnityEngine;

/// <summary>
/// Changes the level, noting for the next level whether a saved game is to be loaded and whether
/// that save only keeps its progress for a new game (the old game is over or empty).
/// </summary>
public static class LoadingScreen
{
    public enum LevelID
    {
        WorldMapCamp = 1
    }

    public static bool loadSavedGame = false;
    public static bool loadNewSavedGame = false;

    public static void ChangeLevel(int level, bool loadSave, bool loadNew)
    {
        loadSavedGame = loadSave;
        loadNewSavedGame = loadNew;
        Application.LoadLevel(level);
    }

    public static void ChangeLevel(string level, bool loadSave)
    {
        loadSavedGame = loadSave;
        loadNewSavedGame = false;
        Application.LoadLevel(level);
    }
}
