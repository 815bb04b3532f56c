/*
 * Waits until the root combatant's model animator is in an Idle-tagged state on layer 0. One frame
 * later it ends the turn, finishes its SequentialEvent and turns the model toward its own side.
 */
using UnityEngine;
using System.Collections;

public class CombatEndTurn : MonoBehaviour {
	CombatManager combatManager;
	bool fired=false;
    void OnEnable()
    {
		// Reset on each enable so the object can be reused every turn; the flag stops Update from
		// starting the coroutine twice.
		fired=false;
		combatManager = transform.parent.GetComponent<SequentialEventManager>().manager.combatManager;
		TitleManager.CheckTitleError(transform.parent.GetComponent<SequentialEventManager>().manager);
	}

	void Update(){
		Animator modelAnim = transform.root.GetComponent<ZombieCombatant>().GetMyModel.GetComponent<Animator>();

		if (modelAnim.GetCurrentAnimatorStateInfo(0).IsTag("Idle")
            &&
            !fired) 
		{
			fired = true;
			StartCoroutine(FinishEventNextFrame ());
        }
	}

	IEnumerator FinishEventNextFrame(){
		yield return null;
		
		combatManager.EndTurn();
		GetComponent<SequentialEvent>().FinishHim();
		
		ZombieCombatant me = transform.root.GetComponent<ZombieCombatant>();
        Vector3 pos = me.GetMyModel.position;
        if (me.alignment == Combatant.Alignment.goodGuy){

			Debug.Log(me + " gets aligned its rotation" );
			me.RotateModel(pos + Vector3.left);
		} else {
			Debug.Log(me + " gets aligned its rotation" );
			me.RotateModel(pos + Vector3.right);
		}
	}
}
