/*
 * Item for an upgrade kit whose numeric upgradeType picks both its localisation key and its sprite
 * name, which are upgradekit_ followed by the number; for example, type 3 gives upgradekit_3.
 */
using UnityEngine;

[System.Serializable]
public class UpgradeKit : Item {
    public int upgradeType;
    public UpgradeKit() { }
    public UpgradeKit(GuiList.ItemType type, int level, int ut) : base(type, level)
    {
        upgradeType = ut;
    }

    /// <summary>
    /// This constructor always creates a level 0 upgrade kit.
    /// </summary>
    public UpgradeKit(int type) : base(GuiList.ItemType.upgradekit, 0)
    {
        upgradeType = type;
    }

    public override string GetName()
    {
        return Localization.Get("upgradekit_" + upgradeType.ToString());
    }

    public override string GetSpriteName()
    {
        return "upgradekit_" + upgradeType.ToString();
    }

    public override string GetLocaName()
    {
        return "upgradekit_" + upgradeType.ToString();
    }

    /// <summary>
    /// A fixed price of 8 Mats, whatever the type or level.
    /// </summary>
    public override Costs GetCost()
    {
        return new Costs(Ressource.Mats, Mathf.CeilToInt(8));
    }
}
