/*
 * Each time the object is enabled, starts the chosen dungeon through the manager and then finishes
 * an attached SequentialEvent, if there is one.
 */
using UnityEngine;

public class DungeonStarter : MonoBehaviour 
{
    public ManagerSama manager;
    public Dungeon toStart;

    void OnEnable()
    {
        manager.adventureManager.StartDungeon(toStart,false);

        if (GetComponent<SequentialEvent>())
        {
            GetComponent<SequentialEvent>().FinishHim();
        }
    }
}
