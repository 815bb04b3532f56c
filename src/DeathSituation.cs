/// <summary>
/// Ways a character can die: starvation, defense combat, adventure, assassination or injury.
/// </summary>
public enum DeathSituation
{
	Starvation,

	DefenseCombat,
	Adventure,
	Assasination,
	Injury
}
