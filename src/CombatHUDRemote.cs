/*
 * Keeps one on/off flag per combat HUD button, all on after Awake. SetButton and GetButton map
 * each HUDButtons value to its flag, SetAll sets every flag at once, and GetSkillButton reads
 * skill slots by number. The static Instance() returns the last component to awaken.
 */
using UnityEngine;

public class CombatHUDRemote : MonoBehaviour {

	/// <summary>
	/// Only int casts depend on this order. A value outside these members reaches the default
	/// branch, which logs and, in GetButton, returns false.
	/// </summary>
	public enum HUDButtons{
		attack,
		ranged,
		backpack,
		invention,
		basics,
		skill1,
		skill2,
		skill3,
		skill4,
		skill5,
		target1,
		target2,
		target3,
		target4,
		targetBack
	}

	private static CombatHUDRemote instance;

	private bool attack;
	private bool ranged;
	private bool backpack;
	private bool invention;	
	private bool basics;
	private bool skill1;
	private bool skill2;
	private bool skill3;
	private bool skill4;
	private bool skill5;
	private bool target1;
	private bool target2;
	private bool target3;
	private bool target4;
	private bool targetBack;

	// Use this for initialization
	void Awake () {
		instance = this;
		// Every button starts enabled.
		SetAll(true);
	}

	public static CombatHUDRemote Instance(){
		return instance;
	}

	public void SetButton (HUDButtons button, bool value) {
		switch (button) {
		case HUDButtons.attack:
			attack = value;
			break;
		case HUDButtons.ranged:
			ranged = value;
			break;
		case HUDButtons.backpack:
			backpack = value;
			break;
		case HUDButtons.invention:
			invention = value;
			break;
		case HUDButtons.basics:
			basics = value;
			break;
		case HUDButtons.skill1:
			skill1 = value;
			break;
		case HUDButtons.skill2:
			skill2 = value;
			break;
		case HUDButtons.skill3:
			skill3 = value;
			break;
		case HUDButtons.skill4:
			skill4 = value;
			break;
		case HUDButtons.skill5:
			skill5 = value;
			break;
		case HUDButtons.target1:
			target1 = value;
			break;
		case HUDButtons.target2:
			target2 = value;
			break;
		case HUDButtons.target3:
			target3 = value;
			break;
		case HUDButtons.target4:
			target4 = value;
			break;
		case HUDButtons.targetBack:
			targetBack = value;
			break;
		default:
			Debug.Log("Da lief was falsch!");
			break;
		}
	}

	/// <summary>
	/// With false, every flag, the target buttons included, is switched off.
	/// </summary>
	public void SetAll (bool value) {
		attack = value;
		ranged = value;
		backpack = value;
		invention = value;	
		basics = value;
		skill1 = value;
		skill2 = value;
		skill3 = value;
		skill4 = value;
		skill5 = value;
		target1 = value;
		target2 = value;
		target3 = value;
		target4 = value;
		targetBack = value;
	}

	/// <summary>
	/// Numbers skill slots from 1: 1 gives skill1 and 5 gives skill5; 0, 6 or a negative number
	/// returns false.
	/// </summary>
	public bool GetSkillButton(int i) {
		switch (i) {
		case 1:
			return skill1;
		case 2:
			return skill2;
		case 3:
			return skill3;
		case 4:
			return skill4;
		case 5:
			return skill5;
		default:
			return false;
		}
	}

	public bool GetButton (HUDButtons button) {
		switch (button) {
		case HUDButtons.attack:
			return attack;			
		case HUDButtons.ranged:
			return ranged;
		case HUDButtons.backpack:
			return backpack;
		case HUDButtons.invention:
			return invention;
		case HUDButtons.basics:
			return basics;
		case HUDButtons.skill1:
			return skill1;
		case HUDButtons.skill2:
			return skill2;
		case HUDButtons.skill3:
			return skill3;
		case HUDButtons.skill4:
			return skill4;
		case HUDButtons.skill5:
			return skill5;
		case HUDButtons.target1:
			return target1;
		case HUDButtons.target2:
			return target2;
		case HUDButtons.target3:
			return target3;
		case HUDButtons.target4:
			return target4;
		case HUDButtons.targetBack:
			return targetBack;
		default:
			Debug.Log("Da lief was falsch!");
			break;
		}
		return false;
	}
}
