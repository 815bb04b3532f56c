/*
 * Adds one to the assigned combatant's Level each time this object is enabled.
 */
using UnityEngine;

public class LevelUp : MonoBehaviour
{
    public Combatant luckyDuck;

    void OnEnable()
    {
        luckyDuck.Level++;
    }
}
