namespace ChartboostSDK
{
	/// <summary>
	/// These enums list possible types of analytics calls for a given level changed event.
	/// </summary>
	public enum CBLevelType
	{
		HIGHEST_LEVEL_REACHED = 1,
		CURRENT_AREA = 2,
		CHARACTER_LEVEL = 3,
		
		//Level types with associated context by index #
		OTHER_SEQUENTIAL = 4,
		OTHER_NONSEQUENTIAL = 5
	}
}
