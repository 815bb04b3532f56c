/*
 * Loads a DefenseCombat asset from Resources by combatName and starts it through the adventure
 * manager, either on enable or when Run is called.
 */
using UnityEngine;

public class StartDefenseCombat : MonoBehaviour
{
    public DefenseCombat combat;
    public bool onEnable = false;
    public string combatName;

    void OnEnable()
    {
        if (onEnable)
            Run();
    }

    public void Run()
    {
        ZombieManager.GetInstance().adventureManager.StartDefenseCombat(Resources.Load<DefenseCombat>(combatName), true);
    }
}
