/*
 * ScriptableObject asset holding a game version string and build number.
 */
using UnityEngine;

public class GameVersionStorage : ScriptableObject {

    public string gameVersion;
    public int gameBuild;
}
