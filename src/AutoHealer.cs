/*
 * At the end of every combat turn, checks the fighting party and fully heals the first member
 * below hpPercent of their maximum HP, then refreshes the HUD and queues a dialogue entry.
 * Handlers are subscribed on enable. At combat end, Kill removes both handlers and destroys the
 * object.
 */
using UnityEngine;
using System.Collections.Generic;
using PixelCrushers.DialogueSystem;

public class AutoHealer : MonoBehaviour
{
    public string dialogNode;
    public int hpPercent = 25;

    void OnEnable()
    {
        CombatManager.TurnEnd += new CombatManager.OnTurnEnd(Check);
        CombatManager.CombatEnd += new CombatManager.OnCombatEnd(Kill);
    }

    void OnDiable()
    {
    }

    public void Check()
    {
        List<Combatant> party = ZombieManager.GetInstance().combatManager.goodGuys;
        int value = 100;

        foreach (Combatant com in party)
        {
            // Percentage of maximum HP, truncated to an int and compared against hpPercent.
            value = (int)((com.GetCurrentHP() / com.CalculateMaxHP(true)) * 100);

            if (value < hpPercent)
            {
                com.HealCurrentHP(9999);
                DeadAgeCombatHUD.Instance.UpdateUI();
                DialogueManager.Instance.GetComponent<DialogueQueue>().AddDialogue(dialogNode, false);
                // Only one member is healed per turn end; anyone else below the threshold waits
                // for a later turn.
                break;
            }
        }
    }

    public void Kill()
    {
        CombatManager.TurnEnd -= new CombatManager.OnTurnEnd(Check);
        CombatManager.CombatEnd -= new CombatManager.OnCombatEnd(Kill);
        Destroy(gameObject);
    }
}
