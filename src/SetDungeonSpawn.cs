/*
 * On enable, writes its index and special encounter into the adventure manager's dungeon-spawn and
 * special-encounter overrides.
 */
using UnityEngine;

public class SetDungeonSpawn : MonoBehaviour
{
    public Encounter.SpecialEncounter special;
    public int index = -1;

    void OnEnable()
    {
        ZombieManager.GetInstance().adventureManager.dungeonSpawnOverride = index;
        ZombieManager.GetInstance().adventureManager.specialOverride = special;
    }
}
