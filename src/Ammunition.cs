/*
 * Stack of rounds for one weapon type, equipped in the ammo slot. Its attributes add damage to
 * ranged hits. Using it on a combatant whose loaded ammunition is of the same kind tops that up
 * instead of swapping it.
 */
using System;
using UnityEngine;

[Serializable]
public class Ammunition : Gear
{
    public GuiList.WeaponType weaponType;
    public GuiList.AmmunitionType mAmmoType;
    public int maxAmount = 30;
    private int amount;

    public Ammunition() : base()
    {
    }

    public Ammunition(GuiList.WeaponType wType, GuiList.AmmunitionType aType)
        : base(GuiList.ItemType.ammunition, 0, null)
    {
        weaponType = wType;
        mAmmoType = aType;
    }

    public int Amount
    {
        get { return amount; }
        set { amount = value; }
    }

    public override string GetLocaName()
    {
        return "ammunition_" + weaponType.ToString() + "_" + mAmmoType.ToString();
    }

    public override Costs GetCost()
    {
        return new Costs(Ressource.Mats, Mathf.CeilToInt(5 * ((float)Amount / (float)maxAmount)));
    }

    public override Item UseItem(Combatant combatant)
    {
        Ammunition loaded = combatant.mEquipment.AmmoSlot as Ammunition;

        if (loaded != null && loaded.weaponType == weaponType && loaded.mAmmoType == mAmmoType
            && loaded.Amount != loaded.maxAmount && Amount != maxAmount)
        {
            int difference = Mathf.Min(loaded.maxAmount - loaded.Amount, Amount);
            Amount -= difference;
            loaded.Amount += difference;

            if (Amount <= 0)
                ZombieManager.GetInstance().partyManager.RemoveItem(this);

            AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.ammoReload));
            return null;
        }
        return base.UseItem(combatant);
    }
}
