/// <summary>
/// Goals a random counting quest can set: crafting items, killing enemies or gathering resources.
/// </summary>
public enum RandomCountingQuestType
{
    CrafItems,
    KillEnemies,
    GatherResources
}
