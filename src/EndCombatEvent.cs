/*
 * Component whose OnEnable handler runs no code.
 */
using UnityEngine;

public class EndCombatEvent : MonoBehaviour {

    void OnEnable()
    {
              
    }

}
