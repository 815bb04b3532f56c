using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The asset "ManagerConstructor" that a ManagerSama with UseManagerConstructor set builds its
/// managers from: the prefabs of the manager objects (CombatManager, BuffManager, GameManager,
/// CharacterManager), the configured camp (shop tiers and trader inventory), and what the scene
/// would otherwise give ZombieManager (camp defense dungeon, camp trade events, tutorial).
/// </summary>
public class GameManagerConstructor : ScriptableObject
{
    public GameObject CombatMan;
    public GameObject BuffMan;
    public GameObject GameMan;
    public GameObject CharacterMan;

    public ZombieCamp PartyMan;

    public Dungeon CampDungeon;
    public DefenseCombat CampDefense;
    public List<CampEvent> TradeList = new List<CampEvent>();
    public ZombieTutorialManager Tutorial;

    /// <summary>
    /// The manager prefabs that are set, in the order their Awake and Start run.
    /// </summary>
    public List<GameObject> GetManagerPrefabs()
    {
        List<GameObject> result = new List<GameObject>();
        foreach (GameObject g in new GameObject[] { CombatMan, BuffMan, GameMan, CharacterMan })
        {
            if (g != null)
            {
                result.Add(g);
            }
        }
        return result;
    }
}
