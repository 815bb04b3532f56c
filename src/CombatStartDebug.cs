/*
 * Debug launcher for combat. On start it submits a fixed player name through the tutorial manager.
 * An on-screen button adds every combatant in goodguys to the party manager and asks the game
 * manager to prepare the scene named in toLoad.
 */
using UnityEngine;

public class CombatStartDebug : MonoBehaviour {
    public CombatStarter starter;
    public string toLoad;
    public int progress; //in Battle_Quest Manager
    public Combatant[] goodguys;
    void Start()
    {
        ZombieTutorialManager.Instance.SubmitNameDebug("Douche Canoe");
    }
    void OnGUI()
    {
        GUILayout.BeginArea(new Rect(Screen.width / 2, Screen.height / 2, 200, 100));
        GUILayout.BeginVertical("box");
        if (GUILayout.Button("Start Combat"))
        {
            foreach (Combatant combatant in goodguys)
            {
                // Each combatant is registered with AddCombatant before AddToParty puts it into
                // the active party.
                ZombieManager.GetInstance().partyManager.AddCombatant(combatant);
                ZombieManager.GetInstance().partyManager.AddToParty(combatant);
            }
            ZombieManager.GetInstance().PrepareCombat(toLoad, 0);
        }
        GUILayout.EndVertical();
        GUILayout.EndArea();
    }
}
