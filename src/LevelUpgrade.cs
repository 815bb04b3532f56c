using System;

/// <summary>
/// The main character starts the game at this level.
/// </summary>
[Serializable]
public class LevelUpgrade : Upgrade
{
    public int level = 1;

    public override void ApplyUpgrade(ZombieCombatant main)
    {
        if (main.Level < level)
        {
            main.LevelUpTo(level);
        }
    }
}
