/*
 * Stack of food snacks; value is the share of the maximum life one snack heals (its item level).
 */
using System;

[Serializable]
public class Snack : ConsumableStack
{
    public Snack() : base()
    {
    }

    public Snack(int value, int amount)
        : base(Consumable.ConsumableType.none, value, amount, 10, GuiList.ItemType.snack)
    {
        mItemLevel = value;
    }

    public override string GetName()
    {
        return Localization.Get(GetLocaName());
    }

    public override string GetLocaName()
    {
        return "snack_" + mItemLevel.ToString();
    }

    public override string GetSpriteName()
    {
        return GetLocaName();
    }

    public override Item UseItem(Combatant combatant)
    {
        combatant.HealCurrentHP((float)mItemLevel);
        return base.UseItem(combatant);
    }
}
