/// <summary>
/// Names the buttons the game reacts to, grouped by name prefix: book navigation, dialog choices,
/// item actions, combat actions and targets.
/// </summary>
public enum AllButtons
{
	/// <summary>
	/// Values count up from 0 in declaration order, so inserting a member shifts every later value.
	/// </summary>
	SubmitName,

	Nav_Party,
	Nav_Inventory,
	Nav_Notes,
	Nav_CampInventory,
	Nav_ActiveSkills,
	Nav_PassiveSkills,
	Nav_Jobs,

	Accept,
	Retreat,
	Deny,
	Equip,
	Sell,
	Up,
	Down,
	Uninvite,

	Nav_Back,

	Combat_Backpack,

	Nav_Prefight,
	Nav_MedInventory,

	Use,
	Upgrade,

	Nav_Postfight,
	Nav_Fight,

	Wave_advance,

	PopupClosed,

	Combat_Melee,
	Combat_Ranged,
	Combat_Trap,
	Combat_Help,
	Combat_Skill1,
	Combat_Skill2,
	Combat_Skill3,
	Combat_Skill4,
	Combat_Skill5,

	Combat_Target1,
	Combat_Target2,
	Combat_Target3,

	ItemShowcase
}
