/*
 * Raises a combatant's current HP up to a percentage of its max HP without ever lowering it; it
 * runs on enable when onEnable is set.
 */
using UnityEngine;

public class Healing : MonoBehaviour
{
    public bool onEnable;
    public string combatant;
    public int healPercent;

    void OnEnable()
    {
        if (onEnable)
        {
            Heal();
        }
    }

    public void Heal()
    {
        Combatant[] combatants = ZombieManager.GetInstance().combatManager.combatants.ToArray();
        Combatant tarCombatant = null;
        string ID = "none";
        // "[Player]" resolves to the first party member's ID; any other text is used as the ID
        // itself.
        if (combatant == "[Player]")
        {
            ID = ZombieManager.GetInstance().partyManager.party[0].mCombatantID;
        }
        else
        {
            ID = combatant;
        }
        foreach (Combatant comb in combatants)
        {
            if (comb.mCombatantID == ID)
            {
                tarCombatant = comb;
                break;
            }
        }
        // When no combatant has a matching ID, nothing changes.
        if (tarCombatant != null)
        {
            // Example: max HP 200 and healPercent 50 give a target of 100, so a combatant at 80
            // rises to 100 and one at 120 keeps 120.
            float maxHP = tarCombatant.CalculateMaxHP(true) * (healPercent / 100f);
            if (tarCombatant.GetCurrentHP() < maxHP)
            {
                tarCombatant.SetCurrentHP(maxHP);
            }
        }
    }
}
