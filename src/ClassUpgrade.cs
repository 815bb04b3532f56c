using System;

/// <summary>
/// Unlocks the class classIdent on the character selection.
/// </summary>
[Serializable]
public class ClassUpgrade : Upgrade
{
}
