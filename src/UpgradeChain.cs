using System;
using System.Collections.Generic;

/// <summary>
/// A row of upgrades on the upgrade screen, bought one after the other.
/// </summary>
[Serializable]
public class UpgradeChain
{
    public string name = string.Empty;
    public List<Upgrade> upgrades = new List<Upgrade>();
}
