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

    /// <summary>
    /// Registers the functions that the dialogues' Lua scripts and conditions call: Reaction runs a
    /// quest reaction (e.g. SpecialData, which hands the player's choice to the running special event),
    /// the CampEvent functions answer the camp's trade offer, and the camp-selection functions of
    /// DialogueQueue let the player pick the camp member whom a trade gives to.
    /// </summary>
    private LuaManager()
    {
        Lua.RegisterFunction("Reaction", this, GetType().GetMethod("RunReaction"));
        Lua.RegisterFunction("CampEventPossible", this, GetType().GetMethod("CampEventPossible"));
        Lua.RegisterFunction("CampEventExecute", this, GetType().GetMethod("CampEventExecute"));
        Lua.RegisterFunction("CampEventDecline", this, GetType().GetMethod("CampEventDecline"));
        foreach (string name in new[] { "PrepareCampSelection", "NextCampSelection", "SendCampSelection", "ExecuteCampSelection", "GetCampSelIndex", "CampSelectionExists" })
        {
            Lua.RegisterFunction(name, this, GetType().GetMethod(name));
        }
    }

    public void RunReaction(string type, string arg1, string arg2)
    {
        List<string> args = new List<string>();
        if (arg1 != null) args.Add(arg1);
        if (arg2 != null) args.Add(arg2);
        new Reaction((Reaction.Type)System.Enum.Parse(typeof(Reaction.Type), type), args.ToArray()).Execute(null);
    }

    public bool CampEventPossible()
    {
        return ZombieManager.GetInstance().currentCampEvent.IsPossible();
    }

    public void CampEventExecute()
    {
        ZombieManager.GetInstance().currentCampEvent.Execute();
    }

    public void CampEventDecline()
    {
        ZombieManager.GetInstance().currentCampEvent.Decline();
    }

    public void PrepareCampSelection(bool excludePlayer)
    {
        DialogueQueue.GetInstance().PrepareCampSelection(excludePlayer);
    }

    public void NextCampSelection()
    {
        DialogueQueue.GetInstance().NextCampSelection();
    }

    public void SendCampSelection(int i)
    {
        DialogueQueue.GetInstance().SendCampSelection(i);
    }

    public void ExecuteCampSelection()
    {
        DialogueQueue.GetInstance().ExecuteCampSelection();
    }

    public int GetCampSelIndex()
    {
        return DialogueQueue.GetInstance().GetCampSelIndex();
    }

    /// <summary>Whether the camp has the member that the selection's response i names.</summary>
    public bool CampSelectionExists(int i)
    {
        return DialogueQueue.GetInstance().Numbers[i] <= ZombieManager.GetInstance().partyManager.combatants.Count;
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
