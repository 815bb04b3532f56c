/// <summary>
/// A combatant of the other title; its presence on a model tells the shadow which title runs.
/// </summary>
public class AngelCombatant : Combatant
{
}
