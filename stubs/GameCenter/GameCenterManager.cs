// Stand-in for the Game Center (iOS achievements) plug-in's manager: Game Center is not available here,
// so no player is signed in and each call only reports that.
using UnityEngine;

public class GameCenterManager
{
    private static readonly GameCenterManager instance = new GameCenterManager();

    public static GameCenterManager Instance { get { return instance; } }

    public void ShowAchievemntsUI()
    {
        Debug.Log("Game Center is not available: no achievements to show.");
    }

    public void ResetAchievements()
    {
        Debug.Log("Game Center is not available: no achievements to reset.");
    }
}
