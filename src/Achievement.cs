using System;

/// <summary>
/// An achievement the player has gained.
/// </summary>
[Serializable]
public class Achievement
{
    public string id = string.Empty;

    public Achievement()
    {
    }

    public Achievement(string id)
    {
        this.id = id;
    }
}
