/*
 * Each time it is enabled, asks the combat manager to play the attack animation for fighter.
 */
using UnityEngine;

public class DebugTriggerAttack : MonoBehaviour {
		public ManagerSama manager;
		public Combatant fighter;
	
		private CombatManager cManager;
	
		// Use this for initialization
		void OnEnable () 
		{
			// Falls back to the scene object named ManagerSama when none is assigned.
			if(manager == null)
				manager = GameObject.Find("ManagerSama").GetComponent<ManagerSama>();

			cManager = manager.combatManager;
			cManager.AnimateAttack( fighter );
		}
}
