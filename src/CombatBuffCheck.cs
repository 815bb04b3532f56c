/*
 * When enabled and defend is false, passes the damage stored in LocalVariables through each
 * OnDealDmg buff on the attacking root combatant.
 */
using UnityEngine;

public class CombatBuffCheck : MonoBehaviour {
	public bool defend;
	private BuffManager mBuffer;
	CombatManager mCombatter;
	
	void OnEnable()
	{
		if(mBuffer==null)
			mBuffer = transform.parent.GetComponent<SequentialEventManager>().manager.buffManager;
		if(mCombatter == null)
			mCombatter = transform.parent.GetComponent<SequentialEventManager>().manager.combatManager;
		if(!defend)
		{
			// Group attack: each target starts from a fresh copy of the base damage and then has
			// every buff applied in turn, so Damage ends up holding the result for the last
			// target.
			if(transform.parent.parent.GetComponent<LocalVariables>().Target == null)
			{
				var baseDamage = transform.parent.parent.GetComponent<LocalVariables>().Damage;
				foreach(Combatant c in transform.parent.parent.GetComponent<LocalVariables>().Targets.mFighters)
				{
					transform.parent.parent.GetComponent<LocalVariables>().Damage = baseDamage.CloneCopy();
					foreach(BuffOnDealDmg bodd in mBuffer.GetBuffsByTarget<BuffOnDealDmg>(transform.root.GetComponent<Combatant>(), BuffBase.BuffBehaviour.OnDealDmg))
					{
						transform.parent.parent.GetComponent<LocalVariables>().Damage = mBuffer.CheckBuffOnDealDmg(bodd, transform.parent.parent.GetComponent<LocalVariables>().Damage, c);
						
						Debug.Log("Transmitted Dmg from " + transform.root.GetComponent<Combatant>() + " was manipulated by offensive buff and is now: " + transform.parent.parent.GetComponent<LocalVariables>().Damage.PhysicalDamage + " " + transform.parent.parent.GetComponent<LocalVariables>().Damage.PsiDamage);
					}
				}
			}else
			{
				
				// Single target: buffs are folded into the existing Damage one after another, each
				// seeing the previous result.
				foreach(BuffOnDealDmg bodd in mBuffer.GetBuffsByTarget<BuffOnDealDmg>(transform.root.GetComponent<Combatant>(), BuffBase.BuffBehaviour.OnDealDmg))
				{
					transform.parent.parent.GetComponent<LocalVariables>().Damage = mBuffer.CheckBuffOnDealDmg(bodd, transform.parent.parent.GetComponent<LocalVariables>().Damage, transform.parent.parent.GetComponent<LocalVariables>().Target);
					
					Debug.Log("Transmitted Dmg from " + transform.root.GetComponent<Combatant>() + " was manipulated by offensive buff and is now: " + transform.parent.parent.GetComponent<LocalVariables>().Damage.PhysicalDamage + " " + transform.parent.parent.GetComponent<LocalVariables>().Damage.PsiDamage);
				}
			}
		}
		
	}
	
}
