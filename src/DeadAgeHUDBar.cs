/*
 * Drives the combat action bar for the combatant in hud.whosTurnIsIt. The bar has five talent
 * buttons, a skill bar and a target bar, and only one of the last two shows at a time.
 * StartCombatHud resets both bars and enables the talent buttons from the equipped weapon, talent
 * levels and an optional CombatHUDRemote. Choosing a talent fills the skill bar through
 * UpdateSkillbar, choosing a skill swaps to the target bar through ShowTargetButtons, and Back
 * reverses these steps. activeTalent and activeSkill carry the current choice between calls, and
 * tutorial highlights outlive RemoveAllHighlights until a button click clears their tutorial flag.
 */
using System.Xml.Serialization;
using UnityEngine;
using PixelCrushers.DialogueSystem;

public class DeadAgeHUDBar : MonoBehaviour 
{
	/// <summary>
	/// Taken from the root object's DeadAgeCombatHUD when not set in the inspector; every method
	/// reads the combatant whose turn it is from it.
	/// </summary>
	[SerializeField] private DeadAgeCombatHUD hud;

	public UIButton melee;
	public UIButton ranged;
	public UIButton inventory;
	public UIButton moxie;
	public UIButton defend;

	//Skillbar
	public DeadAgeCombatHUDSkill[] skill;
	public GameObject skillBar;
	
	//Targetbar
	public GameObject targetBar;
	public DeadAgeCombatHUDTarget[] target;

	//Highlight
	private Highlight highlighter;
	public UIButton skillInfoButton;
	/// <summary>
	/// The skill button that opened the target bar; set only by ShowTargetButtons and read by
	/// ShowSkillInfo.
	/// </summary>
	private DeadAgeCombatHUDSkill activeSkill;

	/// <summary>
	/// The talent whose skills fill the skill bar; null means none is chosen. UpdateSkillbar
	/// overwrites it, so StartCombatHud saves and restores it around its reset.
	/// </summary>
	private CombatantTalentAB activeTalent;

	void Awake()
	{
		if(!hud)
		{
			hud = transform.root.GetComponent<DeadAgeCombatHUD>();
		}
	}

	/// <summary>
	/// Resolves hud the same way as Awake; DeadAgeCombatHUD.Visible calls it right before
	/// StartCombatHud.
	/// </summary>
	public void Init()
	{
		if(!hud)
		{
			hud = transform.root.GetComponent<DeadAgeCombatHUD>();
		}
	}

	void OnEnable()
	{
		// Subscribed only while enabled, so a hidden bar does not react to clicks; OnDisable
		// removes the same handler.
		ButtonClickNotificator.ButtonClick += DetectButton;
	}

	void OnDisable()
	{
		ButtonClickNotificator.ButtonClick -= DetectButton;
	}

	public void StartCombatHud()
	{
		//Reset stuff
		CombatantTalentAB lastTalent = activeTalent;
		BlankAllSkillButtons();
		HideTargetButtons();
		UpdateSkillbar(null);
		activeTalent = lastTalent;
		foreach(DeadAgeCombatHUDSkill s in skill)
		{
			s.MyButton.isEnabled = false;
		}
		foreach(DeadAgeCombatHUDTarget t in target)
		{
			t.DisableButton();
		}
		SetRangedButtonText();

		//Remote control
		if(CombatHUDRemote.Instance() != null) //CombatHUDRemote script in scene
		{
			// With a CombatHUDRemote in the scene every talent button also needs the remote's
			// permission; moxie and defend further need a level above 0 in "Talent_Erfindung" and
			// "Talent_Ausbildung", and ranged needs a ranged talent for the equipped weapon.
			melee.isEnabled = CombatHUDRemote.Instance().GetButton(CombatHUDRemote.HUDButtons.attack);
			ranged.isEnabled = CombatHUDRemote.Instance().GetButton(CombatHUDRemote.HUDButtons.ranged) && (GetCurrentRangedTalent() != null);
			inventory.isEnabled = CombatHUDRemote.Instance().GetButton(CombatHUDRemote.HUDButtons.backpack);
			moxie.isEnabled = CombatHUDRemote.Instance().GetButton(CombatHUDRemote.HUDButtons.invention) && hud.whosTurnIsIt.FindTalent("Talent_Erfindung").mTalentLevel > 0;
			defend.isEnabled = CombatHUDRemote.Instance().GetButton(CombatHUDRemote.HUDButtons.basics) && hud.whosTurnIsIt.FindTalent("Talent_Ausbildung").mTalentLevel > 0;
		}
		else
		{
			// Without the remote, melee and inventory keep their current state; only the three
			// talent-dependent buttons are recomputed.
			ranged.isEnabled = (GetCurrentRangedTalent() != null);
			moxie.isEnabled = hud.whosTurnIsIt.FindTalent("Talent_Erfindung").mTalentLevel > 0;
			defend.isEnabled = hud.whosTurnIsIt.FindTalent("Talent_Ausbildung").mTalentLevel > 0;
		}

		//Highlight default melee button
		if(activeTalent == null)
		{
			// With no talent remembered, the "Talent_Nahkampf" talent becomes the default focus.
			activeTalent = hud.whosTurnIsIt.FindTalent("Talent_Nahkampf");
		}
		// Moves hover to the button of the active talent if that button is enabled; any of the
		// three firearm talents maps to the ranged button, and every other case falls back to
		// melee.
		if (activeTalent.mTalentID == "Talent_Nahkampf" && melee.isEnabled)
		{
			JoystickManager.Instance.HoverOn(melee.gameObject, false);
		}
		else if ((activeTalent.mTalentID == "Talent_Pistole" || activeTalent.mTalentID == "Talent_Shotgun" || activeTalent.mTalentID == "Talent_Sturmgewehr") && ranged.isEnabled)
		{
			JoystickManager.Instance.HoverOn(ranged.gameObject, false);
		}
		else if (activeTalent.mTalentID == "Talent_Erfindung" && moxie.isEnabled)
		{
			JoystickManager.Instance.HoverOn(moxie.gameObject, false);
		}
		else if (activeTalent.mTalentID == "Talent_Ausbildung" && defend.isEnabled)
		{
			JoystickManager.Instance.HoverOn(defend.gameObject, false);
		}
		else
		{
			//Default
			JoystickManager.Instance.HoverOn(melee.gameObject, false);
		}
	}

	/// <summary>
	/// Repeats the reset part of StartCombatHud, but leaves activeTalent null after
	/// UpdateSkillbar(null), sets no hover, and changes talent buttons only when a CombatHUDRemote
	/// exists.
	/// </summary>
	public void RestartCombatHud()
	{
		HideTargetButtons();
		UpdateSkillbar(null);
		foreach(DeadAgeCombatHUDSkill s in skill)
		{
			s.MyButton.isEnabled = false;
		}
		foreach(DeadAgeCombatHUDTarget t in target)
		{
			t.DisableButton();
		}
		SetRangedButtonText();

		//Remote control
		if(CombatHUDRemote.Instance() != null) //CombatHUDRemote script in scene
		{
			melee.isEnabled = CombatHUDRemote.Instance().GetButton(CombatHUDRemote.HUDButtons.attack);
			ranged.isEnabled = CombatHUDRemote.Instance().GetButton(CombatHUDRemote.HUDButtons.ranged) && (GetCurrentRangedTalent() != null);
			inventory.isEnabled = CombatHUDRemote.Instance().GetButton(CombatHUDRemote.HUDButtons.backpack);
			moxie.isEnabled = CombatHUDRemote.Instance().GetButton(CombatHUDRemote.HUDButtons.invention) && hud.whosTurnIsIt.FindTalent("Talent_Erfindung").mTalentLevel > 0;
			defend.isEnabled = CombatHUDRemote.Instance().GetButton(CombatHUDRemote.HUDButtons.basics) && hud.whosTurnIsIt.FindTalent("Talent_Ausbildung").mTalentLevel > 0;
		}
	}
	
	/// <summary>
	/// Labels the ranged button with the localized id of the current ranged talent, or "no_weapon"
	/// when there is none; it expects a child named "Label" holding a UILabel.
	/// </summary>
	public void SetRangedButtonText()
	{
		CombatantTalentAB rangedTalent = GetCurrentRangedTalent();
		UILabel rangedLabel = ranged.transform.FindChild("Label").GetComponent<UILabel>();
		if (rangedTalent != null)
		{
			rangedLabel.text = Localization.Get(rangedTalent.mTalentID);
		}
		else
		{
			rangedLabel.text = Localization.Get("no_weapon");
		}
	}
	
	/// <summary>
	/// Maps the equipped weapon's type to a talent: machinegun to "Talent_Sturmgewehr", pistol to
	/// "Talent_Pistole", shotgun to "Talent_Shotgun". No turn owner, no weapon or any other weapon
	/// type gives null, which keeps the ranged button disabled.
	/// </summary>
	public CombatantTalentAB GetCurrentRangedTalent()
	{
		Combatant whosturnisit = hud.WhosTurnIsIt;
		CombatantTalentAB resultTalent = null; 

		if (whosturnisit == null)
		{
			Debug.LogWarning("HUD has no idea whos turn it is yet");
			return null;
		}

		Weapon currentWeapon = whosturnisit.mEquipment.WeaponSlot;
		if (currentWeapon != null)
		{
			if (currentWeapon.weaponType == GuiList.WeaponType.machinegun)
			{
				resultTalent = whosturnisit.FindTalent("Talent_Sturmgewehr");
			}
			else if (currentWeapon.weaponType == GuiList.WeaponType.pistol)
			{
				resultTalent = whosturnisit.FindTalent("Talent_Pistole");
			}
			else if (currentWeapon.weaponType == GuiList.WeaponType.shotgun)
			{
				resultTalent = whosturnisit.FindTalent("Talent_Shotgun");
			}
		}
		else
			resultTalent = null;

		return resultTalent;
	}
	
	/// <summary>
	/// Shows the skill bar for chosenTalent, or disables every skill button when it is null.
	/// </summary>
	public void UpdateSkillbar(CombatantTalentAB chosenTalent)
	{
		BlankAllSkillButtons();
		skillBar.SetActive(true);
		targetBar.SetActive(false);
		// Talent highlights are cleared only when the talent is cleared or changes; Back
		// re-showing the same talent keeps its button lit.
		RemoveAllHighlights((chosenTalent == null || chosenTalent != activeTalent));

		activeTalent = chosenTalent;

		if(chosenTalent != null)
		{
			Ammunition currentAmmo = null;
			// The ammo slot counts only when it holds Ammunition; otherwise currentAmmo stays null
			// and any skill that needs regular or buff ammo is disabled.
			if(hud.WhosTurnIsIt.mEquipment.AmmoSlot != null && hud.WhosTurnIsIt.mEquipment.AmmoSlot is Ammunition)
			{
				currentAmmo = (Ammunition)hud.WhosTurnIsIt.mEquipment.AmmoSlot;
			}
			
				SkillActive[] activeSkills = chosenTalent.GetActiveSkillObjects();
				int buttonCounter = 0;
				// Always fills five buttons, so skill needs at least five entries; buttonCounter
				// rises with i in both branches and so equals it. Missing or null skills leave
				// their button disabled with reason 0.
				for(int i = 0; i < 5; i++)
				{
					if(i < activeSkills.Length && activeSkills[i] != null)
					{
						skill[buttonCounter].FillLabels(activeSkills[i]);
						bool disableNoAmmo = false;
						bool disableNoStamina = false;
						bool disableNoCD = false;

						// Remote skill buttons are numbered from 1, hence i+1. Remote, cooldown
						// and stamina form one chain, so stamina is judged only for a ready,
						// permitted skill; the ammo chain below is checked separately.
						if ( CombatHUDRemote.Instance() != null && !CombatHUDRemote.Instance().GetSkillButton(i+1) )
						{
							Debug.Log ("Disabling skillbutton " + buttonCounter + " because remote control");
							disableNoCD = true;
						}
						else if(!activeSkills[i].IsReady())
						{
							Debug.Log ("Disabling skillbutton " + buttonCounter + " because cooldown");
							disableNoCD = true;
						}
						else if(activeSkills[i].stamina > hud.WhosTurnIsIt.stamina)
						{
							Debug.Log ("Disabling skillbutton " + buttonCounter + " because stamina");
							disableNoStamina = true;
						}
						// Only the first failing ammo test applies; tech and medical ammo, from
						// GetTechAmmo and GetMediAmmo, are compared only after the regular and
						// buff ammo tests pass. Example: mNeededAmmo 2 with an Amount of 1
						// disables the button for ammo.
						if(currentAmmo == null && activeSkills[i].mNeededAmmo > 0)
						{
							Debug.Log ("Disabling skillbutton " + buttonCounter + " because no ammo");
							disableNoAmmo = true;
						}
						else if(currentAmmo == null && activeSkills[i].mNeededBuffAmmo > 0)
						{
							Debug.Log ("Disabling skillbutton " + buttonCounter + " because no buff ammo");
							disableNoAmmo = true;
						}
						else if(currentAmmo != null && activeSkills[i].mNeededAmmo > currentAmmo.Amount)
						{
							Debug.Log ("Disabling skillbutton " + buttonCounter + " because not enough ammo");
							disableNoAmmo = true;
						}
						else if(currentAmmo != null && activeSkills[i].mNeededBuffAmmo > currentAmmo.Amount)
						{
							Debug.Log ("Disabling skillbutton " + buttonCounter + " because not enough buff ammo");
							disableNoAmmo = true;
						}
						else if (activeSkills[i].mNeededTrapAmmoQuali > hud.WhosTurnIsIt.GetTechAmmo ())
						{
							Debug.Log ("Disabling skillbutton " + buttonCounter + " because not enough SPECIAL ammo");
							disableNoAmmo = true;
						}
						else if (activeSkills[i].mNeededMedicAmmoQuali > hud.WhosTurnIsIt.GetMediAmmo ())
						{
							Debug.Log ("Disabling skillbutton " + buttonCounter + " because not enough MEDICAL ammo");
							disableNoAmmo = true;
						}

						if(disableNoAmmo || disableNoStamina || disableNoCD)
						{	
							// The reason is a sum: ammo adds 1 and stamina adds 2, so both give 3;
							// a cooldown or remote block alone gives 0, and with missing ammo
							// gives 1.
							int disReason = 0;
							if (disableNoAmmo)
								disReason += 1;
							if (disableNoStamina)
								disReason += 2;
							skill[buttonCounter].Disable(disReason);
						}
						buttonCounter++;
					}
					else
					{
						skill[buttonCounter].Disable(0);
						buttonCounter++;
					}
				}
		}
		else
		{
			for (int i = 0; i < skill.Length; i++)
			{
				skill[i].Disable(0);
			}
		}

		// With a controller, hover goes to the first enabled skill button, or to melee when none
		// is enabled.
		JoystickManager.Instance.EnableNavElements(true, false);
		bool hasActiveSkill = false;
		for (int i = 0; i < skill.Length; i++)
		{
			if (skill[i].button.isEnabled)
			{
				if (JoystickManager.IsControllerUsed())
				{
					UICamera.hoveredObject = skill[i].gameObject;
				}
				hasActiveSkill = true;
				break;
			}
		}

		if (!hasActiveSkill && JoystickManager.IsControllerUsed())
		{
			UICamera.hoveredObject = melee.gameObject;
		}
	}
	
	private void BlankAllSkillButtons()
	{
		foreach(DeadAgeCombatHUDSkill s in skill)
		{
			s.BlankLabels();
		}
	}

	private void BlankAllTargetButtons()
	{
		foreach(DeadAgeCombatHUDTarget t in target)
		{
			t.DisableButton();
		}
	}

	/// <summary>
	/// Needs a prior ShowTargetButtons, the only place that sets activeSkill.
	/// </summary>
	public void ShowSkillInfo()
	{
		activeSkill.ActivateTooltip(transform.position);
	}

	/// <summary>
	/// Swaps to the target bar and fills target buttons by skill.mGeneralTarget: single-target
	/// kinds put each allowed fighter on the button with its own index, while group and random
	/// kinds put one labelled button at index 0 holding the filtered group.
	/// </summary>
	public void ShowTargetButtons(SkillActive skill, DeadAgeCombatHUDSkill button)
	{
		activeSkill = button;
		skillBar.SetActive(false);
		targetBar.SetActive(true);

		// On a simulated Android platform the skill info button is enabled and gets its localized
		// label.
		if(PlatformSimulator.Instance.SimulateAndroid())
		{
			skillInfoButton.isEnabled = true;
			skillInfoButton.GetComponentInChildren<UILabel>().text = Localization.Get("Button_SkillInfo");
		}

		BlankAllTargetButtons();

		Combatant whosturn = hud.WhosTurnIsIt;
		CombatAI combatAI = whosturn.GetCombatController().GetAI();

		Encounter targetGroup = new Encounter();
		switch((CombatantTalentAB.Target)skill.mGeneralTarget)
		{
			//TARGET_SINGLE_ENEMY
		case CombatantTalentAB.Target.TARGET_SINGLE_ENEMY:
			// Uses guiBadGuys, the order of the enemy health bars, and needs a target button for
			// each entry. CombatHUDRemote gates only the first four buttons; later ones stay
			// enabled. A null fighter or one AllowAttack rejects leaves its button blank.
			targetGroup.mFighters = ZombieManager.GetInstance().combatManager.guiBadGuys.ToArray();
			for (int i = 0; i < targetGroup.mFighters.Length; i++)
			{
				bool btnEnabled = true;
				//REMOTECONTROL: stuff, i'i AI!
				if(CombatHUDRemote.Instance() != null)
				{
					if(i == 0)
						btnEnabled = CombatHUDRemote.Instance().GetButton(CombatHUDRemote.HUDButtons.target1);
					else if(i == 1)
						btnEnabled = CombatHUDRemote.Instance().GetButton(CombatHUDRemote.HUDButtons.target2);
					else if(i == 2)
						btnEnabled = CombatHUDRemote.Instance().GetButton(CombatHUDRemote.HUDButtons.target3);
					else if(i == 3)
						btnEnabled = CombatHUDRemote.Instance().GetButton(CombatHUDRemote.HUDButtons.target4);
				}

				if(targetGroup.mFighters[i] != null && skill.targetSelector.AllowAttack(targetGroup.mFighters[i], skill) )
				{
					target[i].FillButton(targetGroup.mFighters[i], btnEnabled);
				}
			}
			break;
			//TARGET_ENEMY_AS_GROUP
		case CombatantTalentAB.Target.TARGET_ENEMY_AS_GROUP: 
			// Group kinds take badGuys instead and let FilterUnmatchingOut drop fighters the skill
			// does not fit.
			targetGroup.mFighters = ZombieManager.GetInstance().combatManager.badGuys.ToArray();
			targetGroup = combatAI.FilterUnmatchingOut(skill, targetGroup);
			target[0].FillButton(Localization.Get("Target_AllEnemies"), targetGroup);
			break;
			//TARGET_SINGLE_ALLY
		case CombatantTalentAB.Target.TARGET_SINGLE_ALLY:
			targetGroup.mFighters = ZombieManager.GetInstance().combatManager.goodGuys.ToArray();
			// Removing the caster shifts later allies down one index; only four buttons are
			// filled, and out-of-range or null slots are skipped.
			targetGroup = combatAI.FilterSelfOutOfGroup(targetGroup);

			for (int i = 0; i < 4; i++)
			{
				bool btnEnabled = true;
				//REMOTECONTROL: stuff, i'i AI!
				if(CombatHUDRemote.Instance() != null)
				{
					if(i == 0)
						btnEnabled = CombatHUDRemote.Instance().GetButton(CombatHUDRemote.HUDButtons.target1);
					else if(i == 1)
						btnEnabled = CombatHUDRemote.Instance().GetButton(CombatHUDRemote.HUDButtons.target2);
					else if(i == 2)
						btnEnabled = CombatHUDRemote.Instance().GetButton(CombatHUDRemote.HUDButtons.target3);
					else if(i == 3)
						btnEnabled = CombatHUDRemote.Instance().GetButton(CombatHUDRemote.HUDButtons.target4);
				}

				if(targetGroup.mFighters != null && targetGroup.mFighters.Length > i && targetGroup.mFighters[i] != null && skill.targetSelector.AllowAttack(targetGroup.mFighters[i], skill) )
				{
					target[i].FillButton(targetGroup.mFighters[i], btnEnabled);
				}
			}
			break;
			//TARGET_ALLIED_AREA
		case CombatantTalentAB.Target.TARGET_ALLIED_AREA:
			targetGroup.mFighters = ZombieManager.GetInstance().combatManager.goodGuys.ToArray();
			targetGroup = combatAI.FilterSelfOutOfGroup(targetGroup);
			targetGroup = combatAI.FilterUnmatchingOut(skill, targetGroup);
			target[0].FillButton(Localization.Get("Target_AllAllied"), targetGroup);
			break;
			//TARGET_SELF
		case CombatantTalentAB.Target.TARGET_SELF:
			// The caster is the only target and its button is always enabled, remote or not.
			targetGroup.mFighters = new Combatant[1];
			targetGroup.mFighters[0] = whosturn;
			target[0].FillButton(targetGroup.mFighters[0], true);
			break;
				//TARGET_GROUP_WITH_USER
		case CombatantTalentAB.Target.TARGET_GROUP_WITH_USER:
			targetGroup.mFighters = ZombieManager.GetInstance().combatManager.goodGuys.ToArray();
			targetGroup = combatAI.FilterUnmatchingOut(skill, targetGroup);
			target[0].FillButton(Localization.Get("Target_AllAlliedWithOneSelf"), targetGroup);
			break;
			//TARGET_ALLY_GROUP
		case CombatantTalentAB.Target.TARGET_ALLY_GROUP:
			// Unlike the single ally case, the caster stays in the list and keeps its index.
			targetGroup.mFighters = ZombieManager.GetInstance().combatManager.goodGuys.ToArray();

			for (int i = 0; i < targetGroup.mFighters.Length; i++)
			{
				bool btnEnabled = true;
				//REMOTECONTROL: stuff, i'i AI!
				if(CombatHUDRemote.Instance() != null)
				{
					if(i == 0)
						btnEnabled = CombatHUDRemote.Instance().GetButton(CombatHUDRemote.HUDButtons.target1);
					else if(i == 1)
						btnEnabled = CombatHUDRemote.Instance().GetButton(CombatHUDRemote.HUDButtons.target2);
					else if(i == 2)
						btnEnabled = CombatHUDRemote.Instance().GetButton(CombatHUDRemote.HUDButtons.target3);
					else if(i == 3)
						btnEnabled = CombatHUDRemote.Instance().GetButton(CombatHUDRemote.HUDButtons.target4);
				}

				UnityEngine.Debug.Log("targetGroup.mFighters["+i+"] = ");
				UnityEngine.Debug.Log(targetGroup.mFighters[i]);
				if(targetGroup.mFighters[i] != null && skill.targetSelector.AllowAttack(targetGroup.mFighters[i], skill) )
				{
					target[i].FillButton(targetGroup.mFighters[i], btnEnabled);
				}
			}
			break;
			//TARGET_ALL_COMBATANTS
		case CombatantTalentAB.Target.TARGET_ALL_COMBATANTS:
			targetGroup = combatAI.GetAllLivingCombatants();
			targetGroup = combatAI.FilterUnmatchingOut(skill, targetGroup);
			target[0].FillButton(Localization.Get("Target_Everyone"), targetGroup);
			break;
			//TARGET_ERRATIC
		case CombatantTalentAB.Target.TARGET_ERRATIC:
			// The random pick is made here, while the buttons are built, and then filtered like
			// the group kinds.
			targetGroup = combatAI.PickRandomTarget(combatAI.GetAllLivingCombatants());
			targetGroup = combatAI.FilterUnmatchingOut(skill, targetGroup);
			target[0].FillButton(Localization.Get("Target_Erratic"), targetGroup);
			break;
			//TARGET_ERRATIC_ALLY
		case CombatantTalentAB.Target.TARGET_ERRATIC_ALLY:
			Encounter goodGuys = new Encounter();
			goodGuys.mFighters = ZombieManager.GetInstance().combatManager.goodGuys.ToArray();
			targetGroup = combatAI.PickRandomTarget(goodGuys);
			targetGroup = combatAI.FilterUnmatchingOut(skill, targetGroup);
			target[0].FillButton(Localization.Get("Target_ErraticAlly"), targetGroup);
			break;
			//TARGET_ERRATIC_ENEMY
		case CombatantTalentAB.Target.TARGET_ERRATIC_ENEMY:
			Encounter targetBadGuys = new Encounter();
			targetBadGuys.mFighters = ZombieManager.GetInstance().combatManager.badGuys.ToArray();
			targetGroup = combatAI.PickRandomTarget(targetBadGuys);
			targetGroup = combatAI.FilterUnmatchingOut(skill, targetGroup);
			target[0].FillButton(Localization.Get("Target_ErraticEnemy"), targetGroup);
			break;
			//TARGET_ERRATIC_ENEMY_AS_GROUP
		case CombatantTalentAB.Target.TARGET_ERRATIC_ENEMY_AS_GROUP:
			Debug.Log (skill.mSkillID + " targets erratic enemy group");
			targetGroup = new Encounter();
			ZombieManager managerInstance = ZombieManager.GetInstance();
			Combatant[] hitTargets = new Combatant[skill.mHitFrames.Length];
			// Filled like TARGET_ENEMY_AS_GROUP, under its own label.
			targetGroup.mFighters = managerInstance.combatManager.badGuys.ToArray();
			targetGroup = combatAI.FilterUnmatchingOut(skill, targetGroup);
			target[0].FillButton(Localization.Get("Target_ErraticEnemyGroup"), targetGroup);
			break;
		default:
			Debug.LogError("Active skill's mGeneralTarget was unable to find a match in ShowTargetButtons()");
			break;
		}

		// Same hover rule as the skill bar: the first enabled target, otherwise melee.
		JoystickManager.Instance.EnableNavElements(true, false);
		bool hasActiveTarget = false;
		for (int i = 0; i < target.Length; i++)
		{
			if (target[i].button.isEnabled)
			{
				if (JoystickManager.IsControllerUsed())
				{
					UICamera.hoveredObject = target[i].gameObject;
				}
				hasActiveTarget = true;
				break;
			}
		}

		if (!hasActiveTarget && JoystickManager.IsControllerUsed())
		{
			UICamera.hoveredObject = melee.gameObject;
		}
	}
	
	public void SelectedSkill(GameObject btnToHiglight)
	{
	}
	
	public void ResetSkillButton()
	{
		if(highlighter != null)
			highlighter.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Sends OnHover false to every target so none stays in hover state, then shows the skill bar
	/// again.
	/// </summary>
	public void HideTargetButtons()
	{
		foreach(DeadAgeCombatHUDTarget btn in target)
		{	
			btn.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);
		}

		skillBar.SetActive(true);
		targetBar.SetActive(false);
	}

	/// <summary>
	/// Steps one level back: from the target bar to the skills of activeTalent, from the skill bar
	/// to no talent at all.
	/// </summary>
	public void Back()
	{
		if (targetBar.activeInHierarchy)
		{
			UpdateSkillbar(activeTalent);
		}
		else if (skillBar.activeInHierarchy)
		{
			UpdateSkillbar(null);
		}
	}

	/// <summary>
	/// Talent buttons are cleared only when talents is true; skill and target buttons always are.
	/// Buttons in tutorial mode keep their highlight, as UnsetHighlight decides.
	/// </summary>
	public void RemoveAllHighlights(bool talents = false)
	{
		if (talents)
		{
			UnsetHighlight(melee.gameObject, true); 
			UnsetHighlight(ranged.gameObject, true); 
			UnsetHighlight(inventory.gameObject, true); 
			UnsetHighlight(moxie.gameObject, true); 
			UnsetHighlight(defend.gameObject, true); 
		}
		
		for (int i = 0; i < skill.Length; i++)
		{
			UnsetHighlight(skill[i].gameObject, true);
		}
		for (int i = 0; i < target.Length; i++)
		{
			UnsetHighlight(target[i].gameObject, true);
		}
	}

	/// <summary>
	/// Runs on any button click and clears the tutorial flag on every bar button, so the next
	/// RemoveAllHighlights can also clear their highlights.
	/// </summary>
	private void DetectButton(AllButtons btn, string message) {
		DetectTutClick(melee.gameObject);
		DetectTutClick(ranged.gameObject);
		DetectTutClick(inventory.gameObject);
		DetectTutClick(moxie.gameObject);
		DetectTutClick(defend.gameObject);

		for (int i = 0; i < skill.Length; i++)
		{
			DetectTutClick(skill[i].gameObject);
		}
		for (int i = 0; i < target.Length; i++)
		{
			DetectTutClick(target[i].gameObject);
		}
	}

	/// <summary>
	/// Action bar indexes: 0 melee, 1 ranged, 2 defend, 3 moxie, 4 inventory, others ignored; skill
	/// and target indexes go straight into their arrays. Every highlight set here is a tutorial
	/// one.
	/// </summary>
	public void HighlightButton(HUDBar bar, int button)
	{
		if(bar == HUDBar.Action)
		{
			switch(button)
			{
			case 0: SetHighlight(melee.gameObject, true); break;
			case 1: SetHighlight(ranged.gameObject, true); break;
			case 2: SetHighlight(defend.gameObject, true); break;
			case 3: SetHighlight(moxie.gameObject, true); break;
			case 4: SetHighlight(inventory.gameObject, true); break;
			default: break;
			}
		}
		else if(bar == HUDBar.Skill)
		{
			SetHighlight(skill[button].gameObject, true); 
		}
		else if(bar == HUDBar.Target)
		{
			SetHighlight(target[button].gameObject, true); 
		}
	}

	private void SetHighlight(GameObject go, bool tutorial = false) {
		if(go != null && go.GetComponent(typeof(IHudHighlight)) != null) {
			IHudHighlight h = (IHudHighlight)go.GetComponent(typeof(IHudHighlight));
			h.Highlight(true, tutorial);
		}
	}

	private void DetectTutClick(GameObject go) {
		if(go != null && go.GetComponent(typeof(IHudHighlight)) != null) {
			IHudHighlight h = (IHudHighlight)go.GetComponent(typeof(IHudHighlight));
			h.SetTutorial(false);
		}
	}

	/// <summary>
	/// With everything true, a button in tutorial mode keeps its highlight; with false the
	/// highlight is always cleared. Objects without an IHudHighlight are skipped.
	/// </summary>
	private void UnsetHighlight(GameObject go, bool everything = false) {
		if(go != null && go.GetComponent(typeof(IHudHighlight)) != null) {
			IHudHighlight h = (IHudHighlight)go.GetComponent(typeof(IHudHighlight));
			if (!everything || !h.GetTutorial())
				h.Highlight(false, false);
		}
	}

}
