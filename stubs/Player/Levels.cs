// The start's levels: for each level that the game loads, the root objects that its scene would hold.
// No scene files are written: level 0 is the main menu page (a prefab in src/Resources), every other
// level is the game level: its GUI root (the "GameGUI" prefab) and the game's own ManagerSama, which
// builds the managers from the "ManagerConstructor" asset.
using System.Collections.Generic;
using PixelCrushers.DialogueSystem;
using UnityEngine;

public static class Levels
{
    public static IEnumerable<GameObject> Load(int index, string name)
    {
        if (index == 0 || name == "MainMenu")
            return new[] { PlatformSimulator(), Page("MainMenu") };
        return new[] { DialogueManagerObject(), Page("GameGUI"), Page("CombatHUD"), ManagerSama() };
    }

    /// <summary>A page prefab placed in the level under its own name, as a scene holds it.</summary>
    static GameObject Page(string prefab)
    {
        var go = (GameObject)Object.Instantiate(Resources.Load(prefab));
        go.name = ((GameObject)Resources.Load(prefab)).name;
        return go;
    }

    static GameObject PlatformSimulator()
    {
        var go = new GameObject("PlatformSimulator");
        go.AddComponent<PlatformSimulator>();
        return go;
    }

    static GameObject ManagerSama()
    {
        var go = new GameObject("ManagerSama");
        go.SetActive(false);
        go.AddComponent<ZombieManager>().UseManagerConstructor = true;
        go.SetActive(true);
        return go;
    }

    static GameObject DialogueManagerObject()
    {
        var go = new GameObject("Dialogue Manager");
        go.AddComponent<DialogueSystemController>();
        go.AddComponent<DialogueQueue>();
        return go;
    }
}
