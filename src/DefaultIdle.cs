/*
 * On start, fires the Animator trigger named for the chosen weapon, such as "Equip Rifle", through
 * this object's Combatant. The names must match the animator's trigger parameters exactly.
 */
using UnityEngine;

public class DefaultIdle : MonoBehaviour {

		public enum Weapon { Melee, Pistol, Gunblade, Rifle, Thrown }
	
	public Weapon weapon;
	
	void Start()
	{
		switch (weapon)
		{
		case Weapon.Melee:
			GetComponent<Combatant>().GetAnimator().SetTrigger("Equip Melee");
			break;
		case Weapon.Pistol:
			GetComponent<Combatant>().GetAnimator().SetTrigger("Equip Pistol");
			break;
		case Weapon.Gunblade:
			GetComponent<Combatant>().GetAnimator().SetTrigger("Equip Gunblade");
			break;
		case Weapon.Rifle:
			GetComponent<Combatant>().GetAnimator().SetTrigger("Equip Rifle");
			break;
		case Weapon.Thrown:
			GetComponent<Combatant>().GetAnimator().SetTrigger("Equip Thrown");
			break;
		}
	}

}
