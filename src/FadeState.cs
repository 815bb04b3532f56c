/// <summary>
/// The states of FadeScreenBlocker.fade that other code compares with.
/// </summary>
public static class FadeState
{
    /// <summary>
    /// No fade is running.
    /// </summary>
    public const int None = 0;
}
