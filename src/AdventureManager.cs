/*
 * Drives one adventure run: it clones a dungeon or defense-combat prefab, steps its progress,
 * prepares and spawns encounters into the combat manager, starts special event processes and tears
 * everything down again. A run starts with StartDungeon or StartDefenseCombat, then Prepare, Fight
 * and Advance are called in turns, and while defenseCombat is set those calls take the defense
 * path instead of the dungeon path. Fight hooks FadeScreenBlocker's halfway callback: for a
 * defense wave the spawn waits for DelayedInsert, while for a dungeon only closing the book waits.
 * ResetAdventure and ResetDungeonVariables clear the shared override and block flags, and Save and
 * Load carry the flags, the seen events and the unlocked dungeon IDs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable] 
public class AdventureManager {

	public ManagerSama manager;

	public Dungeon currentDungeon;

	public DefenseCombat defenseCombat;

	/// <summary>
	/// Reset to None by ResetDungeonVariables and carried through Save and Load.
	/// </summary>
	public Encounter.SpecialEncounter specialOverride = Encounter.SpecialEncounter.None;
	/// <summary>
	/// When true, StartSpecialEncounter refuses every type and returns false; ResetDungeonVariables
	/// leaves it alone, so only Load or direct assignment changes it.
	/// </summary>
	public bool noSpecials = false;

	/// <summary>
	/// Serialized even though it is private; when set, Fight labels the transition "Ambush" unless
	/// the dungeon is at a boss.
	/// </summary>
	[SerializeField]
	bool surpriseEncounter = false;

	/// <summary>
	/// While blockAdvance is true, Fight returns at once, and Advance in dungeon mode reports
	/// progress without moving it; both block flags go back to false when a dungeon starts or the
	/// adventure resets.
	/// </summary>
	public bool blockAdvance = false;
	public bool blockRetreat = false;
	/// <summary>
	/// -1 is the reset value; in the tutorial, ResetDungeonVariables keeps whatever was set here.
	/// </summary>
	public int dungeonSpawnOverride = -1;

	/// <summary>
	/// Holds each special type that StartSpecialEncounter started, at most once each; cleared by
	/// ResetAdventure, then saved and restored with the adventure.
	/// </summary>
	public List<Encounter.SpecialEncounter> seenEvents = new List<Encounter.SpecialEncounter>();

	/// <summary>
	/// Dungeon IDs unlocked for the map; AllowDungeon keeps this list free of duplicates.
	/// </summary>
	public List<string> activeDungeons = new List<string>();

	public delegate void OnAdvance(int newLevel, AdventureType type);
	/// <summary>
	/// Static, so its subscribers are shared by every instance and stay attached until CleanEvents
	/// clears them; it is raised with the new progress after each advance.
	/// </summary>
	public static event OnAdvance AdvanceEvent;

	/// <summary>
	/// Passed to ShowScenario in Fight, and used by DelayedInsert when the defense combat has no
	/// scenario of its own; it is -1 after a reset.
	/// </summary>
	public int scenarioOverride = -1;

	public bool SurpriseEncounter {
		get {
			return surpriseEncounter;
		}
		set {
			surpriseEncounter = value;
		}
	}

	/// <summary>
	/// Lazily fetches the ManagerSama singleton; StartDungeon2 calls it before handing the manager
	/// to the cloned dungeon, and Fight relies on the field being set.
	/// </summary>
	void FillManager()
	{
		if (manager == null)
			manager = ManagerSama.GetInstance ();
	}

	/// <summary>
	/// Clears the overrides, tears down any running adventure and closes the book, then hands the
	/// prefab, the reset flag and the camp-defense flag to AdventureManagerDebug; it returns
	/// currentDungeon as it stands after that call.
	/// </summary>
	public Dungeon StartDungeon(Dungeon pDungeon, bool isCampDefense = false){
		bool hasCurrentDungeonBeenReset = false;
		ResetDungeonVariables();
		if (currentDungeon != null) {
			ResetAdventure();
			Book.CloseBook();
			hasCurrentDungeonBeenReset = true;
		}
		AdventureManagerDebug.Instance.DoTheAdventureManagerDebugThing(pDungeon, hasCurrentDungeonBeenReset, isCampDefense);
		return currentDungeon;
	}
	
	/// <summary>
	/// Does the same teardown as StartDungeon, then clones the prefab itself, gives the clone the
	/// manager and fires the DungeonEntered quest trigger with the clone's ID. Any exception is
	/// only logged, so the caller gets whatever currentDungeon holds at that point, which is the
	/// previous value if cloning failed.
	/// </summary>
	public Dungeon StartDungeon2(Dungeon pDungeon, bool isCampDefense = false){
		bool hasCurrentDungeonBeenReset = false;
		ResetDungeonVariables();
		if (currentDungeon != null) {
			ResetAdventure();
			Book.CloseBook();
			hasCurrentDungeonBeenReset = true;
		}
		try{
			FillManager ();
			currentDungeon = GameObject.Instantiate(pDungeon) as Dungeon;
			currentDungeon.manager = manager;
			ZombieManager.GetInstance().questManager.CheckQuestTrigger(SDQuestTrigger.TriggerEvent.DungeonEntered, new object[]{currentDungeon.mDungeonID}, false);
		}
		catch(System.Exception e){
			Debug.LogError(e.Message+" - "+e.StackTrace);
		}
		return currentDungeon;
	}
	
	/// <summary>
	/// True only while a defense combat exists and has one of the two camp types; DelayedInsert
	/// uses the same type test to choose the insert mode.
	/// </summary>
	public bool IsCampDefending(){
		return this.defenseCombat != null && (this.defenseCombat.type == DefenseCombat.DefenseType.CampPunks || this.defenseCombat.type == DefenseCombat.DefenseType.CampZombie);
	}

	/// <summary>
	/// Clones the prefab and optionally ties the clone to the current dungeon. If a fight is still
	/// in progress, it destroys that fight's living and dead enemies, skipping null slots, and then
	/// prepares the first wave. The other two overloads do the same but also set the length and the
	/// type.
	/// </summary>
	public void StartDefenseCombat(DefenseCombat pCombat, bool useCurrentDungeon = true){
		defenseCombat = GameObject.Instantiate(pCombat) as DefenseCombat;
		if (useCurrentDungeon){
			defenseCombat.dungeon = currentDungeon;
		}
		if (ZombieManager.GetInstance().combatManager.FightActive){
			foreach (Combatant c in ZombieManager.GetInstance().combatManager.badGuys){
				if (c!=null){
					GameObject.Destroy(c.gameObject);
				}
			}
			foreach (Combatant c in ZombieManager.GetInstance().combatManager.deadBadGuys){
				if (c!=null){
					GameObject.Destroy(c.gameObject);
				}
			}
		}
		// With defenseCombat set, Prepare takes the defense path, which ignores the noSpecial
		// argument.
		Prepare(true);
	}
	
	public void StartDefenseCombat(DefenseCombat pCombat, int length, bool useCurrentDungeon = true){
		defenseCombat = GameObject.Instantiate(pCombat) as DefenseCombat;
		if (useCurrentDungeon){
			defenseCombat.dungeon = currentDungeon;
		}
		defenseCombat.length = length;
		if (ZombieManager.GetInstance().combatManager.FightActive){
			foreach (Combatant c in ZombieManager.GetInstance().combatManager.badGuys){
				if (c!=null){
					GameObject.Destroy(c.gameObject);
				}
			}
			foreach (Combatant c in ZombieManager.GetInstance().combatManager.deadBadGuys){
				if (c!=null){
					GameObject.Destroy(c.gameObject);
				}
			}
		}
		Prepare(true);
	}
	
	public void StartDefenseCombat(DefenseCombat pCombat, int length, DefenseCombat.DefenseType type, bool useCurrentDungeon = true){
		defenseCombat = GameObject.Instantiate(pCombat) as DefenseCombat;
		if (useCurrentDungeon){
			defenseCombat.dungeon = currentDungeon;
		}
		defenseCombat.length = length;
		defenseCombat.type = type;
		if (ZombieManager.GetInstance().combatManager.FightActive){
			foreach (Combatant c in ZombieManager.GetInstance().combatManager.badGuys){
				if (c!=null){
					GameObject.Destroy(c.gameObject);
				}
			}
			foreach (Combatant c in ZombieManager.GetInstance().combatManager.deadBadGuys){
				if (c!=null){
					GameObject.Destroy(c.gameObject);
				}
			}
		}
		Prepare(true);
	}
	
	public enum AdventureType{
		Dungeon,Defense
	}

	/// <summary>
	/// Returns 1 to keep going, 2 when the dungeon reports it cannot advance further, and 3 when
	/// the defense combat reports the same; AdvanceEvent fires only on the paths that return 1.
	/// </summary>
	public int Advance(){
		
		//normal or defense combat advance
		if(defenseCombat)
		{
			if(!defenseCombat.Advance())
			{
				//defense won, time for camp / retreat !
				return 3;
			}
			if (AdvanceEvent != null) 
				AdvanceEvent.Invoke(defenseCombat.Progress, AdventureType.Defense);
		}
		else
		{
			//blocking progress ?
			if (blockAdvance){
				// Listeners and the LevelReached trigger still fire with the unchanged progress;
				// for example, a dungeon at progress 4 reports 4 again.
				if (AdvanceEvent != null) 
					AdvanceEvent.Invoke(currentDungeon.Progress, AdventureType.Dungeon);
				ZombieManager.GetInstance().questManager.CheckQuestTrigger(SDQuestTrigger.TriggerEvent.LevelReached, new object[]{currentDungeon.Progress}, false);
				//no fight won, dummy outcome without change
				return 1;
			}
			if(!currentDungeon.Advance())
			{
				//dungeon won, time for game over
				return 2;
			}
			if (AdvanceEvent != null) 
				AdvanceEvent.Invoke(currentDungeon.Progress, AdventureType.Dungeon);
			// Only dungeons flagged countProgress add to the statistics, using their own stat key
			// and the new progress.
			if (currentDungeon.countProgress){
				Stats.IncreaseStat(new Statistic(currentDungeon.statOnAdvance, currentDungeon.Progress, true), true);
			}
			ZombieManager.GetInstance().questManager.CheckQuestTrigger(SDQuestTrigger.TriggerEvent.LevelReached, new object[]{currentDungeon.Progress}, false);
		}
		//continue going
		return 1;
	}
	
	//stop combat
	//destroy defensecombat
	public void ClearDefense()
	{
		// An already destroyed combat is skipped by the truth test, and asset unloading runs in
		// either case.
		if(defenseCombat)
		{
			GameObject.Destroy ( defenseCombat.gameObject );
			defenseCombat = null;
		}
		Resources.UnloadUnusedAssets();
	}
	/// <summary>
	/// default or defense prepare call
	/// </summary>
	/// <param name="noSpecial">If set to <c>true</c> no special.</param>
	/// <param name="excludedIndex">Excluded index.</param>
	public void Prepare(bool noSpecial, int excludedIndex = -1)
	{
		// Once firstPrepared is true, later defense calls skip PrepareEncounter, while dungeons
		// prepare on every call and honour noSpecial and the excluded index; the EnemiesPrepared
		// trigger fires on both paths.
		if(defenseCombat)
		{
			if(!defenseCombat.firstPrepared)
				defenseCombat.PrepareEncounter();
		}
		else
		{
			currentDungeon.PrepareEncounter(noSpecial, excludedIndex);
		}
		ZombieManager.GetInstance().questManager.CheckQuestTrigger(SDQuestTrigger.TriggerEvent.EnemiesPrepared, new object[]{}, false);
	}

	/// <summary>
	/// default or defense combat fight call
	/// </summary>
	public void Fight()
	{
		// A blocked advance also blocks fighting, and the return comes before the book state
		// changes.
		if (blockAdvance) return;
		
		Book.state = Book.State.fight;
		if(defenseCombat)
		{
			
				FadeScreenBlocker.GetInstance().WaveTransition();
				// DelayedInsert does the actual wave spawn at the halfway point of this fade and
				// then unsubscribes itself.
				FadeScreenBlocker.OnFadeHalfwayFinished += this.DelayedInsert;
		}
		else
		{
			// extra names the transition style; for example, a surprise encounter at a boss gives
			// "Boss" because the boss check runs last.
			string extra = string.Empty;
			if(surpriseEncounter)
			{
				extra = "Ambush";
			}
			if(currentDungeon.IsBossNow())
			{
				extra = "Boss";
			}
			FadeScreenBlocker.OnFadeHalfwayFinished += this.BookCloseInFade;
			FadeScreenBlocker.GetInstance().CustomTransition( extra , 0.02f);
			
			// Unlike the defense path, the scenario and the spawn happen right away; only closing
			// the book waits for the fade's halfway point.
			currentDungeon.ShowScenario(false, scenarioOverride);

			// This goes through manager.combatManager rather than ZombieManager, so manager must
			// already be filled.
			manager.combatManager.InsertCombatantsAndGo ( currentDungeon.SpawnEncounter(), false );
		}
	}
	
	/// <summary>
	/// closes book during fading (called to make book opening go smooth)
	/// </summary>
	void BookCloseInFade()
	{
		// Unsubscribing first makes the handler run once per subscription from Fight.
		FadeScreenBlocker.OnFadeHalfwayFinished -= this.BookCloseInFade;
		Book.CloseBook();
	}
	
	/// <summary>
	/// tells if a special event is currently waiting for being resumed. for UI states.
	/// </summary>
	public bool IsSpecialWaiting()
	{
		// Any running event that waits for resume makes this true; with no current events the
		// result is false.
		foreach (EventProcess p in EventProcess.currentEvents)
			if (p.waitForResume) return true;
		return false;
	}

	/// <summary>
	/// Builds the process for the given type, reports its ID to the quest manager, starts it and
	/// records the type in seenEvents. It returns false without side effects when specials are off
	/// or the type has no case here, which includes None.
	/// </summary>
	public bool StartSpecialEncounter(Encounter.SpecialEncounter type)
	{
		if(noSpecials)
			return false;

		EventProcess e = null;
		switch(type)
		{
		case Encounter.SpecialEncounter.Treasure:
			// The int overload of Random.Range excludes the upper bound, so t is 1, 2, 3 or 4.
			int t = UnityEngine.Random.Range(1,5);
			e = new TreasureProcess((TreasureProcess.TreasureType)t);
			break;
		case Encounter.SpecialEncounter.QuestTreasure:
			int ty = 4;
			e = new TreasureProcess((TreasureProcess.TreasureType)ty);
			break;
		
		case Encounter.SpecialEncounter.Treasure_Car_Quest:
			e = new TreasureCarQuestProcess();
			break;
			
		case Encounter.SpecialEncounter.Ambulance_Quest:
			e = new AmbulanceQuestProcess();
			break;
			
		case Encounter.SpecialEncounter.Diner_Quest:
			// Many processes take the dungeon's night flag, so these cases need currentDungeon to
			// be set.
			e = new DinerProcess(currentDungeon.night, true, true);
			break;
			
		case Encounter.SpecialEncounter.BillDiner:
			e = new DinerProcess(currentDungeon.night,true, false);
			break;
			
		case Encounter.SpecialEncounter.LydiaDiner:
			e = new DinerQuestProcess();
			break;
			
		case Encounter.SpecialEncounter.PunkCamp:	
			e = new ForestPunkCampProcess();
			break;
			
		case Encounter.SpecialEncounter.Ambulance:
			e = new AmbulanceProcess(currentDungeon.night);
			break;
			
		case Encounter.SpecialEncounter.Treasure_Car:
			e = new CarProcess();
			break;

		case Encounter.SpecialEncounter.Van:
			e = new VanProcess();
			break;
			
		case Encounter.SpecialEncounter.Supermarket:
			e = new SupermarketProcess(currentDungeon.night);
			break;
			
		case Encounter.SpecialEncounter.Diner:
			e = new DinerProcess(currentDungeon.night, false, false);
			break;

		case Encounter.SpecialEncounter.Survivors1:
			e = new Survivors1Process();
			break;
			
		case Encounter.SpecialEncounter.Smuggler:
			e = new SmugglerProcess(currentDungeon.mDungeonID);
			break;
			
		case Encounter.SpecialEncounter.CivMan:
			e = new CivManProcess();
			break;
			
		case Encounter.SpecialEncounter.CivWoman:
			e = new CivWomanProcess();
			break;
			
		case Encounter.SpecialEncounter.Berry:
			e = new BerryProcess();
			break;
			
		case Encounter.SpecialEncounter.Deer:
			e = new DeerProcess();
			break;
			
		case Encounter.SpecialEncounter.Dog:
			e = new DogProcess();
			break;
			
		case Encounter.SpecialEncounter.ForestCave:
			e = new ForestCaveProcess();
			break;
			
		case Encounter.SpecialEncounter.Bunker:
			e = new BunkerProcess();
			break;
			
		case Encounter.SpecialEncounter.Shed:
			e = new ShedProcess();
			break;
		
		case Encounter.SpecialEncounter.Plane:
			e = new PlaneProcess(currentDungeon.night);
			break;

		case Encounter.SpecialEncounter.Police:
			e = new PoliceProcess(currentDungeon.night);
			break;
			
		case Encounter.SpecialEncounter.Cave:
			e = new CaveProcess();
			break;
			
		case Encounter.SpecialEncounter.Boy:
			e = new BoyProcess(currentDungeon.night);
			break;

		case Encounter.SpecialEncounter.Corpse:
			e = new CorpseProcess();
			break;

		case Encounter.SpecialEncounter.PunkScout:
			e = new PunkScoutProcess(currentDungeon.night);
			break;

		case Encounter.SpecialEncounter.Sea:
			e = new SeaProcess();
			break;

		case Encounter.SpecialEncounter.ForestCamp:
			e = new ForestCampProcess();
			break;

		case Encounter.SpecialEncounter.ForestCamping:
			e = new ForestCampingProcess();
			break;

		case Encounter.SpecialEncounter.HighwayHorde:
			e = new HighwayHordeProcess();
			break;

		case Encounter.SpecialEncounter.Schoolbus:
			e = new SchoolbusProcess(currentDungeon.night);
			break;

		case Encounter.SpecialEncounter.Lkw:
			e = new LkwProcess(currentDungeon.night);
			break;
			
		case Encounter.SpecialEncounter.Bus:
			e = new BusProcess(currentDungeon.night);
			break;

		case Encounter.SpecialEncounter.MilitaryLkw:
			e = new MilitaryLkwProcess(currentDungeon.night);
			break;
			
		case Encounter.SpecialEncounter.Military:
			e = new MilitaryProcess(currentDungeon.night);
			break;
			
		case Encounter.SpecialEncounter.MilitayCamp:
			e = new MilitaryCampProcess(currentDungeon.night);
			break;

		case Encounter.SpecialEncounter.MilitaryGuard:
			e = new MilitaryGuardProcess(currentDungeon.night);
			break;
			
		case Encounter.SpecialEncounter.PrisonBus:
			e = new PrisonBusProcess(currentDungeon.night);
			break;
			
		case Encounter.SpecialEncounter.Church:
			e = new ChurchProcess(currentDungeon.night);
			break;
			
		case Encounter.SpecialEncounter.Couple:
			e = new CoupleProcess(currentDungeon.night);
			break;
			
		case Encounter.SpecialEncounter.PoliceCar:
			e = new PoliceCarProcess(currentDungeon.night);
			break;
			
		case Encounter.SpecialEncounter.House:
			e = new HouseProcess(currentDungeon.night);
			break;
			
		case Encounter.SpecialEncounter.Bank:
			e = new BankProcess(currentDungeon.night);
			break;
			
		case Encounter.SpecialEncounter.PunkSniper:
			e = new PunkSniperProcess(currentDungeon.night);
			break;
			
		case Encounter.SpecialEncounter.Subway:
			e = new SubwayProcess();
			break;
			
		case Encounter.SpecialEncounter.Park:
			e = new ParkProcess(currentDungeon.night);
			break;
			
		case Encounter.SpecialEncounter.Wall:
			e = new WallProcess();
			break;
			
		case Encounter.SpecialEncounter.PrisonerMale:
			e = new PrisonerMaleProcess();
			break;
		
		case Encounter.SpecialEncounter.PrisonerFemale:
			e = new PrisonerFemaleProcess();
			break;
			
		case Encounter.SpecialEncounter.Graveyard:
			e = new GraveyardProcess(currentDungeon.night);
			break;
			
		case Encounter.SpecialEncounter.PunkCity:
			e = new PunKCityProcess();
			break;
			
		case Encounter.SpecialEncounter.CityMechant:
			e = new CityMerchantProcess();
			break;
			
		case Encounter.SpecialEncounter.CitySurvivors:
			e = new CitySurvivorsProcess();
			break;
			
		case Encounter.SpecialEncounter.DesertPrison:
			e = new DesertPrisonProcess(currentDungeon.night);
			break;

		case Encounter.SpecialEncounter.DesertCorpse:
			e = new DesertCorpseProcess(currentDungeon.night);
			break;
			
		case Encounter.SpecialEncounter.Deer_Quest:
			e = new DeerQuestProcess();
			break;
		
		default:
			return false;
		}

		// The trigger fires before Start, so quest logic sees the event ID before the process
		// runs.
		ZombieManager.GetInstance().questManager.CheckQuestTrigger(SDQuestTrigger.TriggerEvent.StartSpecialEncounter, new object[]{e.GetId()}, false);
		e.Start();
		
		// The Contains check keeps each type listed once, however often it recurs.
		if (!this.seenEvents.Contains(type)){
			this.seenEvents.Add(type);
		}
		return true;
	}
	
	/// <summary>
	/// With a dungeon present, this clears fights, defense, overrides, seen events and running
	/// events, destroys the dungeon, strips the party's models and drops companions marked
	/// noCampCharacter. The debug instance and, outside the tutorial, the combat starter are
	/// destroyed even when there is no dungeon. currentDungeon itself is not reassigned here.
	/// </summary>
	public void ResetAdventure()
	{	if (currentDungeon!=null){
		ZombieManager.GetInstance().combatManager.ClearFightScene(true);
		ClearDefense();
		ResetDungeonVariables();
		seenEvents.Clear();
		EventProcess.ClearAllEvents();
		currentDungeon.DestroyCompletely();
		// Companions are gathered first and removed afterwards, so the party does not change while
		// GetParty() is being enumerated. Every party member is cast to ZombieCombatant, and the
		// cast throws for any other type.
		List<Combatant> deletableCompanions = new List<Combatant>();
		foreach (Combatant c in this.manager.partyManager.GetParty()) {
			((ZombieCombatant)c).DestroyModel();
			if (((ZombieCombatant)c).noCampCharacter) {
				deletableCompanions.Add(c);
			}
		}
		foreach (Combatant c in deletableCompanions) {
			this.manager.partyManager.RemoveFromParty(c, true);
			GameObject.Destroy(c.gameObject);
		}
		}
		GameObject.Destroy(AdventureManagerDebug.Instance);
		if (!ZombieManager.GetInstance().tutorial)
			GameObject.Destroy(CombatStarter.Instance.gameObject);
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Clears allied troops and the per-dungeon overrides and block flags; noSpecials,
	/// surpriseEncounter, seenEvents and activeDungeons are left as they are.
	/// </summary>
	private void ResetDungeonVariables(){
		//don't reset instructed dungeon spawns in tutorial
		ZombieManager.GetInstance().combatManager.ClearAlliedTroops();
		if (!ZombieManager.GetInstance().tutorial){
			dungeonSpawnOverride = -1;
		}
		scenarioOverride = -1;
		specialOverride = Encounter.SpecialEncounter.None;
		blockAdvance = false;
		blockRetreat = false;
	}

	/// <summary>
	/// Ends the run through ResetAdventure and then moves the game on to the next day.
	/// </summary>
	public void Retreat()
	{
		ResetAdventure();
		ZombieManager.GetInstance ().NextDay (true);
	}
	
	/// <summary>
	/// delayed insert on new defense wave
	/// </summary>
	public void DelayedInsert()
	{
		FadeScreenBlocker.OnFadeHalfwayFinished -= this.DelayedInsert;
		//show background and stuff

		int e = scenarioOverride;
		// A defense scenario of 0 or more wins over scenarioOverride; for example, scenario 2 with
		// override 5 shows 2, and scenario -1 falls back to 5.
		if (this.defenseCombat.scenario > -1) {
			e = this.defenseCombat.scenario;
		}

		currentDungeon.ShowScenario(true, e);
		ZombieManager.GetInstance().combatManager.ClearFightScene(false);
		// Camp defenses insert with true, and any other defense type inserts with false.
		if (this.defenseCombat.type == DefenseCombat.DefenseType.CampPunks || this.defenseCombat.type == DefenseCombat.DefenseType.CampZombie) {
			ZombieManager.GetInstance().combatManager.InsertCombatantsAndGo ( defenseCombat.SpawnEncounter() , true );
		} else {
			ZombieManager.GetInstance().combatManager.InsertCombatantsAndGo ( defenseCombat.SpawnEncounter() , false );
		}
		GuiIngameMenu.CloseMainMenu();
		Book.CloseBook();
		// Reports the wave reached, after the spawn, with the defense combat's current progress.
		ZombieManager.GetInstance().questManager.CheckQuestTrigger(SDQuestTrigger.TriggerEvent.ReachedWave, new object[]{defenseCombat.Progress}, false);
	}
	
	/// <summary>
	/// allowes dungeons to be accessed via map (calld at campfire mostly)
	/// </summary>
	public void AllowDungeon(string s)
	{
		// Adding an ID twice leaves a single entry.
		if(!activeDungeons.Contains(s))
			activeDungeons.Add(s);
	}
	
	/// <summary>
	/// checks if a dungeons are accessible yet
	/// </summary>
	public bool IsDungeonAllowed(string s)
	{
		return activeDungeons.Contains(s);
	}

	/// <summary>
	/// Restores the flags and lists written by Save; the dungeon section is only consulted here for
	/// the afterFight loot. activeDungeons takes over the saved list object, and a save with no
	/// seenEvents keeps the current list.
	/// </summary>
	public void Load(AdventureInfo info)
	{
		this.noSpecials = info.noSpecials;
		this.specialOverride = info.specialOverride;
		this.activeDungeons = info.dungeons;
		if (info.seenEvents != null)
			this.seenEvents = info.seenEvents;

		if(info.dungeon != null && info.dungeon.afterFight)
		{
			ZombieManager.GetInstance().lootManager.SetLoot(info.lastLoot);
		}
	}

	/// <summary>
	/// Each running event saves itself first. The info then holds this manager's own list objects
	/// rather than copies, plus dungeon and defense data only when they exist, and the static last
	/// loot.
	/// </summary>
	public AdventureInfo Save()
	{
		AdventureInfo info = new AdventureInfo();

		foreach(EventProcess e in EventProcess.currentEvents)
		{
			e.Save();
		}

		info.seenEvents = this.seenEvents;
		info.specialOverride = this.specialOverride;
		info.noSpecials = this.noSpecials;

		if(this.defenseCombat != null) info.defense = defenseCombat.Save();

		if(this.currentDungeon != null)
			info.dungeon = currentDungeon.Save();

		info.dungeons = this.activeDungeons;

		info.lastLoot = LootManager.lastLoot;

		return info;
	}

	/// <summary>
	/// Drops every AdvanceEvent subscriber at once; because the event is static, nothing else
	/// releases them.
	/// </summary>
	public static void CleanEvents()
	{
		AdvanceEvent = null;
	}
}
