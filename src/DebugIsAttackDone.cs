/*
 * When enabled, finds its fighter and the LocalVariables on that fighter's "CombatAction(Clone)"
 * child, then passes the fighter to CheckAttackDone every frame.
 */
using UnityEngine;

public class DebugIsAttackDone : MonoBehaviour {

	private LocalVariables locals;

	public Combatant fighter;
	
	void OnEnable()
	{
		if(fighter == null)
		fighter = transform.root.GetComponent<Combatant>();

		if(locals == null)
		locals = fighter.transform.FindChild("CombatAction(Clone)").GetComponent<LocalVariables>();
	}
	
	void Update()
	{
		CheckAttackDone(fighter);
	}
	
	public void CheckAttackDone(Combatant fighter)
	{
	}
}
