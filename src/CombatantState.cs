/// <summary>
/// Overall condition of a combatant: none, unavailable, a need such as hunger, death or having a
/// job.
/// </summary>
public enum CombatantState
{
	None,
	Unavailable,
	Sad,
	Hungry,
	Sick,
	Death,
	HasJob
}
