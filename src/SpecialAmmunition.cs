/*
 * SpecialAmmo is Gear that carries a round count capped by maxAmount; TrapMun goes into the tech
 * slot and MedicalMun into the medical slot of CombatantEquipment. When both the equipped stack
 * and the used one are partly filled, their UseItem pours rounds from the used item into the
 * equipped one instead of swapping; otherwise they defer to the base UseItem. Cost scales with how
 * full the stack is.
 */
using UnityEngine;

public class SpecialAmmo : Gear
{
    public int amount;
    public int maxAmount = 10;

    public SpecialAmmo() { }

    /// <summary>
    /// value is not stored here; subclass constructors set maxAmount and then pass value to Init.
    /// </summary>
    public SpecialAmmo(GuiList.ItemType type, int value)
        : base(type, 0, null)
    {

    }

    public int currentAmount
    {
        get { return amount; }
        set { amount = value; }
    }

    /// <summary>
    /// Any value outside 1..maxAmount gives a full stack. Example with maxAmount 10: the default -1
    /// gives 10, 4 gives 4, and 12 gives 10. maxAmount must be set before calling.
    /// </summary>
    protected void Init(int value)
    {
        if (value <= 0 || value > maxAmount)
        {
            amount = maxAmount;
        }
        else
        {
            amount = value;
        }
    }

    public bool CheckAmmo()
    {
        bool lResult = false;

        if (amount >= 1)
        {
            lResult = true;
        }
        return lResult;
    }

    public override Costs GetCost()
    {
        // Float division keeps the fraction before rounding up: 3 of 10 gives ceil(1.5) = 2 Mats,
        // a full stack gives 5, and an empty one gives 0.
        return new Costs(Ressource.Mats, Mathf.CeilToInt(5 * ((float)currentAmount / (float)maxAmount)));
    }
}

public class TrapMun : SpecialAmmo
{
    public TrapMun() { }

    public TrapMun(int level, int value = -1)
        : base(GuiList.ItemType.specialAmmunition, value)
    {
        mItemLevel = 1;
        maxAmount = 10;
        Init(value);
    }

    public override Item UseItem(Combatant combatant)
    {
        // An empty tech slot goes straight to the base UseItem. With it filled, temp combatants
        // get a notification and unequippable slots refuse, both returning null.
        Gear oldAmmo = combatant.mEquipment.TechSlot;

        if (oldAmmo == null)
        {
            Debug.Log("No old ammo");
            return base.UseItem(combatant);
        }
        else
        {
            Debug.Log("Yes old ammo");

            if (combatant.temp)
            {
                NotificationManager.DisplayNotification("Tmp_Combatant", "Tmp_Combatant_desc", .5f);
                return null;
            }
            else if (combatant.mEquipment.IsUnequippable(mItemType))
            {
                return null;
            }
        }

        // The cast expects the tech slot to hold a TrapMun.
        TrapMun mun = (TrapMun)oldAmmo;

        if (mun.currentAmount != mun.maxAmount && currentAmount != maxAmount)
        {
            Debug.Log("Compatible ammos");

            // Moves as many rounds as the equipped stack lacks, limited by what this one holds.
            // Example: equipped 7/10 and this 5/10 move 3, leaving 10 and 2; equipped 4/10 and
            // this 2/10 move 2, leaving 6 and 0.
            int difference = mun.maxAmount - mun.currentAmount;

            if (currentAmount < difference)
            {
                difference = currentAmount;
            }
            currentAmount -= difference;
            mun.currentAmount += difference;

            AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.ammoReload));
            Debug.Log("Mergen ammo use");
            Book.UpdateData();
            return null;
        }
        else
        {
            return base.UseItem(combatant);
        }
    }

    public override string GetSpriteName()
    {
        return "TrapMun_2";
    }

    public override string GetName()
    {
        return Localization.Get("TrapMun_2");
    }

    public override string GetLocaName()
    {
        return "TrapMun_2";
    }
}

public class MedicalMun : SpecialAmmo
{
    public MedicalMun() { }

    public MedicalMun(int level, int value = -1)
        : base(GuiList.ItemType.medicalAmmunition, value)
    {
        maxAmount = 10;
        mItemLevel = 1;
        Init(value);
    }

    /// <summary>
    /// Same flow as TrapMun.UseItem, but against SaniSlot and with a MedicalMun cast.
    /// </summary>
    public override Item UseItem(Combatant combatant)
    {
        Gear old = combatant.mEquipment.SaniSlot;

        if (old == null)
        {
            Debug.Log("No old ammo");
            return base.UseItem(combatant);
        }
        else
        {
            Debug.Log("Yes old ammo");

            if (combatant.temp)
            {
                NotificationManager.DisplayNotification("Tmp_Combatant", "Tmp_Combatant_desc", .5f);
                return null;
            }
            else if (combatant.mEquipment.IsUnequippable(mItemType))
            {
                return null;
            }
        }

        MedicalMun mun = (MedicalMun)old;

        if (mun.currentAmount != mun.maxAmount && currentAmount != maxAmount)
        {
            Debug.Log("Compatible ammos");

            int difference = mun.maxAmount - mun.currentAmount;

            if (currentAmount < difference)
            {
                difference = currentAmount;
            }
            currentAmount -= difference;
            mun.currentAmount += difference;

            AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.ammoReload));
            Debug.Log("Mergen ammo use");
            Book.UpdateData();
            return null;
        }
        else
        {
            return base.UseItem(combatant);
        }
    }

    public override string GetSpriteName()
    {
        // Unlike TrapMun's fixed key, the sprite and localization keys carry the item level, for
        // example MedicalMun_1 at level 1.
        return "MedicalMun_" + mItemLevel.ToString();
    }

    public override string GetName()
    {
        return Localization.Get("MedicalMun_" + mItemLevel.ToString());
    }

    public override string GetLocaName()
    {
        return "MedicalMun_" + mItemLevel.ToString();
    }
}
