using System;

/// <summary>
/// A medal upgrade bought on the upgrade screen. Bought upgrades are kept in Progress and applied
/// to the main character of every new game whose class they are for (All: every class).
/// </summary>
[Serializable]
public class Upgrade
{
    public string name = string.Empty;
    public int medalCosts;
    public ClassType classIdent = ClassType.All;

    public virtual void ApplyUpgrade(ZombieCombatant main)
    {
    }
}
