using System;
using System.Collections.Generic;

/// <summary>
/// The PlayerKnows flags of the dialogue Lua, as saved with the game.
/// </summary>
[Serializable]
public class PlayerKnowsContainer
{
    public List<string> keys = new List<string>();
    public List<bool> values = new List<bool>();
}
