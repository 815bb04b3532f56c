using UnityEngine;

/// <summary>
/// The model of a combatant in the fight scene: its emission points for effects, the weapon models
/// it can show, its selector blob and shadow, and the combatant it belongs to.
/// </summary>
public class DeadAgeModel : MonoBehaviour
{
	public Transform eHead;
	public Transform eFoot;
	public Transform eMiddle;
	public Transform eFloor;
	public Transform eLaunch;
	public Transform eWeapon1;
	public Transform eWeapon2;

	public Transform ShotgunModel;
	public Transform PistolModel;
	public Transform RifleModel;
	public Transform MeleeModel;

	public Transform selectorblob;
	public Transform shadow;

	public Combatant ModelOwner;

	// head, foot, middle, floor, launcher, weapon1, weapon2
	public Transform[] GetEmissionPoints()
	{
		return new Transform[] { eHead, eFoot, eMiddle, eFloor, eLaunch, eWeapon1, eWeapon2 };
	}
}
