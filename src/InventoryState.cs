//state for the _fightInventory
public enum InventoryState
{
	Clicked,
	Equiped,
	Unequiped,
	Combined
}
