/*
 * Component holding a public CombatantTalentAB array, mIntervals, set in the inspector.
 */
using UnityEngine;

public class EnemyTalents : MonoBehaviour {

    public CombatantTalentAB[] mIntervals;
}
