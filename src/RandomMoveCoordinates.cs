/// <summary>
/// Axis choices for random movement: none, one of the three planes, or all three axes.
/// </summary>
public enum RandomMoveCoordinates
{
    None = 0,
    XY = 1,
    XZ = 2,
    YZ = 3,
    XYZ = 4
}
