/*
 * Represents a combatant in play: it spawns and drives its visible model, handles camp jobs and
 * daily upkeep, and records how it died. LoadModel instantiates the model prefab apart from this
 * object, wires its emission points, selection shadow, animator and optional looping idle sound,
 * then equips the current weapon; GetMyModel spawns on demand, and OnDestroy and DestroyModel
 * remove the model. DoJob grants job XP and may craft an item into the camp, NextDay uses food and
 * advances timed states, and WasKilled fills the death report and raises FighterDeath before the
 * base handling.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using UnityEngine;

public class ZombieCombatant : Combatant
{
	public bool noCampCharacter;
	private DeathReport deathreason;

	[XmlIgnore]
	public Transform model;

	[XmlIgnore]
	private Transform myModel;

	[XmlIgnore]
	private AudioSource idlePlayer;

	private Coroutine rotation;

	/// <summary>
	/// Selects which idle animator flag ZombieIdleDelay sets.
	/// </summary>
	public ZombieCombatant.ZombieIdle zombieIdle;

	[XmlIgnore]
	public AudioClip idleSound;

	/// <summary>
	/// Set once the component is disabled; from then on LoadModel refuses to spawn a model.
	/// </summary>
	private bool superDisabled;

	public bool showControlButton;

	/// <summary>
	/// Raised by WasKilled for every death, before the base class handles it.
	/// </summary>
	public static event ZombieCombatant.OnDeath FighterDeath;

	public DeathReport death
	{
		get
		{
			return this.deathreason;
		}
		set
		{
			this.deathreason = value;
		}
	}

	private void Start()
	{
		this.CombatantStart();
		// A Unity object tests false when unassigned or destroyed, so this logs when no model
		// prefab is set.
		if (this.model)
		{
			return;
		}
		UnityEngine.Debug.LogError(this.mCombatantID + " is missing its model!");
	}

	private void OnDisable()
	{
		this.superDisabled = true;
	}

	private IEnumerator MakeSureModelLoads()
	{
		// Retries each frame while a prefab is assigned but no instance exists, for example while
		// LoadModel returns early because the component is disabled.
		while (this.model != null && this.myModel == null)
		{
			this.LoadModel();
			yield return 0;
		}
		if (!this.model)
		{
			UnityEngine.Debug.LogError(this.mCombatantID + " could not load model!");
		}
		yield return 0;
	}

	[ContextMenu("Spawn Model")]
	public void LoadModel()
	{
		if (this.superDisabled)
		{
			return;
		}
		if (!this.model)
		{
			UnityEngine.Debug.LogError(this.mCombatantID + " is missing its model!");
			UnityEngine.Debug.Break();
			return;
		}
		// Skips spawning when an Animator already sits on this object or a model was spawned
		// before, so repeated calls never create a second model.
		if (base.GetComponent<Animator>() == null && this.myModel == null)
		{
			Vector3 vector = default(Vector3);
			// Good guys face left and bad guys face right, so the two sides look at each other;
			// bad guys are also mirrored below.
			if (this.alignment == Combatant.Alignment.goodGuy)
			{
				vector = Vector3.left;
			}
			else
			{
				vector = Vector3.right;
			}
			this.myModel = (UnityEngine.Object.Instantiate(this.model, base.transform.position, Quaternion.LookRotation(vector)) as Transform);
			DeadAgeModel component = this.myModel.GetComponent<DeadAgeModel>();
			component.ModelOwner = this;
			// The emission point array must hold at least seven entries, read in the fixed order
			// head, foot, middle, floor, launch, weapon 1, weapon 2.
			this.eHead = component.GetEmissionPoints()[0];
			this.eFoot = component.GetEmissionPoints()[1];
			this.eMiddle = component.GetEmissionPoints()[2];
			this.eFloor = component.GetEmissionPoints()[3];
			this.eLaunch = component.GetEmissionPoints()[4];
			this.eWeapon1 = component.GetEmissionPoints()[5];
			this.eWeapon2 = component.GetEmissionPoints()[6];
			GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("SelectionShadow"), base.transform.position, Quaternion.identity) as GameObject;
			component.selectorblob = gameObject.transform;
			// The shadow is lifted 0.15 units and parented to the model so it moves with it.
			component.selectorblob.position += new Vector3(0f, 0.15f, 0f);
			component.selectorblob.SetParent(this.myModel);
			this.anim = this.myModel.GetComponent<Animator>();
			// Integer Random.Range excludes its maximum, so the death animation index is 1, 2 or
			// 3.
			this.anim.SetInteger("Death Index", UnityEngine.Random.Range(1, 4));
			this.anim.SetFloat("Health", base.GetCurrentHP());
			if (this.idleSound != null)
			{
				// The audio source is created only when an idle sound is set, the same condition
				// Update checks before using it.
				this.idlePlayer = base.gameObject.AddComponent<AudioSource>();
				this.idlePlayer.volume = Settings.soundVolume;
				this.idlePlayer.loop = true;
				this.idlePlayer.playOnAwake = false;
				this.idlePlayer.clip = this.idleSound;
			}
			// A ranged weapon takes precedence over a melee one when both are equipped.
			if (this.mEquipment.WeaponSlot != null)
			{
				this.EquipWeaponByAmmo(this.mEquipment.WeaponSlot.weaponType);
			}
			else if (this.mEquipment.Melee != null)
			{
				this.EquipWeaponByAmmo(this.mEquipment.Melee.weaponType);
			}
			if (this.alignment == Combatant.Alignment.badGuy)
			{
				this.anim.SetBool("Mirror", true);
			}
			this.anim.SetTrigger("Init");
		}
	}

	public Transform GetMyModel
	{
		get
		{
			// Spawns the model lazily; the result can still be null when LoadModel returns early.
			if (this.myModel == null)
			{
				this.LoadModel();
			}
			return this.myModel;
		}
	}

	public void DestroyModel()
	{
		if (this.myModel != null)
		{
			UnityEngine.Object.Destroy(this.myModel.gameObject);
			this.myModel = null;
		}
	}

	/// <summary>
	/// Waits the given number of seconds, then sets one idle flag; an unlisted value falls back to
	/// Idle1.
	/// </summary>
	public IEnumerator ZombieIdleDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		switch (this.zombieIdle)
		{
		case ZombieCombatant.ZombieIdle.idle1:
			this.GetAnimator().SetBool("Idle1", true);
			break;
		case ZombieCombatant.ZombieIdle.idle2:
			this.GetAnimator().SetBool("Idle2", true);
			break;
		case ZombieCombatant.ZombieIdle.idle3:
			this.GetAnimator().SetBool("Idle3", true);
			break;
		case ZombieCombatant.ZombieIdle.idleChainsaw:
			this.GetAnimator().SetBool("IdleChainsaw", true);
			break;
		default:
			this.GetAnimator().SetBool("Idle1", true);
			break;
		}
		yield return null;
		yield break;
	}

	public void EquipWeaponByAmmo(GuiList.WeaponType type)
	{
		// Does nothing until a model and an animator exist; LoadModel calls this again right after
		// spawning.
		if (this.myModel != null && this.GetAnimator() != null)
		{
			DeadAgeModel component = this.myModel.GetComponent<DeadAgeModel>();
			// All weapon meshes are hidden first, so at most one is visible after the switch.
			if (component.ShotgunModel != null)
			{
				component.ShotgunModel.gameObject.SetActive(false);
			}
			if (component.PistolModel != null)
			{
				component.PistolModel.gameObject.SetActive(false);
			}
			if (component.RifleModel != null)
			{
				component.RifleModel.gameObject.SetActive(false);
			}
			if (component.MeleeModel != null)
			{
				component.MeleeModel.gameObject.SetActive(false);
			}
			switch (type)
			{
			case GuiList.WeaponType.shotgun:
				this.GetAnimator().SetBool("Equipped Shotgun", true);
				this.GetAnimator().SetBool("Equipped Gun", false);
				this.GetAnimator().SetBool("Equipped Rifle", false);
				if (component.ShotgunModel != null)
				{
					component.ShotgunModel.gameObject.SetActive(true);
				}
				break;
			case GuiList.WeaponType.pistol:
				this.GetAnimator().SetBool("Equipped Gun", true);
				this.GetAnimator().SetBool("Equipped Shotgun", false);
				this.GetAnimator().SetBool("Equipped Rifle", false);
				if (component.PistolModel != null)
				{
					component.PistolModel.gameObject.SetActive(true);
				}
				break;
			case GuiList.WeaponType.machinegun:
				this.GetAnimator().SetBool("Equipped Rifle", true);
				this.GetAnimator().SetBool("Equipped Shotgun", false);
				this.GetAnimator().SetBool("Equipped Gun", false);
				if (component.RifleModel != null)
				{
					component.RifleModel.gameObject.SetActive(true);
				}
				break;
			// Melee and unlisted types both fire GoMelee and clear the three ranged flags; only
			// melee shows a weapon mesh.
			case GuiList.WeaponType.melee:
				this.GetAnimator().SetTrigger("GoMelee");
				this.GetAnimator().SetBool("Equipped Shotgun", false);
				this.GetAnimator().SetBool("Equipped Gun", false);
				this.GetAnimator().SetBool("Equipped Rifle", false);
				if (component.MeleeModel != null)
				{
					component.MeleeModel.gameObject.SetActive(true);
				}
				break;
			default:
				this.GetAnimator().SetTrigger("GoMelee");
				this.GetAnimator().SetBool("Equipped Shotgun", false);
				this.GetAnimator().SetBool("Equipped Gun", false);
				this.GetAnimator().SetBool("Equipped Rifle", false);
				break;
			}
		}
	}

	public void HideWeapon()
	{
		// Requires a spawned model, since the component is read from myModel without a null check.
		DeadAgeModel component = this.myModel.GetComponent<DeadAgeModel>();
		if (component.ShotgunModel != null)
		{
			component.ShotgunModel.gameObject.SetActive(false);
		}
		if (component.PistolModel != null)
		{
			component.PistolModel.gameObject.SetActive(false);
		}
		if (component.RifleModel != null)
		{
			component.RifleModel.gameObject.SetActive(false);
		}
		if (component.MeleeModel != null)
		{
			component.MeleeModel.gameObject.SetActive(false);
		}
	}

	public CombatantTalentAB FindTalent(string tID)
	{
		// Linear search that returns the first talent with a matching ID, or null when none
		// matches.
		for (int i = 0; i < this.mTalents.Length; i++)
		{
			if (this.mTalents[i].mTalentID == tID)
			{
				return this.mTalents[i];
			}
		}
		return null;
	}

	private void OnDestroy()
	{
		// The model was instantiated without a parent, so it has to be destroyed explicitly along
		// with this object.
		if (this.myModel)
		{
			UnityEngine.Object.Destroy(this.myModel.gameObject);
		}
	}

	public bool DoJob()
	{
		if (this.job != null)
		{
			Debug.Log(string.Concat(new object[]
			{
				this.mCombatantID,
				" is doing a ",
				this.job.ident.ToString(),
				" job lvl: ",
				this.job.lvl
			}));
			// Job levels start at 1, so level n reads exp[n - 1].
			base.AddXP(this.job.exp[this.job.lvl - 1]);
			ZombieCamp partyManager = ZombieManager.GetInstance().partyManager;
			if (this.job.itemToCraft != null && this.job.itemToCraft.result.type != GuiList.ItemType.none)
			{
				Debug.Log("Job craftet jetzt was: " + this.job.itemToCraft.result.GetLocaName());
				int craftedLevel = 0;
				int lowestLevel = 1;
				int highestLevel = 3;
				// Job levels map to crafted item levels 1-3, 3-5 and 5-7, and the +1 below makes
				// the maximum reachable: level 2 yields 3, 4 or 5. Any other job level keeps 1-3.
				if (this.job.lvl == 2)
				{
					lowestLevel = 3;
					highestLevel = 5;
				}
				else if (this.job.lvl == 3)
				{
					lowestLevel = 5;
					highestLevel = 7;
				}
				craftedLevel = UnityEngine.Random.Range(lowestLevel, highestLevel + 1);
				// Special and medical ammunition keep the recipe's own level instead of the random
				// one.
				if (this.job.itemToCraft.result.type == GuiList.ItemType.specialAmmunition || this.job.itemToCraft.result.type == GuiList.ItemType.medicalAmmunition)
				{
					craftedLevel = this.job.itemToCraft.result.level;
				}
				Debug.Log("planned Item: name: " + this.job.itemToCraft.result.GetItemName());
				Item item = ZombieManager.GetInstance().lootManager.createItem(this.job.itemToCraft.result.type, craftedLevel, this.job.itemToCraft.result.attrib.ToArray(), this.job.itemToCraft.result.wtype, this.job.itemToCraft.result.ammoType, this.job.itemToCraft.result.quality);
				Debug.Log("Crafted Item: name: " + item.GetName());
				int craftedQuality = 0;
				GuiList.AmmunitionType ammunitionType = GuiList.AmmunitionType.none;
				GuiList.WeaponType weaponType = GuiList.WeaponType.none;
				Consumable.ConsumableType consumableType = Consumable.ConsumableType.none;
				if (item is Ammunition)
				{
					Ammunition ammunition = (Ammunition)item;
					ammunitionType = ammunition.mAmmoType;
					weaponType = ammunition.weaponType;
				}
				else if (item is Weapon)
				{
					weaponType = ((Weapon)item).weaponType;
				}
				else if (!(item is Syringe))
				{
					if (item is Consumable)
					{
						consumableType = ((Consumable)item).type;
						craftedQuality = ((Consumable)item).quality;
					}
				}
				if (item is Gear)
				{
					craftedQuality = ((Gear)item).GetQuality();
				}
				// Reports the crafted item's type, level, weapon, ammo, consumable type and
				// quality; fields that do not apply to the item stay none or 0.
				ZombieManager.GetInstance().questManager.CheckQuestTrigger(SDQuestTrigger.TriggerEvent.ItemCrafted, new object[]
				{
					item.mItemType,
					item.mItemLevel,
					weaponType,
					ammunitionType,
					consumableType,
					craftedQuality
				}, false);
				partyManager.AddItem(item, true, false);
				Stats.IncreaseStat(new Statistic(Parameter.Crafted_Items, 1, false), true);
				// Records resource use for each recipe cost; food counts only when positive, and
				// resources other than food, mats and tools are not recorded.
				for (int i = 0; i < this.job.itemToCraft.costs.Count; i++)
				{
					switch (this.job.itemToCraft.costs[i].ress)
					{
					case Ressource.Food:
						if (this.job.itemToCraft.costs[i].value > 0)
						{
							Stats.IncreaseStat(new Statistic(Parameter.Used_Food, this.job.itemToCraft.costs[i].value, false), true);
						}
						break;
					case Ressource.Mats:
						Stats.IncreaseStat(new Statistic(Parameter.Used_Mats, this.job.itemToCraft.costs[i].value, false), true);
						break;
					case Ressource.Tools:
						Stats.IncreaseStat(new Statistic(Parameter.Used_Utensil, this.job.itemToCraft.costs[i].value, false), true);
						break;
					}
				}
			}
			return true;
		}
		return false;
	}

	public void NextDay()
	{
		ZombieCamp partyManager = ZombieManager.GetInstance().partyManager;
		// Each day costs one food; when UpdateRessource returns false for that deduction, a
		// combatant who is not sick becomes hungry for one day.
		if (!partyManager.UpdateRessource(Ressource.Food, -1, false) && this.state != CombatantState.Sick)
		{
			this.SetState(CombatantState.Hungry, 1);
		}
		else
		{
			Stats.IncreaseStat(new Statistic(Parameter.Used_Food, 1, false), true);
		}
		if (this.state != CombatantState.None)
		{
			// A state whose day counter has reached 0 ends; otherwise it takes effect and the
			// counter drops by one.
			if (this.days == 0)
			{
				this.ResetState(CombatantState.None, -1);
			}
			else
			{
				CombatantState state = this.state;
				if (state != CombatantState.Sick)
				{
					if (state != CombatantState.Sad)
					{
						if (state == CombatantState.Hungry)
						{
							// Hunger and sickness each cost a quarter of max HP per day, for
							// example 10 HP at a max of 40.
							this.healthPoints -= this.CalculateMaxHP(true) / 4f;
						}
					}
					else if (partyManager.IsInParty(this) && !this.MainCharacter)
					{
						partyManager.RemoveFromParty(this, true);
					}
				}
				else
				{
					if (partyManager.IsInParty(this) && !this.MainCharacter)
					{
						partyManager.RemoveFromParty(this, true);
					}
					this.healthPoints -= this.CalculateMaxHP(true) / 4f;
				}
				this.days--;
			}
		}
		if (this.healthPoints <= 0f)
		{
			DeathSituation death = DeathSituation.Adventure;
			// The cause comes from the state after this update; with neither state it counts as an
			// adventure death.
			if (this.state == CombatantState.Hungry)
			{
				death = DeathSituation.Starvation;
			}
			else if (this.state == CombatantState.Sick)
			{
				death = DeathSituation.Injury;
			}
			this.death = new DeathReport(death, ZombieManager.GetInstance().Day, null);
			partyManager.CombatantDied(this);
		}
	}

	public override void WasKilled(Damage dmg)
	{
		// A death report is written only when the damage names an attacker, and it is recorded as
		// a defense combat death while a defense combat exists.
		if (dmg != null && dmg.Attacker != null)
		{
			DeathSituation death = DeathSituation.Adventure;
			if (ZombieManager.GetInstance().adventureManager.defenseCombat != null)
			{
				death = DeathSituation.DefenseCombat;
			}
			if (dmg.Attacker != null)
			{
				this.death = new DeathReport(death, ZombieManager.GetInstance().Day, dmg.Attacker.Save());
			}
		}
		if (ZombieCombatant.FighterDeath != null)
		{
			ZombieCombatant.FighterDeath(this);
		}
		base.WasKilled(dmg);
	}

	public void RotateModel(Vector3 target)
	{
		// Stops any running turn first so that two rotations never drive the model at once.
		if (this.rotation != null)
		{
			base.StopCoroutine(this.rotation);
		}
		this.rotation = base.StartCoroutine(this.Rotate(target));
	}

	private IEnumerator Rotate(Vector3 target)
	{
		Vector3 rel = target - this.GetMyModel.transform.position;
		Quaternion targetRot = Quaternion.LookRotation(rel);
		Quaternion sourceRot = this.GetMyModel.transform.rotation;
		// Six steps at t = 0, 0.2, ... 1 with 0.02 s waits take about 0.12 s; LookAt then snaps
		// exactly to the target.
		for (int i = 0; i <= 5; i++)
		{
			this.GetMyModel.transform.rotation = Quaternion.Lerp(sourceRot, targetRot, (float)i / 5f);
			yield return new WaitForSeconds(0.02f);
		}
		this.GetMyModel.transform.LookAt(target);
		yield break;
	}

	private void Update()
	{
		if (this.GetAnimator() != null && this.idleSound != null)
		{
			this.idlePlayer.volume = Settings.soundVolume;
			// The idle loop plays during Idle- or Hit-tagged states on animator layer 0 and stops
			// in any other state.
			if (this.GetAnimator().GetCurrentAnimatorStateInfo(0).IsTag("Idle") || this.GetAnimator().GetCurrentAnimatorStateInfo(0).IsTag("Hit"))
			{
				if (!this.idlePlayer.isPlaying)
				{
					this.idlePlayer.Play();
				}
			}
			else
			{
				this.idlePlayer.Stop();
			}
		}
	}

	private void OnGUI()
	{
		// Debug-only button in the bottom-right corner that sets isControllable on a combatant
		// that has a spawned model.
		if (ZombieManager.debug && !this.isControllable && this.myModel != null && GUI.Button(new Rect((float)(Screen.width - 100), (float)(Screen.height - 100), 100f, 50f), "Control"))
		{
			this.isControllable = true;
		}
	}

	public enum ZombieIdle
	{
		idle1,
		idle2,
		idle3,
		idleChainsaw
	}

	public delegate void OnDeath(Combatant c);
}
