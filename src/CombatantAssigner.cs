/*
 * Lets objects under a combatant find the Combatant on their parent; it is cached in Start and
 * looked up again on request while still null.
 */
using UnityEngine;

public class CombatantAssigner : MonoBehaviour {

	private Combatant myCombatant;
	
	// Use this for initialization
	void Start () {
		myCombatant = transform.parent.GetComponent<Combatant>();
	}

	public Combatant GetCombatant ()
	{
		if (myCombatant == null) myCombatant = transform.parent.GetComponent<Combatant>();
		return myCombatant;
	}
}
