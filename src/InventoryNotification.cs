/// <summary>
/// Event hub for what happens in the inventory (an item type clicked, equipped, unequipped or
/// combined), for tutorials and quests to listen to.
/// </summary>
public static class InventoryNotification
{
    public delegate void OnInventoryEvent(InventoryState state, GuiList.ItemType type);
    public static event OnInventoryEvent InventoryEvent;

    public static void FireEvent(InventoryState state, GuiList.ItemType type)
    {
        if (InventoryEvent != null)
        {
            InventoryEvent(state, type);
        }
    }
}
