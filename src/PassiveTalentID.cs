/// <summary>
/// Identifies the four passive talents: medical, gear, body and guard.
/// </summary>
public enum PassiveTalentID
{
	Medical,
	Gear,
	Body,
	Guard
}
