/*
 * When enabled, sends each combatant of the parent's CombatManager whose HP is above zero back to
 * its start position through the root's ManagerSama.
 */
using UnityEngine;

public class FightPositionReset : MonoBehaviour
{
    void OnEnable()
    {
        var cm = transform.parent.GetComponent<CombatManager>();
        foreach (var combatant in cm.combatants)
        {
            if (combatant.GetCurrentHP() > 0)
            {

                transform.root.GetComponent<ManagerSama>().characterManager.ReturnToStartPosition(combatant);
            }
        }
    }
}
