/// <summary>
/// Button states for dialog choices, gear slots, item actions and paging, plus All and None.
/// </summary>
public enum SD_ButtonState
{
	Accept,
	Retreat,
	Deny,
    Equip,
	Sell,
	Party,
	Up,
	Down,
	Uninvite,

	Head,
	Melee,
	Chest,
	Hand,
	Range,
	Legs,
	Tool,
	Ammo,
	Feet,
	Kit,
	Use,
	Upgrade,
    Prev,
    Next,
    Unequip,
	
	Tech,
	Sani,

	All,

	None
}
