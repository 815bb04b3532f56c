/*
 * Carries the settings of a pending fight across a scene change and then builds that fight in the
 * combat scene. Init stores the dungeon ID, progress, saved encounter, defense data and the resume
 * and post-fight flags, then loads the combat level. When level index 2 finishes loading,
 * DebugStartCombat runs the build as a chain of coroutines, each step preceded by a labelled
 * button that OnGUI draws while ShowGUI is on. StartCombat does a similar build in one call. Both
 * paths end by destroying this object and clearing the static instance, so the next Instance
 * access spawns a fresh copy from Resources.
 */
using System;
using System.Collections;
using UnityEngine;

public class CombatStarter : MonoBehaviour
{
	/// <summary>
	/// Backing field for the lazily created singleton; it is cleared in OnDestroy and after a
	/// combat has been built.
	/// </summary>
	private static CombatStarter instance;

	public Dungeon[] dungeons;

	/// <summary>
	/// Resource names read by GetDungeons, which loads one Dungeon per entry in the same order.
	/// </summary>
	public string[] dungeonIDs;

	[SerializeField]
	private string[] firstAvailableDungeons;

	/// <summary>
	/// Dungeon resource name set by Init or DebugQuickStart; a null or empty value makes both build
	/// paths log an error instead of building.
	/// </summary>
	public string toLoad;

	/// <summary>
	/// Progress value handed to Dungeon.SetDungeonProgress once the dungeon has been started.
	/// </summary>
	public int progress;

	private bool resumeFight;

	private Encounter tmpEncounter;

	/// <summary>
	/// Saved defense combat; when it is non-null, both build paths run the defense branch instead
	/// of starting a dungeon.
	/// </summary>
	private DefenseContainer dc;

	private bool postFight;

	private bool waitForButton;

	private string debugLabel;

	private bool debugCombatLoad;

	private Dungeon thisDungeon;

	/// <summary>
	/// Handshake flag set through OKFromAdventureManager; SetDungeonProgress waits until it becomes
	/// true.
	/// </summary>
	private bool okFromAdventureManager;

	public static CombatStarter Instance
	{
		get
		{
			// Unity's overloaded == also treats a destroyed object as null, so a copy destroyed
			// after a build is replaced here by a new one from the CombatStarter prefab.
			if (CombatStarter.instance == null)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("CombatStarter")) as GameObject;
				CombatStarter.instance = gameObject.GetComponent<CombatStarter>();
			}
			return CombatStarter.instance;
		}
	}

	public string[] FirstAvailableDungeons
	{
		get
		{
			return this.firstAvailableDungeons;
		}
	}

	private void Awake()
	{
		// The object is kept across scene loads only in the tutorial.
		if (ZombieManager.GetInstance().tutorial)
		{
			UnityEngine.Object.DontDestroyOnLoad(base.transform.gameObject);
		}
	}

	private void OnDestroy()
	{
		// Clearing the static reference keeps Instance from handing out a destroyed object.
		CombatStarter.instance = null;
	}

	public void Init(string pD, int pP, bool resume = false, Encounter encounter = null, DefenseContainer defense = null, bool post = false)
	{
		this.toLoad = pD;
		this.progress = pP;
		this.resumeFight = resume;
		this.tmpEncounter = encounter;
		this.dc = defense;
		this.postFight = post;
		// The scene change comes last, so every field is set before OnLevelWasLoaded starts the
		// build in the new scene.
		LoadingScreen.ChangeLevel("DeadAgeCombat", false);
	}

	private void OnLevelWasLoaded(int level)
	{
		// Only build index 2 starts the build; any other loaded level is ignored.
		if (level == 2)
		{
			base.StartCoroutine(this.DebugStartCombat());
		}
	}

	public Dungeon FindDungeonToLoad(string dID)
	{
		// Both Landstrasse IDs are redirected to their Highway resources, so Landstrasse_night
		// loads Highway_night; other IDs are used as given.
		if (dID == "Landstrasse_night")
		{
			dID = "Highway_night";
		}
		if (dID == "Landstrasse_day")
		{
			dID = "Highway_day";
		}
		// Resources.Load returns null when no Dungeon asset has that name, so callers get null for
		// an unknown ID.
		Dungeon result = (Dungeon)Resources.Load(dID, typeof(Dungeon));
		return result;
	}

	public void StartCombat()
	{
		if (!string.IsNullOrEmpty(this.toLoad))
		{
			Dungeon dungeon = this.FindDungeonToLoad(this.toLoad);
			// Defense branch: a copy of the dungeon becomes the current dungeon, the combat prefab
			// named in the saved data is started and its state restored, then the fight resumes or
			// the post-fight or pre-fight book opens.
			if (this.dc != null)
			{
				ZombieManager.GetInstance().adventureManager.currentDungeon = (UnityEngine.Object.Instantiate(dungeon) as Dungeon);
				ZombieManager.GetInstance().adventureManager.StartDefenseCombat(((GameObject)Resources.Load(this.dc.prefab)).GetComponent<DefenseCombat>(), true);
				DefenseCombat defenseCombat = ZombieManager.GetInstance().adventureManager.defenseCombat;
				defenseCombat.Load(this.dc);
				if (this.resumeFight)
				{
					ZombieManager.GetInstance().BeginCombatOrAdvance();
				}
				else if (this.postFight)
				{
					Book.OpenBook(BookStates.Overview, BookStates.Postfight, null, null, false, null, null, null, null);
				}
				else
				{
					Book.OpenBook(BookStates.Overview, BookStates.Prefight, null, null, false, null, null, null, null);
				}
			}
			else
			{
				if (dungeon == null)
				{
					UnityEngine.Debug.LogError("CombatStarter has no dungeon to load!");
				}
				// StartDungeon returns the dungeon instance that progress and the encounter are
				// applied to; a null dungeon is still passed on after the error log.
				dungeon = ZombieManager.GetInstance().adventureManager.StartDungeon(dungeon, false);
				dungeon.SetDungeonProgress(this.progress, 0);
				// A saved encounter is restored and then resumed or shown in the pre-fight book;
				// without one the regular pre-fight screen is shown.
				if (this.tmpEncounter != null)
				{
					dungeon.prepEncounter = this.tmpEncounter;
					dungeon.prepEncounter.AfterLoad();
					if (this.resumeFight)
					{
						ZombieManager.GetInstance().BeginCombatOrAdvance();
					}
					else
					{
						Book.OpenBook(BookStates.Overview, BookStates.Prefight, null, null, false, null, null, null, null);
					}
				}
				else
				{
					ZombieManager.GetInstance().ShowPrefight(true, false, false);
				}
			}
			// Destroy takes effect at the end of the frame, so the two resets below still run on
			// this object.
			UnityEngine.Object.Destroy(base.gameObject);
			this.thisDungeon = null;
			CombatStarter.instance = null;
		}
		else
		{
			UnityEngine.Debug.LogError("CombatScene has started with no dungeon to load!");
		}
	}

	public Dungeon[] GetDungeons()
	{
		Dungeon[] array = new Dungeon[this.dungeonIDs.Length];
		for (int i = 0; i < this.dungeonIDs.Length; i++)
		{
			// A missing resource leaves a null entry, so the result always has the same length as
			// dungeonIDs.
			array[i] = (Dungeon)Resources.Load(this.dungeonIDs[i], typeof(Dungeon));
		}
		return array;
	}

	private IEnumerator WaitForButton(string input)
	{
		// The label becomes the text of the button OnGUI draws; pressing that button clears
		// waitForButton.
		this.debugLabel = input;
		this.waitForButton = true;
		while (this.waitForButton)
		{
			this.waitForButton = false;
			yield return null;
		}
		yield return null;
	}

	public bool ShowGUI
	{
		get
		{
			return this.debugCombatLoad;
		}
		set
		{
			this.debugCombatLoad = value;
		}
	}

	private void OnGUI()
	{
		// Draws only while ShowGUI is true; the single button shows the label of the current debug
		// step.
		if (this.debugCombatLoad)
		{
			GUILayout.BeginArea(new Rect(10f, 10f, (float)Screen.width, (float)Screen.height));
			GUILayout.BeginVertical("box", new GUILayoutOption[0]);
			if (GUILayout.Button(this.debugLabel, new GUILayoutOption[0]))
			{
				this.waitForButton = false;
			}
			GUILayout.EndVertical();
			GUILayout.EndArea();
		}
	}

	public void DebugQuickStart(string pD)
	{
		this.toLoad = pD;
		this.thisDungeon = this.FindDungeonToLoad(this.toLoad);
		// Uses StartDungeon2 rather than StartDungeon and does not destroy this object afterwards.
		this.thisDungeon = ZombieManager.GetInstance().adventureManager.StartDungeon2(this.thisDungeon, false);
		this.thisDungeon.SetDungeonProgress(this.progress, 0);
		ZombieManager.GetInstance().ShowPrefight(true, false, false);
	}

	private IEnumerator DebugStartCombat()
	{
		yield return base.StartCoroutine(this.WaitForButton("Start Building Scene"));
		// Steps follow StartCombat's order: pick the dungeon, then either spawn, start, load and
		// fight for a defense, or start, set progress and set up the encounter for a dungeon.
		if (!string.IsNullOrEmpty(this.toLoad))
		{
			yield return base.StartCoroutine(this.WaitForButton("Determine Dungeon"));
			yield return base.StartCoroutine(this.PickDungeonToLoad());
			if (this.dc != null)
			{
				yield return base.StartCoroutine(this.WaitForButton("Spawn Dungeon"));
				yield return base.StartCoroutine(this.SpawnDungeon());
				yield return base.StartCoroutine(this.WaitForButton("Load Defense Combat"));
				yield return base.StartCoroutine(this.StartDefenseCombat());
				yield return base.StartCoroutine(this.WaitForButton("Assign Defense Object"));
				yield return base.StartCoroutine(this.AssignDefenseObject());
				yield return base.StartCoroutine(this.WaitForButton("Start Fight"));
				yield return base.StartCoroutine(this.StartActualFight());
			}
			else
			{
				yield return base.StartCoroutine(this.WaitForButton("Load Dungeon"));
				yield return base.StartCoroutine(this.GetDungeonToLoad());
				yield return base.StartCoroutine(this.WaitForButton("Set Progress"));
				yield return base.StartCoroutine(this.SetDungeonProgress());
				yield return base.StartCoroutine(this.WaitForButton("Set Up Encounter"));
				yield return base.StartCoroutine(this.SetupEncounter());
			}
			UnityEngine.Object.Destroy(base.gameObject);
			this.thisDungeon = null;
			CombatStarter.instance = null;
		}
		else
		{
			yield return base.StartCoroutine(this.WaitForButton("Error: No dungeon!"));
		}
		// Hides the debug GUI when the chain ends, whether it built a fight or stopped on the
		// error label.
		this.debugCombatLoad = false;
		yield return null;
	}

	public void SetThisDungeon(Dungeon d)
	{
		this.thisDungeon = d;
	}

	private IEnumerator PickDungeonToLoad()
	{
		this.thisDungeon = this.FindDungeonToLoad(this.toLoad);
		if (this.thisDungeon == null)
		{
			yield return base.StartCoroutine(this.WaitForButton("Error: No Dungeon!"));
		}
		yield return null;
	}

	private IEnumerator SpawnDungeon()
	{
		ZombieManager.GetInstance().adventureManager.currentDungeon = (UnityEngine.Object.Instantiate(this.thisDungeon) as Dungeon);
		yield return null;
	}

	private IEnumerator StartDefenseCombat()
	{
		ZombieManager.GetInstance().adventureManager.StartDefenseCombat(((GameObject)Resources.Load(this.dc.prefab)).GetComponent<DefenseCombat>(), true);
		yield return null;
	}

	private IEnumerator AssignDefenseObject()
	{
		DefenseCombat defense = ZombieManager.GetInstance().adventureManager.defenseCombat;
		defense.Load(this.dc);
		yield return null;
	}

	private IEnumerator StartActualFight()
	{
		if (this.resumeFight)
		{
			ZombieManager.GetInstance().BeginCombatOrAdvance();
		}
		else
		{
			Book.OpenBook(BookStates.Overview, BookStates.Prefight, null, null, false, null, null, null, null);
		}
		yield return null;
	}

	private IEnumerator GetDungeonToLoad()
	{
		// Cleared before StartDungeon so that SetDungeonProgress continues only after a fresh
		// confirmation through OKFromAdventureManager, not a leftover one from an earlier run.
		this.okFromAdventureManager = false;
		this.thisDungeon = ZombieManager.GetInstance().adventureManager.StartDungeon(this.thisDungeon, false);
		yield return null;
	}

	public bool OKFromAdventureManager
	{
		set
		{
			this.okFromAdventureManager = value;
		}
	}

	private IEnumerator SetDungeonProgress()
	{
		// Polls once per frame; without a confirmation this step, and the whole chain, never
		// finishes.
		while (!this.okFromAdventureManager)
		{
			yield return null;
		}
		// Reset at once so each confirmation is used only once.
		this.okFromAdventureManager = false;
		this.thisDungeon.SetDungeonProgress(this.progress, 0);
		yield return null;
	}

	private IEnumerator SetupEncounter()
	{
		if (this.tmpEncounter != null)
		{
			this.thisDungeon.prepEncounter = this.tmpEncounter;
			this.thisDungeon.prepEncounter.AfterLoad();
			if (this.resumeFight)
			{
				ZombieManager.GetInstance().BeginCombatOrAdvance();
			}
			else
			{
				ZombieManager.GetInstance().ShowPrefight(true, false, true);
			}
		}
		else
		{
			ZombieManager.GetInstance().ShowPrefight(true, false, false);
		}
		yield return null;
	}
}
