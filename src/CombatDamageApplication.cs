/*
 * Only caches the combat manager from the grandparent's SequentialEventManager when enabled.
 */
using UnityEngine;

public class CombatDamageApplication : MonoBehaviour {
	private CombatManager mCombatter;
	
	void OnEnable()
	{
		if(mCombatter == null)
			mCombatter = transform.parent.parent.GetComponent<SequentialEventManager>().manager.combatManager;
	}
	
}
