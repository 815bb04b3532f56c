/*
 * On enable, sets the first enemy in the manager's combat list to the configured hit points.
 */
using UnityEngine;

public class Tutorial_NurseHP : MonoBehaviour {
    public float forceHP;
    public ManagerSama manager;

	void OnEnable () {
        if(manager == null)
            Debug.LogError(name + " has no manager attribute. Shame on you!");
        manager.combatManager.badGuys[0].SetCurrentHP(forceHP);
	}
}
