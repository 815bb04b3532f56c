using System.Collections.Generic;
using PixelCrushers.DialogueSystem;

/// <summary>
/// Keeps the PlayerKnows flags that the dialogues read from the Lua table PlayerKnows, and saves
/// and loads them with the game.
/// </summary>
public class LuaManager
{
    private static LuaManager instance = null;

    private Dictionary<string, bool> playerKnows = new Dictionary<string, bool>();

    public static LuaManager GetInstance()
    {
        if (instance == null)
        {
            instance = new LuaManager();
        }
        return instance;
    }

    public void SetPlayerKnows(string key, bool value)
    {
        playerKnows[key] = value;
        string luaKey = key.Replace("\\", "\\\\").Replace("\"", "\\\"");
        Lua.Run("if PlayerKnows == nil then PlayerKnows = {} end; PlayerKnows[\"" + luaKey + "\"] = " + (value ? "true" : "false"));
    }

    public bool GetPlayerKnows(string key)
    {
        bool value;
        return playerKnows.TryGetValue(key, out value) && value;
    }

    public PlayerKnowsContainer Save()
    {
        PlayerKnowsContainer c = new PlayerKnowsContainer();
        foreach (KeyValuePair<string, bool> kv in playerKnows)
        {
            c.keys.Add(kv.Key);
            c.values.Add(kv.Value);
        }
        return c;
    }

    public void Load(PlayerKnowsContainer c)
    {
        playerKnows.Clear();
        if (c == null)
        {
            return;
        }
        for (int i = 0; i < c.keys.Count && i < c.values.Count; i++)
        {
            SetPlayerKnows(c.keys[i], c.values[i]);
        }
    }
}
