/// <summary>
/// Kinds of value an argument can hold: integer, float or string.
/// </summary>
public enum ArgumentType
{
    Integer,
    Float,
    String
}
