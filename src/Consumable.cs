/*
 * Medical item of the med inventory. A medkit (type HP) of quality 0 to 3 heals GetPercent(quality)
 * percent of the user's life and cures sickness; it is used up on use.
 */
using System;
using UnityEngine;

[Serializable]
public class Consumable : Item
{
    public enum ConsumableType
    {
        none = 0,
        HP = 1
    }

    public ConsumableType type;
    public int quality;

    public Consumable()
    {
    }

    // The form syringes use.
    public Consumable(ConsumableType cType, int q) : this(cType, q, GuiList.ItemType.syringe)
    {
    }

    public Consumable(ConsumableType cType, int q, GuiList.ItemType iType) : base(iType, q)
    {
        type = cType;
        quality = q;
    }

    // Share of the maximum life a medkit of this quality heals.
    public static int GetPercent(int quality)
    {
        return 25 + 25 * Mathf.Clamp(quality, 0, 3);
    }

    public override string GetName()
    {
        return Localization.Get(GetLocaName());
    }

    public override string GetLocaName()
    {
        return mItemType.ToString() + "_" + quality.ToString();
    }

    public override string GetSpriteName()
    {
        return GetLocaName();
    }

    public override Item UseItem(Combatant combatant)
    {
        if (type == ConsumableType.HP)
        {
            combatant.HealCurrentHP((float)GetPercent(quality));
            if (combatant.state == CombatantState.Sick)
                combatant.ResetState(CombatantState.None);
        }
        AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.heal));
        ZombieManager.GetInstance().partyManager.RemoveItem(this);
        return null;
    }
}
