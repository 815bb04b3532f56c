/*
 * When enabled, puts defenseBuff on its own combatant as both caster and target, shows a Defending
 * floater and finishes the parent's SequentialEvent.
 */
using UnityEngine;

public class CombatActionDefense : MonoBehaviour {
	LocalVariables locals;
	ManagerSama manager;
	public BuffOnAttribute defenseBuff;
	void OnEnable()
	{
		if(locals == null)
		{
			locals = transform.parent.parent.GetComponent<LocalVariables>();
			manager = locals.GetComponent<SequentialEventManager>().manager;
		}


		Combatant me = transform.root.GetComponent<Combatant>();

		manager.buffManager.InstantiateBuff(defenseBuff, me, me, null);

		manager.combatManager.DoATextFloater(me, Color.yellow, "Defending");

		transform.parent.GetComponent<SequentialEvent>().FinishHim();
	}
}
