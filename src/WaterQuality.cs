/// <summary>
/// Water quality levels, numbered so that a higher value means better quality.
/// </summary>
public enum WaterQuality
{
    High = 2,
    Medium =1,
    Low = 0,
}
