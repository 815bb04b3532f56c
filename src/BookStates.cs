/// <summary>
/// States of the book interface, covering inventory and skill pages, fight, shop, back and closing.
/// </summary>
public enum BookStates
{
	None,

	Inventory,
	Notes,
	CampInventory,
	ActiveSkills,
	PassiveSkills,
	Jobs,
	Quests,

	Prefight,
	Postfight,
	Achievements,
	Map,
	Overview,
	Back,

	MedInventory,
	Statistics,

	Fight,
	MiddleFight,
	
	Shop,

	CloseBook,

	Startup
}
