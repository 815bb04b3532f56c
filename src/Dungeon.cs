/*
 * Runs one dungeon: a progress counter moves through areas of mAreaSize steps, and each step gets
 * a scenery prefab, an enemy encounter and a save record. Advance and SetDungeonProgress change
 * mProgressCounter, and DetermineCurrentArea derives CurrentArea from it; IsBossNow, ShowScenario
 * and encounter generation all read those two values. PrepareEncounter rolls an optional special
 * event in GetNextEncounter, fills fighters and levels in GenerateEncounter, and stores the result
 * in preparedEncounter. SpawnEncounter must come after that, because it turns the prepared prefabs
 * into placed combatants. Fields named last* remember recent picks so the same party, sample or
 * special does not come up twice in a row.
 */
using UnityEngine;
using System.Collections.Generic;

public class Dungeon : MonoBehaviour {
	public string mDungeonID;
	public AudioClip mDungeonMusic;
	public AudioClip mFinalBossTheme;
	public bool randomScenarios = true;
	[Tooltip("Set this to highest index of selectable scenarios")]
	public int mMaxRandomScenario = 3;
	/// <summary>
	/// Prefabs for the backdrop; mDefenseScenarios and mBossScenario are indices into this array,
	/// not counts.
	/// </summary>
	public GameObject[] mScenarios;
	public int mDefenseScenarios;
	public int mBossScenario;
	/// <summary>
	/// Steps per area, so the run lasts mAreas.Length * mAreaSize steps; for example 3 areas of 10
	/// give 30 steps, with bosses possible at steps 10, 20 and 30.
	/// </summary>
	public int mAreaSize = 10;
	public List<SpecialEncounterDefinition> mSpecialEncounters;

	public int mTravelPrice;

	public int mEliteCombatChance;

	public string mQuestConditionID;

	public string mPrefightImage;

	public UIAtlas mAtlas;

	public ManagerSama manager;

    /// <summary>
    /// Only copied into the save container here; nothing in this class changes it.
    /// </summary>
    private int mBossCounter = 1;

	public bool isDefenseDungeon = false;
	public Parameter statOnAdvance;
	public string midwayDialogue;

	[System.Xml.Serialization.XmlIgnore]
	public DropCategories drop;

	public DungeonArea[] mAreas;

	private Combatant mCurrentEncounter;
	private GameObject mScenario;

	/// <summary>
	/// 0 before the first Advance, so the first encounter step is 1.
	/// </summary>
	public int mProgressCounter = 0;
	public bool night;
	public bool firstAvailable;
	/// <summary>
	/// Instances already drawn in the current random cycle, used to avoid repeating a backdrop
	/// until the pool runs out.
	/// </summary>
	private  List<GameObject> seenScenarios = new List<GameObject>();
	public bool countProgress;

	public Encounter[] survivorSamples;
	public Encounter[] punkSamples;
	public Encounter[] scavengerSamples;

	/// <summary>
	/// Rolls loot from drop for whatever encounter is currently prepared, so it reflects the last
	/// PrepareEncounter call.
	/// </summary>
	public Item dungeonLoot{
		get{
			return drop.GetLoot (GetPreparedEncounter());
		}
	}

	private AudioSource mAudioSource;

	public Encounter prepEncounter{ get{ return preparedEncounter; } set{ preparedEncounter = value; } }
	public Encounter SpawnedEncounter{ get { return lastSpawnedEncounter; } }
	public Combatant Player { get; set; }
	public int CurrentArea { get; set ; }
	public bool KeepScenario { get; set; }
	public int Progress{ get { return mProgressCounter; } }
    /// <summary>
    /// Unity's overloaded bool check makes this null both before any scenario is shown and after
    /// the instance is destroyed.
    /// </summary>
    public string Scenario { get { return mScenario ? mScenario.name : null; } }

    /// <summary>
    /// Every special kind the dungeon knows; Awake adds a default definition for each one that the
    /// inspector list does not already contain.
    /// </summary>
    private static Encounter.SpecialEncounter[] specEncounterList = new Encounter.SpecialEncounter[]
    {
		Encounter.SpecialEncounter.Ambulance,
        Encounter.SpecialEncounter.Ambulance_Quest,
		Encounter.SpecialEncounter.Diner,
        Encounter.SpecialEncounter.Diner_Quest,
        Encounter.SpecialEncounter.QuestTreasure,
		Encounter.SpecialEncounter.Supermarket,
		Encounter.SpecialEncounter.Survivors1,
		Encounter.SpecialEncounter.Treasure,
		Encounter.SpecialEncounter.Treasure_Car,
        Encounter.SpecialEncounter.Treasure_Car_Quest,
		Encounter.SpecialEncounter.Van,
		Encounter.SpecialEncounter.Smuggler,
		Encounter.SpecialEncounter.CivMan,
		Encounter.SpecialEncounter.CivWoman,
		Encounter.SpecialEncounter.Berry,
		Encounter.SpecialEncounter.Deer,
		Encounter.SpecialEncounter.Dog,
		Encounter.SpecialEncounter.ForestCave,
		Encounter.SpecialEncounter.Bunker,
		Encounter.SpecialEncounter.Shed,
		Encounter.SpecialEncounter.Plane,
		Encounter.SpecialEncounter.Police,
		Encounter.SpecialEncounter.Cave,
		Encounter.SpecialEncounter.Boy,
		Encounter.SpecialEncounter.Corpse,
		Encounter.SpecialEncounter.PunkScout,
		Encounter.SpecialEncounter.Sea,
		Encounter.SpecialEncounter.ForestCamp,
		Encounter.SpecialEncounter.ForestCamping,
		Encounter.SpecialEncounter.HighwayHorde,
		Encounter.SpecialEncounter.Schoolbus,
		Encounter.SpecialEncounter.Lkw,
		Encounter.SpecialEncounter.Bus,
		Encounter.SpecialEncounter.MilitaryLkw,
		Encounter.SpecialEncounter.Military,
		Encounter.SpecialEncounter.MilitayCamp,
		Encounter.SpecialEncounter.MilitaryGuard,
		Encounter.SpecialEncounter.PrisonBus,
		Encounter.SpecialEncounter.LydiaDiner ,
		Encounter.SpecialEncounter.PunkCamp,
		Encounter.SpecialEncounter.Church,
		Encounter.SpecialEncounter.BillDiner,
		Encounter.SpecialEncounter.Couple,
		Encounter.SpecialEncounter.PoliceCar,
        Encounter.SpecialEncounter.House,
		Encounter.SpecialEncounter.PunkSniper,
		Encounter.SpecialEncounter.Bank,
		Encounter.SpecialEncounter.Wall,
		Encounter.SpecialEncounter.Subway,
		Encounter.SpecialEncounter.Park,
		Encounter.SpecialEncounter.PrisonerMale,
		Encounter.SpecialEncounter.PrisonerFemale,
		Encounter.SpecialEncounter.Graveyard,
		Encounter.SpecialEncounter.PunkCity,
		Encounter.SpecialEncounter.CityMechant,
		Encounter.SpecialEncounter.CitySurvivors,
		Encounter.SpecialEncounter.DesertPrison,
		Encounter.SpecialEncounter.DesertCorpse,
        Encounter.SpecialEncounter.Deer_Quest
    };


	void OnEnable(){

	}

	void Awake(){
		CurrentArea = 0;
		PlayDungeonTheme ();
		StartCoroutine (SetupScenarios ());

		freshLoaded = 2;
		// New definitions are gathered first and appended afterwards, because adding to
		// mSpecialEncounters while the inner foreach walks it would throw.
		List<SpecialEncounterDefinition> add_back = new List<SpecialEncounterDefinition>();
		foreach (var spec in specEncounterList) {
			bool skip = false;
			foreach (var def in mSpecialEncounters) {
				if (def.mSpecial == spec) {
					skip = true;
					break;
				}
			}
			if (skip)
				continue;
			
			// Each missing kind gets a definition built with the arguments 0, true and false;
			// kinds already listed keep their inspector settings.
			add_back.Add (new SpecialEncounterDefinition (spec, 0, true, false));
		}

		mSpecialEncounters.AddRange (add_back);
	}

	System.Collections.IEnumerator SetupScenarios(){

		yield return null;
	}

	public bool Advance(){
		// Advance stops at the last step: with 30 steps, a call at step 30 returns false and
		// leaves the counter at 30.
		if(mProgressCounter + 1 > mAreas.Length * mAreaSize){
			return false;
		}else{
			mProgressCounter++;
			// The area is recomputed on every step, so the boss check and level ranges follow the
			// new area straight away.
			CurrentArea = DetermineCurrentArea();
		}
		// Runs only on the step that opens the second area (11 when mAreaSize is 10), and only
		// while the stored stat for statOnAdvance is still below that step.
		if (countProgress && mProgressCounter == mAreaSize + 1 && Stats.GetLocalStat (statOnAdvance) < mAreaSize +1 ) {
			if (!string.IsNullOrEmpty (midwayDialogue)) {
				DialogueQueue.GetInstance ().AddDialogue (midwayDialogue,false);
			}
		}
		PlayDungeonTheme ();
		return true;
	}

	public bool EndReached(){
		// Advance never lifts the counter above the total, so this turns true only after
		// SetDungeonProgress sets a larger value.
		return mProgressCounter > mAreas.Length * mAreaSize;
	}

	public bool IsLastEncounter(){
		// True on the final step itself; GetNextEncounter skips special events then.
		return mProgressCounter >= mAreas.Length * mAreaSize;
	}

	/// <summary>
	/// Precedence: the defense index comes first, otherwise a random or sequential pick unless
	/// KeepScenario is set; a boss step then overrides that pick, and a scenOverride of 0 or more
	/// overrides everything.
	/// </summary>
	public void ShowScenario(bool pDefense, int scenOverride = -1){
		if(mScenario != null){
			// Unity delays Destroy until the end of the frame, so with KeepScenario the old
			// instance still exists when it is cloned below.
			Destroy(mScenario);
		}

		if(pDefense){
			mScenario = mScenarios[mDefenseScenarios];
		}
		else{
		
			if((!KeepScenario)){

				if(randomScenarios){
					 // Example: mMaxRandomScenario 3 and 6 scenarios give range 4, so the draw
					 // uses indices 0 to 3.
					 int range = Mathf.Min (mMaxRandomScenario+1, mScenarios.Length);
					if(seenScenarios.Count > mMaxRandomScenario ){
						seenScenarios.Clear();
					}

					List<GameObject> availableScenes = new List<GameObject>();
					for(int i = 0 ; i <range; i++){
						if(!seenScenarios.Contains(mScenarios[i])){
							availableScenes.Add(mScenarios[i]);
						}
					}
					// Refill from the whole range if every candidate was already seen.
					if(availableScenes.Count == 0){
						seenScenarios.Clear();
						for(int i = 0 ; i < range; i++){
							if(!seenScenarios.Contains(mScenarios[i])){
								availableScenes.Add(mScenarios[i]);
							}
						}
					}
					GameObject currScene = availableScenes[UnityEngine.Random.Range(0, availableScenes.Count)];
					// When this pick would use up the range, the list is reset to hold only the
					// current scene, so the next cycle cannot start with it; with range 4, the
					// fourth pick leaves just that scene in the list.
					if((seenScenarios.Count + 1 ) >= range){
						seenScenarios.Clear();
						seenScenarios.Add(currScene);
					}else{
						seenScenarios.Add(currScene);
					}
					mScenario = currScene;
				}else{
					if(mProgressCounter - 1 < mScenarios.Length ){
						// In sequential mode step n uses mScenarios[n - 1].
						mScenario = mScenarios[ mProgressCounter - 1];
					}else{
						Debug.LogError("Progress is out of bounds" + mProgressCounter +" / " + mScenarios.Length );
					}
				}
			}
			if(IsBossNow()){
				mScenario = mScenarios[mBossScenario];
			}
		}
		if (scenOverride >= 0) {
			mScenario = mScenarios [scenOverride];
		}
		// From here mScenario holds a scene instance rather than the prefab, which is what the
		// next call destroys.
		mScenario = Instantiate(mScenario) as GameObject; // instantiate our new scene

	}

	public int GetDungeonLevel ()
	{
		// Never reports below 1, even before the first Advance.
		if (mProgressCounter < 1) {
			return 1;
		}

		return mProgressCounter;
	}

	public void SetDungeonProgress(int pLevel, int pIndex){
		mProgressCounter = pLevel;
		CurrentArea = DetermineCurrentArea ();
	}

	private int DetermineCurrentArea(){
		// Integer division: with size 10, steps 1 to 10 map to area 0 and steps 11 to 20 to area
		// 1.
		int lArea = (mProgressCounter - 1) / mAreaSize;
		if(lArea < 0){
			lArea = 0;
		}
		return lArea;
	}

	public bool IsBossNow(){
		// True on every multiple of mAreaSize (step 0 included) when the current area defines a
		// boss party.
		return mProgressCounter % (mAreaSize) == 0 && mAreas[CurrentArea].bossParty.Length > 0;
	}

	/// <summary>
	/// Always fills fixed three-slot arrays; unused slots stay null and level 0. Levels are drawn
	/// from the area's minLevel to maxLevel inclusive, which is why the exclusive int Range gets
	/// +1.
	/// </summary>
	private Encounter GenerateEncounter(int area, Encounter lResult, int excludedIndex = -1){
		lResult.mFighters = new Combatant[3];
		lResult.mLevels = new int[3];
		if(IsBossNow()){
			if( mAreas[area].bossParty.Length >= 1){
				lResult.mFighters[0] = mAreas[area].bossParty[0];
                lResult.mLevels[0] = UnityEngine.Random.Range(mAreas[area].minLevel, mAreas[area].maxLevel + 1);
			}
			if( mAreas[area].bossParty.Length >= 2){
				lResult.mFighters[1] = mAreas[area].bossParty[1];
                lResult.mLevels[1] = UnityEngine.Random.Range(mAreas[area].minLevel, mAreas[area].maxLevel + 1);
			}
			if( mAreas[area].bossParty.Length >= 3){
				lResult.mFighters[2] = mAreas[area].bossParty[2];
                lResult.mLevels[2] = UnityEngine.Random.Range(mAreas[area].minLevel, mAreas[area].maxLevel + 1);
			}
			lResult.mBoss = true;
		}else{
			// Starting at excludedIndex makes the reroll loop run when there are enough parties;
			// with a single party, index 0 is used.
			int lParty = excludedIndex;
			if(mAreas[area].parties.Length == 1)
				lParty = 0;
			// A spawn override from the adventure manager skips the reroll entirely.
			if(ZombieManager.GetInstance().adventureManager.dungeonSpawnOverride >= 0){
				lParty = ZombieManager.GetInstance().adventureManager.dungeonSpawnOverride;
			}else{
				// Two parties are enough to avoid one index; if excludedIndex and the last spawned
				// index differ, at least three parties are needed so both can be avoided, for
				// example excluded 1 and last 2 with parties 0 to 2.
				int needed = 2;
				if (excludedIndex != lastSpawnedPartyIndex && excludedIndex >= 0) {
					needed = 3;
				}
				while ((lParty == excludedIndex || lParty == lastSpawnedPartyIndex) && mAreas [area].parties.Length >= needed ) {
					lParty = UnityEngine.Random.Range (0, mAreas [area].parties.Length);
				}
			}
			lastSpawnedPartyIndex = lParty;
			if( mAreas[area].parties[lParty].Length >= 1){
				lResult.mFighters[0] = mAreas[area].parties[lParty][0];
				lResult.mLevels[0] =  UnityEngine.Random.Range(mAreas[area].minLevel, mAreas[area].maxLevel + 1);
			}
			if( mAreas[area].parties[lParty].Length >= 2){
				lResult.mFighters[1] = mAreas[area].parties[lParty][1];
				lResult.mLevels[1] =  UnityEngine.Random.Range(mAreas[area].minLevel, mAreas[area].maxLevel + 1);
			}
			if( mAreas[area].parties[lParty].Length >= 3){
				lResult.mFighters[2] = mAreas[area].parties[lParty][2];
				lResult.mLevels[2] =  UnityEngine.Random.Range(mAreas[area].minLevel, mAreas[area].maxLevel + 1);
				// A full three-member party marks the encounter elite.
				lResult.mElite = true;
			}
			// The party index is stored so callers can later pass it back as excludedIndex.
			lResult.index = lParty;
		}
		return lResult;
	}

	/// <summary>
	/// An inactive prefab is cloned and given the requested level, or a random level for the
	/// current area when lvl is -1; bossNPC prefabs keep their own level. An object already active
	/// in the scene is reused without any level change.
	/// </summary>
	public Combatant SpawnEnemy(Combatant pPrefab, int lvl = -1){
		Combatant lResult;
		if(!pPrefab.gameObject.activeInHierarchy){
			lResult = Instantiate(pPrefab) as Combatant;
			if (!pPrefab.bossNPC) {
				if (lvl == -1) {
					lResult.Level = UnityEngine.Random.Range (mAreas [CurrentArea].minLevel, mAreas [CurrentArea].maxLevel + 1);
				} else {
					lResult.Level = lvl;
				}
			}
		}else{
			lResult = pPrefab;
		}
		// The surprise flag must be set before CombatantStart so start-up logic can see it.
		lResult.SurpriseAttack = ManagerSama.GetInstance().adventureManager.SurpriseEncounter;
		lResult.CombatantStart();
		return lResult;
	}

	/// <summary>
	/// Editor-only helper that swaps the prefab references for inactive scene instances.
	/// </summary>
	[ContextMenu("Spawn Scenarios")]
	void SpawnScenario(){
		GameObject[] lScenes = new GameObject[mScenarios.Length];
		for(int i = 0; i < mScenarios.Length; i ++){
			lScenes[i] = Instantiate(mScenarios[i]) as GameObject;
			lScenes[i].SetActive(false);
		}
		mScenarios = lScenes;
	}

	public void DestroyCompletely(){
		Destroy(mScenario);
		mScenario = null;
		// Clears the adventure manager's reference so nothing keeps pointing at this destroyed
		// dungeon.
		ZombieManager.GetInstance().adventureManager.currentDungeon = null;
		preparedEncounter = null;
		Destroy (gameObject);
	}

	public void PlayDungeonTheme(){
		AudioSystem.Instance.PlayMusic (mDungeonMusic, false);
	}

	public void PlayFinalBossTheme(){
		AudioSystem.Instance.PlayMusic (mFinalBossTheme, false);
	}

	public static Encounter CopyEncounter(Encounter pEnc){
		// Returns the copy made by ObjectCopier.Clone rather than the passed encounter.
		return ObjectCopier.Clone (pEnc);
	}

	// Create a custom/fake Encounter
	public Encounter CreateCustomEncounter(Combatant[] pFighters){
		Encounter lResult = new Encounter ();

		// One level per fighter, each drawn from the current area's range rather than from the
		// fighters themselves.
		lResult.mLevels = new int[pFighters.Length];
		lResult.mFighters = pFighters;
		int partylvl = ZombieManager.GetInstance().partyManager.GetParty()[0].Level;

		for (int i = 0; i < pFighters.Length; i++) {
			lResult.mLevels [i] = UnityEngine.Random.Range (mAreas [CurrentArea].minLevel, mAreas [CurrentArea].maxLevel + 1);
		}

		if(IsBossNow()){
			lResult.mBoss = true;
		}

		return lResult;
	}

	Encounter GetNextEncounter(int area, bool noSpecial, int excludedIndex = -1){
		if(manager == null){
			// Finds the manager lazily on first use when none was assigned.
			manager = FindObjectOfType<ManagerSama>();
		}

		QuestManager quester = manager.questManager;
		Encounter lResult = new Encounter();
		if(!noSpecial && !IsLastEncounter()){
			// A forced special from the adventure manager wins over the weighted roll.
			if(manager.adventureManager.specialOverride != Encounter.SpecialEncounter.None){
				lResult.mEncounterType = Encounter.EncounterType.Special;
				lResult.mSpecial = manager.adventureManager.specialOverride;
			}else{
				int lChanceMax = 0;
				List<SpecialEncounterDefinition> lPossibleDefinitions = new List<SpecialEncounterDefinition>();
				foreach(var spec in mSpecialEncounters){
					if (spec.inactive) {
						continue;
					}
					if(manager.adventureManager.seenEvents.Contains(spec.mSpecial) && spec.onlyOnce){
						continue;
					}
					// Candidates must be active, not spent if they are once-only, in range for the
					// current progress (bounds inclusive), and different from the last special.
					if(spec.minLevel <= Progress && spec.maxLevel >= Progress && lastSpecial != spec.mSpecial){
						lPossibleDefinitions.Add(spec);
						lChanceMax += spec.mChance;
					}
				}
				// Weighted pick: chances 5 and 15 give a total of 20 and a roll of 0 to 19; 0 to 4
				// picks the first, 5 to 19 the second. If the total is 0, the roll is 0, nothing
				// exceeds it, and the result is None.
				int lRand = UnityEngine.Random.Range(0, lChanceMax);
				lChanceMax = 0;
				Encounter.SpecialEncounter lFoundSpecial = Encounter.SpecialEncounter.None;
				foreach(var def in lPossibleDefinitions){
					lChanceMax += def.mChance;
					if(lChanceMax > lRand){
						lFoundSpecial = def.mSpecial;
						break;
					}
				}
				// Stored even when None, so only back-to-back repeats are blocked.
				lastSpecial = lFoundSpecial;
				if(lFoundSpecial != Encounter.SpecialEncounter.None){
					lResult.mEncounterType = Encounter.EncounterType.Special;
					lResult.mSpecial = lFoundSpecial;
				}

			}

		}
		int currArea = area;
		// An area of -1 means the current area.
		if (currArea == -1) {
			currArea = CurrentArea;
		}
		// Fighters are generated even for special encounters.
		return GenerateEncounter(currArea, lResult, excludedIndex);
	}
	public Encounter GetPreparedEncounter(){
		return preparedEncounter;
	}

	public void PrepareEncounter(bool noSpecial, int excludedIndex = -1){
		InternalEncounterPreparation (noSpecial , -1, excludedIndex);
	}
	public void PrepareEncounter(int area , bool noSpecial, int excludedIndex = -1){
		InternalEncounterPreparation (noSpecial , area, excludedIndex);
	}

	void InternalEncounterPreparation(bool noSpecial , int area, int excludedIndex){
		if (preparedEncounter != null) {
			preparedEncounter = null;
		}
		// Replaces any earlier prepared encounter; dungeonLoot and SpawnEncounter read this one.
		preparedEncounter = GetNextEncounter (area, noSpecial, excludedIndex);
	}

	public void OverrideEncounter(Encounter pEnc){
		prepEncounter = pEnc;
		// Spawns at once and hands the live fighters to the combat manager, replacing the current
		// combatants.
		ZombieManager.GetInstance().combatManager.OverrideCombatants(SpawnEncounter());
	}

	/// <summary>
	/// Needs a prepared encounter. It builds a fresh Encounter holding live combatants at the fixed
	/// enemy slots; levels come from mLevels when that array is long enough, otherwise -1 asks for
	/// a random area level.
	/// </summary>
	public Encounter SpawnEncounter(){
		Encounter lResult = new Encounter ();
		lResult.mEncounterType = preparedEncounter.mEncounterType;
		lResult.mElite = preparedEncounter.mElite;
		lResult.mSpecial = preparedEncounter.mSpecial;
		lResult.mFighters = new Combatant[3];
		lResult.index = preparedEncounter.index;
		for(int i = 0 ; i < preparedEncounter.mFighters.Length; i ++){
			if(preparedEncounter.mFighters[i] != null){
				lResult.mFighters[i] = SpawnEnemy(preparedEncounter.mFighters[i], preparedEncounter.mLevels.Length>i? preparedEncounter.mLevels[i] :-1 );
				lResult.mFighters[i].transform.position = posEnemy[i];
				ZombieManager.GetInstance().combatManager.PlaceCombatant(Combatant.Alignment.badGuy, lResult.mFighters[i], i);
			}
		}
		// Exposed through SpawnedEncounter for later lookups.
		lastSpawnedEncounter = lResult;
		return lResult;
	}

	/// <summary>
	/// Same as above, but each fighter gets a random level between minLvl and maxLvl inclusive, and
	/// lastSpawnedEncounter is left as it was.
	/// </summary>
	public Encounter SpawnEncounter(int minLvl, int maxLvl){
		Encounter lResult = new Encounter ();
		lResult.mEncounterType = preparedEncounter.mEncounterType;
		lResult.mElite = preparedEncounter.mElite;
		lResult.mSpecial = preparedEncounter.mSpecial;
		lResult.mFighters = new Combatant[3];
		lResult.index = preparedEncounter.index;
		for(int i = 0 ; i < preparedEncounter.mFighters.Length; i ++){
			if(preparedEncounter.mFighters[i] != null){
				lResult.mFighters[i] = SpawnEnemy(preparedEncounter.mFighters[i], UnityEngine.Random.Range(minLvl, maxLvl+1));
				lResult.mFighters[i].transform.position = posEnemy[i];
				ZombieManager.GetInstance().combatManager.PlaceCombatant(Combatant.Alignment.badGuy, lResult.mFighters[i], i);
			}
		}
		return lResult;
	}

	/// <summary>
	/// Enemy slots sit at x -3.4 and player slots at x 3.4; slot order matches fighter index, and
	/// players have a fourth slot.
	/// </summary>
	public static Vector3[] posEnemy = new Vector3[]{ new Vector3 (-3.4f, 0, 0), new Vector3 (-3.4f, 0, 1.4f), new Vector3 (-3.4f, 0, -1.4f), };
	public static Vector3[] posPlayer = new Vector3[] { new Vector3 (3.4f, 0, 0), new Vector3 (3.4f, 0, 1.4f), new Vector3 (3.4f, 0, -1.4f), new Vector3 (3.4f, 0, 2.6f), };

	Encounter.SpecialEncounter lastSpecial = Encounter.SpecialEncounter.None;
	Encounter lastSpawnedEncounter;
	/// <summary>
	/// -1 means nothing has been picked yet for that pool.
	/// </summary>
	int lastSpawnedPartyIndex = -1;
	int lastPunkIndex = -1;
	int lastScavangerIndex = -1;
	int lastSurvivorIndex = -1;

	public DungeonContainer Save(){
		if(preparedEncounter != null){
			// The prepared encounter is readied for saving before it goes into the container.
			preparedEncounter.PrepareSave();
		}
		DungeonContainer lRes = new DungeonContainer ();
		lRes.dungeonId = mDungeonID;
		// Stored one below the current step; for example step 7 saves 6.
		lRes.progressCounter = this.mProgressCounter - 1;
		lRes.bossCounter = this.mBossCounter;
		lRes.specEncs.AddRange(mSpecialEncounters);
		lRes.prepencounter = preparedEncounter;
		// Always saved as not in a fight; afterFight records whether the book is in its post-fight
		// state.
		lRes.inFight = false;
		lRes.afterFight = Book.state == Book.State.postfight;
		return lRes;
	}

	int freshLoaded = 0;

	Encounter preparedEncounter;

	/// <summary>
	/// Picks a random sample, rerolling while it equals excludedIndex and at least two samples
	/// exist, then copies up to three fighters with current-area levels; three fighters mark the
	/// encounter elite.
	/// </summary>
	Encounter PrepareSamplesInternal(Encounter[] preSamples, int excludedIndex){
		Encounter lResult = new Encounter ();
		lResult.mFighters = new Combatant[3];
		lResult.mLevels = new int[3];
		List<Encounter> avalSamples = new List<Encounter> (preSamples);
		int randScavanger = UnityEngine.Random.Range (0, avalSamples.Count);
		while(avalSamples.Count >= 2 && randScavanger == excludedIndex){
			randScavanger = UnityEngine.Random.Range (0, avalSamples.Count);
		}
		lResult.index = randScavanger;
		if( avalSamples[randScavanger].mFighters.Length >= 1){
			lResult.mFighters[0] = avalSamples[randScavanger].mFighters[0];
			lResult.mLevels[0] =  UnityEngine.Random.Range(mAreas[CurrentArea].minLevel, mAreas[CurrentArea].maxLevel + 1);
		}
		if( avalSamples[randScavanger].mFighters.Length >= 2){
			lResult.mFighters[1] = avalSamples[randScavanger].mFighters[1];
			lResult.mLevels[1] =  UnityEngine.Random.Range(mAreas[CurrentArea].minLevel, mAreas[CurrentArea].maxLevel + 1);
		}
		if( avalSamples[randScavanger].mFighters.Length >= 3){
			lResult.mFighters[2] = avalSamples[randScavanger].mFighters[2];
			lResult.mLevels[2] =  UnityEngine.Random.Range(mAreas[CurrentArea].minLevel, mAreas[CurrentArea].maxLevel + 1);
			lResult.mElite = true;
		}
		return lResult;
	}

	public Encounter PreparePunks(){
		// Each pool remembers its last pick, so consecutive calls for the same pool return
		// different samples when two or more exist.
		Encounter lResult = PrepareSamplesInternal (punkSamples, lastPunkIndex);
		lastPunkIndex = lResult.index;
		return lResult;
	}

	public Encounter PrepareScavangers(){
		Encounter lResult = PrepareSamplesInternal (scavengerSamples, lastScavangerIndex);
		lastScavangerIndex = lResult.index;
		return lResult;
	}

	public Encounter PrepareSurvivors(){
		Encounter lResult = PrepareSamplesInternal (survivorSamples, lastSurvivorIndex);
		lastSurvivorIndex = lResult.index;
		return lResult;
	}
}
