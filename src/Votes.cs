using UnityEngine;

/// <summary>
/// Asks the player once to rate the game in the store. No store is here, so the prompt reports
/// that rating is not available.
/// </summary>
public static class Votes
{
    private static bool asked = false;

    public static void ShowVotePopup()
    {
        ShowVotePopup(0);
    }

    /// <summary>
    /// Asks from the given day on, and only once.
    /// </summary>
    public static void ShowVotePopup(int fromDay)
    {
        if (asked || ZombieManager.GetInstance().Day < fromDay)
        {
            return;
        }
        asked = true;
        Debug.Log("Votes: rating the game is not available (no store here).");
    }
}
