/// <summary>
/// Character classes with explicit values 0 to 5; All comes after them, at 6.
/// </summary>
public enum ClassType
{
	Student 	= 0,
	Soldier 	= 1,
	Sani 		= 2,
	Bodyguard 	= 3,
	Engineer 	= 4,
	Minion 		= 5,
	All			= 6
}
