/*
 * Runs turn-based fights. InsertCombatantsAndGo gathers the encounter's fighters plus the party
 * (or camp guards) and allied troops, splits them into living and dead lists by HP, sorts them,
 * and starts the first turn either at once or when the screen fade ends. Each turn begins in
 * StartNextCombatant on combatants[turn]. EndTurn advances turn and starts the next one, and
 * running past the end of the list calls EndRound, which re-sorts and begins a new round. DoDamage
 * or DoCounterDamage build a Damage value, and TakeDamage applies it with crits, armor and blocks.
 * When a side is empty, Update waits for the death animations and then ResolveCombatEnd tears the
 * fight down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Attached to a child of the object holding ManagerSama; MyManager, EndRound and TakeDamage read
/// that manager through transform.parent.
/// </summary>
public class CombatManager : MonoBehaviour {
	public delegate void OnCheckHits(List<Combatant> l);
	public delegate void OnCombatEnd();
	public delegate void OnCombatStart();
	public delegate void OnDefenseEnded();
	public delegate void OnRoundEnd();
	public delegate void OnRoundStart();
	public delegate void OnTurnEnd();
	
	public bool useAlliedSpawn = false;
	public ManagerSama manager;
	public SequentialEvent firstEvent, lastEvent, finalEvent;
	/// <summary>
	/// Filled only by CountAlignedCombatants from current HP, so they are only as fresh as its last
	/// call.
	/// </summary>
	private int numberGoodGuys, numberBadGuys, numberDeadGoodGuys, numberDeadBadGuys;
	/// <summary>
	/// Serialized so it shows in the inspector; this class only reads and writes it through
	/// FirstRound.
	/// </summary>
	[SerializeField]
	private bool firstRound = true;
	private int turn, round;
	public List<Combatant> combatants = new List<Combatant>();
	public List<Combatant> goodGuys = new List<Combatant>();
	public List<Combatant> badGuys = new List<Combatant>();
	private List<Combatant> alliedTroops = new List<Combatant>();
	/// <summary>
	/// Formation slots indexed by position: four for the party and three for enemies.
	/// PlaceCombatant with a position outside these ranges throws IndexOutOfRangeException.
	/// </summary>
	private Combatant[] placedGoodGuys = new Combatant[4];
	private Combatant[] placedBadGuys = new Combatant[3];
	/// <summary>
	/// Defenders hit during the current turn, each at most once; handed to CheckHits and emptied in
	/// EndTurn.
	/// </summary>
	List<Combatant> hitOnes = new List<Combatant>();
	/// <summary>
	/// Fighters removed by BringOutYourDead(Combatant) this turn; EndTurn raises a CombatantDied
	/// quest trigger for each and then empties the list.
	/// </summary>
	List<Combatant> killedOnes = new List<Combatant>();
	
	/// <summary>
	/// Builds a new list on every read, in slot order 2, 0, 1, and skips empty slots.
	/// </summary>
	public List<Combatant> guiBadGuys {
		get {
			List<Combatant> l  = new List<Combatant>();
			if(placedBadGuys[2]!=null)l.Add(placedBadGuys[2]);
			if(placedBadGuys[0]!=null)l.Add(placedBadGuys[0]);
			if(placedBadGuys[1]!=null)l.Add(placedBadGuys[1]);
			return l;
		}
	}
	
	public List<Combatant> deadGoodGuys = new List<Combatant>(), deadBadGuys = new List<Combatant>();
	public Combatant phil;
	
	/// <summary>
	/// The crit and block overrides use -1 to mean "off"; any value of 0 or more replaces the
	/// attacker's crit or defender's block attribute in TakeDamage.
	/// </summary>
	private int critOverride = -1;
	private int blockOverride = -1;
	/// <summary>
	/// Factor applied to computed physical and psi damage in DoDamage; 1 leaves damage unchanged.
	/// </summary>
	private float dmgOverride = 1;
	
	private Transform combatFocus;
	public Combatant turnPriority;
	private Combatant activeFighter;
	
	public FloatingNumber floater;
	
	/// <summary>
	/// True between turns and false while a fighter acts; PriorityTurn uses it to choose where to
	/// insert.
	/// </summary>
	private bool endOfTurn = true;
	
	/// <summary>
	/// The events are static, so their subscribers are not tied to any instance; CleanEvents drops
	/// all of them at once.
	/// </summary>
	public static event OnCombatEnd CombatEnd;
	public static event OnRoundEnd RoundEnd;
	public static event OnTurnEnd TurnEnd;
	public static event OnCombatStart CombatStart;
	public static event OnRoundStart RoundStart;
	public static event OnDefenseEnded DefenseEnd;
	public static event OnCheckHits CheckHits;
	
	public bool showPostfight = true;
	
	private bool showDebugGUI;
	
	// load combatants and then start the fight
	
	private bool fightActive, endCheck = true;
	/// <summary>
	/// Set by outside callers through UptoBat; TakeDamage checks this combatant's buffs for the
	/// DoubleTap passive.
	/// </summary>
	private Combatant upToBat;
	private int activeCombatant = 0;
	
	/// <summary>
	/// Once true, StartNextCombatant stops starting turns, and Update begins checking whether every
	/// fallen fighter has reached its death animation.
	/// </summary>
	private bool endOfCombat = false;
	
	public bool preparerationPhase = false;
	/// <summary>
	/// Greater than zero only while the end-of-fight timer runs; Update adds frame time and calls
	/// ResolveCombatEnd at 1.5 seconds.
	/// </summary>
	private float endCombatCounter = 0f;
	
	public bool FirstRound{
		get {return firstRound;}
		set {firstRound = value;}
	}

	public bool FightActive {
		get {return fightActive;}
	}
	
	public bool FightEndInSight {
		get {return endOfCombat;}
	}
	
	public int Turn {
		get {return turn;}
	}
	
	public int Round{
		get {return round;}
	}
	
	public bool pause=false;
	
	/// <summary>
	/// Unpausing calls StartNextCombatant, which resumes with combatants[turn].
	/// </summary>
	public bool Pause {
		get {return pause;}
		set {
			pause = value;
			if(!value){
				StartNextCombatant();
			}
		}
	}
	
	public Encounter mEncounter;
	
	public Combatant UptoBat {
		get {return upToBat;}
		set {upToBat = value;}
	}
	
	public Transform CombatFocus {
		get {return combatFocus;}
		set {combatFocus = value;}
	}
	
	/// <summary>
	/// Adding a troop turns allied spawning on. Removing a troop leaves the flag set, but
	/// InsertCombatantsAndGo also requires a non-empty list.
	/// </summary>
	public void AddAlliedTroop(Combatant c){
		alliedTroops.Add(c);
		useAlliedSpawn = true;
	}
	
	public void RemoveAlliedTroop(Combatant c){
		alliedTroops.Remove(c);
	}
	
	/// <summary>
	/// Destroys each troop's GameObject before forgetting it, so the troops do not outlive the
	/// list.
	/// </summary>
	public void ClearAlliedTroops(){
		foreach(Combatant c in alliedTroops){
			if(c!=null)GameObject.Destroy(c.gameObject);
		}
		alliedTroops.Clear();
		useAlliedSpawn = false;
	}
	
	// Position already occupied by party fighters, ready to be inserted combatants must be placed in the right positions
	
	public void OverrideCombatants(Encounter pEnc){
		// Clears the scene without destroying party models, then drops fightActive so the guard in
		// InsertCombatantsAndGo lets the new encounter in.
		Debug.LogError("Overriding Combat!!");
		ClearFightScene(false);
		fightActive = false;
		InsertCombatantsAndGo(pEnc);
	}
	
	public void ClearCombatantPlacement(){
		placedBadGuys = new Combatant[3];
		placedGoodGuys = new Combatant[4];
	}
	
	/// <summary>
	/// Any alignment other than goodGuy goes into the enemy slots.
	/// </summary>
	public void PlaceCombatant(Combatant.Alignment align, Combatant c, int pos){
		if(align == Combatant.Alignment.goodGuy){
			placedGoodGuys[pos] = c;
		} else {
			placedBadGuys[pos] = c;
		}
	}
	
	/// <summary>
	/// Clears only the first slot holding this combatant; if it is not placed, nothing changes.
	/// </summary>
	public void RemovePlacedCombatant(Combatant c){
		if(c.alignment==Combatant.Alignment.goodGuy){
			for(int i = 0; i<placedGoodGuys.Length; i++){
				if(placedGoodGuys[i]==c){
					placedGoodGuys[i] = null;
					break;
				}
			}
		} else {
			for(int i = 0; i<placedBadGuys.Length; i++){
				if(placedBadGuys[i]==c){
					placedBadGuys[i] = null;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the lowest empty slot index, or -1 when every slot of that side is taken.
	/// </summary>
	public int GetFreeSlot(Combatant.Alignment align){
		if(align == Combatant.Alignment.goodGuy){
			for(int i = 0; i<placedGoodGuys.Length; i++){
				if(placedGoodGuys[i]==null){
					return i;
				}
			}
		} else {
			for(int i = 0; i<placedBadGuys.Length; i++){
				if(placedBadGuys[i]==null){
					return i;
				}
			}
		}
		return -1;
	}

	
	/// <summary>
	/// Does nothing while a fight is active. Note the order: SortByAttackOrder fires RoundStart and
	/// calls StartNextCombatant while fightActive is still false, so that call returns without
	/// starting a turn. The real first turn comes from StartFirstTurn, either at the end of this
	/// method when no fade is running, or from the fade-finished subscription that the sort adds.
	/// </summary>
	public void InsertCombatantsAndGo(Encounter pEnc, bool campGuarding = false)
	{
		if(!fightActive){
			goodGuys.Clear();
			badGuys.Clear();
			deadBadGuys.Clear();
			deadGoodGuys.Clear();
			combatants.Clear();
			// Frees assets left unused by the previous fight before new models are loaded.
			Resources.UnloadUnusedAssets();
		
			mEncounter = pEnc;
			endOfCombat = false;
			endOfTurn = true;
			showPostfight = true;
			endCheck = true;
			preparerationPhase = true;
			// One-shot hook: CombatFadeFinished unsubscribes itself when it runs.
			FadeScreenBlocker.OnFadeHalfwayFinished += CombatFadeFinished;

		
			ZombieManager.GetInstance().questManager.CheckQuestTrigger(SDQuestTrigger.TriggerEvent.CombatPreStart, new object[0]);
		
			// Null entries in the encounter's fighter list are skipped.
			foreach(Combatant c in pEnc.mFighters)
			{
				if(c != null)
					combatants.Add(c);
			}
			// Camp guards replace the party, so a guarded fight has no regular party members.
			if(campGuarding){
				combatants.AddRange(ZombieManager.GetInstance().partyManager.GetCampGuards());
				Debug.Log(ZombieManager.GetInstance().partyManager.GetCampGuards().Count+" Guards are active!");
			} else {
				combatants.AddRange(ZombieManager.GetInstance().partyManager.GetParty());
			}
		
			// Troops at zero HP or below stay out of the fight.
			if(useAlliedSpawn && alliedTroops.Count>0){
				foreach(Combatant c in alliedTroops){
					if(c.GetCurrentHP()>0)combatants.Add(c);
				}
			}
		
			// Every combatant is initialized, gets its model if it is a ZombieCombatant, and has
			// its initial buffs applied with itself as both source and target.
			foreach(Combatant c in combatants)
			{
				c.CombatantStart();
				if(c.GetComponent<ZombieCombatant>() != null)
					c.GetComponent<ZombieCombatant>().LoadModel();
				foreach(BuffBase b in c.initalBuffs)
				{
					manager.buffManager.InstantiateBuff(b, c, c);
				}
			}
		
			// Init combat
		
			turn = 0;
			// Reset before FillAlignmentArrays and the sort, because StartNextCombatant indexes
			// combatants by turn.
			round = 0;
			activeCombatant = 0;
		
			// The sort also relies on goodGuys and badGuys, which StartFirstTurn checks, so the
			// lists are filled first.
			FillAlignmentArrays(); // SortByAttackOrder needs initiated arrays
		
			SortByAttackOrder();
			// put players in right positions
			for(int i = 0; i < goodGuys.Count; i++){
				// Party members beyond the number of Dungeon.posPlayer entries are neither moved
				// nor placed. The cast requires every party member to be a ZombieCombatant.
				if(i < Dungeon.posPlayer.Length)
				{
					((ZombieCombatant)goodGuys[i]).GetMyModel.position = Dungeon.posPlayer[i];
					PlaceCombatant(Combatant.Alignment.goodGuy, goodGuys[i], i);
				}
			}
		
			// fightActive turns true only here, after the sort's StartNextCombatant call has
			// already returned without effect.
			preparerationPhase = false;
			fightActive = true;
			// While a fade is running, the subscription made in SortByAttackOrder starts the first
			// turn instead.
			if(FadeScreenBlocker.GetInstance().fade == FadeState.None)
				StartFirstTurn();
		}
	}
	
	/// <summary>
	/// Removes this instance's handlers from the static fade events so they are not called after
	/// the object is gone.
	/// </summary>
	void OnDestroy(){
		FadeScreenBlocker.OnFadeFinished -= StartNextCombatant;
		FadeScreenBlocker.OnFadeFinished -= StartFirstTurn;
		FadeScreenBlocker.OnFadeHalfwayFinished -= CombatFadeFinished;
	}
	
	public static void CleanEvents() {
		CombatEnd = null;
		RoundEnd = null;
		TurnEnd = null;
		CombatStart = null;
		RoundStart = null;
		DefenseEnd = null;
		CheckHits = null;
	}
	
	
	/// <summary>
	/// Enemy GameObjects, living or dead, are destroyed outright. Dead party members only lose
	/// their model. Living party models are destroyed only when clearModels is true.
	/// </summary>
	public void ClearFightScene(bool clearModels)
	{
		foreach(Combatant c in badGuys)
		{
			if(c != null) GameObject.Destroy(c.gameObject);
		}
	
		foreach(Combatant c in deadBadGuys)
		{
			if(c != null) GameObject.Destroy(c.gameObject);
		}
	
		foreach(Combatant c in deadGoodGuys)
		{
			if(c != null)
				((ZombieCombatant)c).DestroyModel();
		}
	
		if(clearModels){
			foreach(Combatant c in ZombieManager.GetInstance().partyManager.combatants)
			{
				if(c != null)
					((ZombieCombatant)c).DestroyModel();
			}
		}
	}
	
	/// <summary>
	/// Runs once, halfway through the fight's fade, and starts the boss music if the current
	/// dungeon reports a boss.
	/// </summary>
	void CombatFadeFinished(){
		FadeScreenBlocker.OnFadeHalfwayFinished -= CombatFadeFinished;
		if(manager.adventureManager.currentDungeon != null && manager.adventureManager.currentDungeon.IsBossNow()){
			manager.adventureManager.currentDungeon.PlayFinalBossTheme();
		}
	}
	
	
	/// <summary>
	/// Falls back to the parent's ManagerSama when the serialized reference is empty, and caches
	/// it.
	/// </summary>
	private ManagerSama MyManager
	{
		get
		{
			if (manager == null)
				manager = transform.parent.GetComponent<ManagerSama>();
			return manager;
		}
	}


	#region Phase 2: Combat
	
	/// <summary>
	/// After half a second, rebuilds the alignment lists and re-sorts. The sort also fires
	/// RoundStart and tries to start the next combatant.
	/// </summary>
	IEnumerator Delay(){
		yield return new WaitForSeconds(0.5f);
		
		FillAlignmentArrays();
		SortByAttackOrder();
	}

	/// <summary>
	/// F1 only flips showDebugGUI; the debug panel in OnGUI is governed by ZombieManager.debug.
	/// </summary>
	void Update(){
		if(Input.GetKeyDown(KeyCode.F1)){
			showDebugGUI = !showDebugGUI;
		}
		// endCheck is cleared once the timer starts, so this check runs once per fight.
		if(endOfCombat && endCheck)
		{
			// A side counts as finished only if its living list is empty and every one of its dead
			// has an animator in a state tagged "Dead"; a fighter still mid-animation delays the
			// end.
			bool allBadDead = badGuys.Count == 0;
			bool allGoodDead = goodGuys.Count == 0;
			
			if(allBadDead){
				foreach(Combatant c in deadBadGuys){
					AnimatorStateInfo stateInfo = c.GetAnimator().GetCurrentAnimatorStateInfo(0);
					if(!stateInfo.IsTag("Dead")){
						allBadDead = false;
					}
				}
			}
			
			if(allGoodDead){
				foreach(Combatant c in deadGoodGuys){
					AnimatorStateInfo stateInfo = c.GetAnimator().GetCurrentAnimatorStateInfo(0);
					if(!stateInfo.IsTag("Dead")){
						allGoodDead = false;
					}
				}
			}
			
			// Starting at 0.01 rather than 0 lets the greater-than-zero test below see that the
			// timer is running.
			if(allGoodDead){
				endCheck = false;
				endCombatCounter = 0.01f;
			} else if(allBadDead){
				endCheck = false;
				endCombatCounter = 0.01f;
			}
		}
		
		// The timer is frozen while the game is over, so ResolveCombatEnd does not run then.
		if(endCombatCounter>0f && !ZombieManager.GetInstance().IsGameOver){
			endCombatCounter += Time.deltaTime;
			if(endCombatCounter>=1.5f){
				endCombatCounter = 0f;
				ResolveCombatEnd();
			}
		}
	}
	
	/// <summary>
	/// Bubble sort that repeats passes until no swap occurs. Surprise attackers move ahead of
	/// everyone else. Among non-surprise pairs, the higher attribute moves forward, and ties keep
	/// their order. Example with Perception 3, 7, 5: the first pass swaps to 7, 3, 5 and then to 7,
	/// 5, 3; the second pass swaps nothing, so the loop ends.
	/// </summary>
	public void SortByAttackOrder()
	{
		bool swapped = true;
		while(swapped)
		{
			swapped = false;
			for(int i = 1; i < combatants.Count; i++)
			{
				// The AngelApocalypse title orders by Perception and the DeadAge title by Wisdom.
				if(TitleManager.gameTitle == TitleManager.GameTitle.AngelApocalypse){
					if(combatants[i].SurpriseAttack && !combatants[i - 1].SurpriseAttack)
					{
						Swap(i, i - 1);
						swapped = true;
					}
					else if(combatants[i].GetAttribute(GuiList.Attribute.Attrib_Perception) > combatants[i - 1].GetAttribute(GuiList.Attribute.Attrib_Perception)
							&& !combatants[i].SurpriseAttack && !combatants[i - 1].SurpriseAttack)
					{
						Swap(i, i - 1);
						swapped = true;
					}
				} else if(TitleManager.gameTitle == TitleManager.GameTitle.DeadAge){
					if(combatants[i].SurpriseAttack && !combatants[i - 1].SurpriseAttack)
					{
						Swap(i, i - 1);
						swapped = true;
					}
					else if(combatants[i].GetAttribute(GuiList.Attribute.Attrib_Wisdom) > combatants[i - 1].GetAttribute(GuiList.Attribute.Attrib_Wisdom)
							&& !combatants[i - 1].SurpriseAttack && !combatants[i].SurpriseAttack)
					{
						Swap(i, i - 1);
						swapped = true;
					}
				} else {
					// With any other title, no pair swaps, so the sort ends after one pass and
					// only logs the error.
					Debug.LogError("Cannot sort combatant attack order because there is no TitleManager.gameTitle");
				}
			}
		}
		
		// mark last attacker
		foreach(Combatant c in combatants){
			// Only the final combatant is flagged. Earlier combatants keep whatever LastAttacker
			// value they already had. On an empty list the loop body never runs.
			if(c==combatants[combatants.Count-1]){
				c.GetCombatAction().LastAttacker = true;
			}
		}

		// The surprise flag is cleared after every sort, so surprise ordering applies only to the
		// sort that follows a surprise encounter.
		ManagerSama.GetInstance().adventureManager.SurpriseEncounter = false;
		if (RoundStart != null)
			RoundStart();
		// During a fade, the first turn is deferred to StartFirstTurn when the fade ends;
		// otherwise the next turn starts now.
		if(FadeScreenBlocker.GetInstance().fade != FadeState.None)
			FadeScreenBlocker.OnFadeFinished += StartFirstTurn;
		else
			StartNextCombatant();
	}
	
	/// <summary>
	/// Exchanges two entries in combatants in place; used only by the sort.
	/// </summary>
	private void Swap(int x, int y)
	{
		Combatant temp = combatants[x];
		combatants[x] = combatants[y];
		combatants[y] = temp;
	}
	
	/// <summary>
	/// If one side starts empty, it only sets endOfCombat, and Update then ends the fight without
	/// any turn being started. The quest trigger and CombatStart fire in both cases.
	/// </summary>
	private void StartFirstTurn()
	{
		if(badGuys.Count > 0 && goodGuys.Count > 0)
		{
			StartNextCombatant();
			DeadAgeCombatHUD.Instance.OverlayActive(true);
		}
		else
		{
			endOfCombat = true;
		}
		
		ZombieManager.GetInstance().questManager.CheckQuestTrigger(SDQuestTrigger.TriggerEvent.CombatStarted, new object[0]);

		if(CombatStart != null)
			CombatStart();
		
		// Unsubscribes itself, since it may have been added as a fade-finished handler by
		// SortByAttackOrder.
		FadeScreenBlocker.OnFadeFinished -= StartFirstTurn;
	}

	/// <summary>
	/// Each turn starts only when not paused, a fight is active, and the end has not been reached.
	/// EndTurn calls this again after advancing turn.
	/// </summary>
	private void StartNextCombatant(){
		if(!pause && fightActive && !endOfCombat){
			endOfTurn = false;
			
			// Running past the last index ends the round. EndRound resets turn to 0 and re-sorts,
			// which starts the next round's first turn.
			if(turn < combatants.Count){
				activeFighter = combatants[turn];
				
				if(ZombieManager.GetInstance().combatManager.GetComponent<CombatTestEventChecker>() != null)
					GetComponent<CombatTestEventChecker>().Check(new CombatTestEventChecker.CombatSituationInfo(ZombieManager.GetInstance().combatManager.combatants.ToArray(), CombatTestEventChecker.Situation.OnTurnStart, combatants[turn]));
				
				// Starts the turn on combatants[turn]; activeFighter is also kept for SkipTurn and
				// EndTurn.
				combatants[turn].GetCombatController().StartTurn();
			}else{
				EndRound();
				return;
			}
		}
	}
	
	/// <summary>
	/// Rebuilds all four lists from combatants: HP above 0 means living, anything else means dead,
	/// and alignment picks the side.
	/// </summary>
	private void FillAlignmentArrays()
	{
		CountAlignedCombatants();
		goodGuys.Clear();
		badGuys.Clear();
		deadBadGuys.Clear();
		deadGoodGuys.Clear();
		foreach(Combatant c in combatants)
		{
			if(c.GetCurrentHP()>0)
			{
				if(c.alignment == Combatant.Alignment.goodGuy){
					goodGuys.Add(c);
				}
				else
					badGuys.Add(c);
			}
			else
			{
				if(c.alignment == Combatant.Alignment.goodGuy)
					deadGoodGuys.Add(c);
				else
					deadBadGuys.Add(c);
			}
		}
		// The DeadAge title gives each living enemy an idle-animation delay: a random start in 0
		// to 1 plus 0.3 per enemy. A start of 0.4 gives 0.4, 0.7 and 1.0 for three enemies. The
		// foreach cast requires every living enemy to be a ZombieCombatant.
		if(TitleManager.gameTitle==TitleManager.GameTitle.DeadAge){
			float initDelay = Random.value;
			float spacer = 0f;
			if(badGuys.Count==0){
				CharacterManager.LOG.Error("badGuys is empty!");
			}
			foreach(ZombieCombatant c in badGuys){
				CharacterManager.Log("Setting "+c.mCombatantID+"'s idle delay to "+(initDelay+spacer));
				StartCoroutine(c.ZombieIdleDelay(initDelay+spacer));
				spacer+= .3f;
			}
		}
	}
	
	/// <summary>
	/// Walks backwards so RemoveAt does not shift entries that have not been checked yet. The same
	/// list is changed and returned.
	/// </summary>
	public List<Combatant> RemoveNullCombatants(List<Combatant> array){
		for(int i = array.Count-1; i>=0 ;i--){
			if(array[i]==null){
				array.RemoveAt(i);
			}
		}
		return array;
	}
	
	/// <summary>
	/// Uses the same HP and alignment split as FillAlignmentArrays, but only counts.
	/// </summary>
	private void CountAlignedCombatants()
	{
		numberGoodGuys = 0;
		numberBadGuys = 0;
		numberDeadGoodGuys = 0;
		numberDeadBadGuys = 0;
		foreach(Combatant c in combatants)
		{
			if(c.GetCurrentHP()>0)
			{
				if(c.alignment == Combatant.Alignment.goodGuy)
					numberGoodGuys++;
				else
					numberBadGuys++;
			}
			else
			{
				if(c.alignment == Combatant.Alignment.goodGuy)
					numberDeadGoodGuys++;
				else
					numberDeadBadGuys++;
			}
		}
	}
	
	/// <summary>
	/// Signals the attack through a LocalVariables entry on a child object, keyed by the fighter's
	/// name followed by "attacking".
	/// </summary>
	public void AnimateAttack(Combatant fighter)
	{
		fighter.GetComponentInChildren<LocalVariables>().SetVariable(fighter.name + "attacking", "aye");
	}

	/// <summary>
	/// Base damage depends on attack type: melee uses buffed Strength, ranged uses buffed
	/// Perception, and any other type uses Intelligence as psi damage. Weapon and skill factors
	/// come next, then dmgOverride. If a target encounter is given and the skill clears debuffs,
	/// those debuffs are cleared here, while the damage is being built.
	/// </summary>
	public Damage DoDamage(SkillActive pSkill, Combatant attacker, Encounter target = null)
	{
		Damage dmg = new Damage();
		if(pSkill.mAttackType == SkillActive.AttackType.Melee)
		{
			Damage.Log("Physical Damage is being calculated");
			dmg.weapon = attacker.mEquipment.Melee;			
			dmg.PhysicalDamage = MyManager.buffManager.CheckBuffOnAttribute(attacker, GuiList.Attribute.Attrib_Strength);
		}
		else if(pSkill.mAttackType == SkillActive.AttackType.Ranged)
		{
			Damage.Log("Ranged Damage is being calculated");
			dmg.weapon = attacker.mEquipment.WeaponSlot;
			dmg.PhysicalDamage = MyManager.buffManager.CheckBuffOnAttribute(attacker, GuiList.Attribute.Attrib_Perception);
		}
		else
		{
			Damage.Log("Psi Damage is being calculated");
			dmg.PsiDamage = attacker.GetBuffedAttribute(GuiList.Attribute.Attrib_Intelligence);
			Damage.Log("Result is: "+dmg.PsiDamage);
		}
			
		// A skill with a healing percent above 0 zeroes both damage parts below and skips all
		// weapon scaling.
		dmg.HealAmount = pSkill.mAbsHealingPercent;
		dmg.TrueDamage = pSkill.mTrueDmg;
		
		dmg.Skill = pSkill;
		dmg.Attacker = attacker;
		

		
		if(dmg.HealAmount > 0)
		{
			Damage.Log("Damage is actually healing");
			Debug.Log("Damage is actually healing");
			dmg.PhysicalDamage = 0;
			dmg.PsiDamage = 0;
		} else {
			// The AngelApocalypse title adds the ranged slot's weapon damage whatever the attack
			// type, with no percentage scaling.
			if(TitleManager.gameTitle == TitleManager.GameTitle.AngelApocalypse){
				if(attacker.mEquipment.WeaponSlot != null)
				{
					Weapon weapon = attacker.mEquipment.WeaponSlot;
					dmg.PhysicalDamage += weapon.Damage();
					Damage.Log("Damage with equipped weapon "+attacker.mEquipment.WeaponSlot.ToString()+" is "+dmg.PhysicalDamage);
				}
			} else if(TitleManager.gameTitle == TitleManager.GameTitle.DeadAge){
				// For the DeadAge title, a ranged attack adds weapon damage and weapon psi, then
				// ammo damage, before the skill percentages are applied.
				if(pSkill.mAttackType == SkillActive.AttackType.Ranged && attacker.mEquipment.WeaponSlot != null)
				{
					Weapon weapon = attacker.mEquipment.WeaponSlot;
					dmg.PhysicalDamage += weapon.GetAttributeAmount(GuiList.Attribute.Attrib_Damage);
					dmg.PsiDamage += weapon.GetAttributeAmount(GuiList.Attribute.Attrib_Damage_Psy);
					Damage.Log("Damage with equipped ranged weapon "+attacker.mEquipment.WeaponSlot.ToString()+" is "+dmg.PhysicalDamage);
					if(attacker.mEquipment.AmmoSlot != null){
						dmg.PhysicalDamage += attacker.mEquipment.AmmoSlot.GetAttributeAmount(GuiList.Attribute.Attrib_Damage);
						Damage.Log("Ranged weapon damage increased to "+dmg.PhysicalDamage+" by loaded ammunition");
						Damage.Log("Ranged weapon psi damage increased to "+dmg.PsiDamage+" by loaded ammunition");
					}
				}
				if(pSkill.mAttackType == SkillActive.AttackType.Melee && attacker.mEquipment.Melee != null)
				{
					dmg.PhysicalDamage += attacker.mEquipment.Melee.GetAttributeAmount(GuiList.Attribute.Attrib_Damage);
					dmg.PsiDamage += attacker.mEquipment.Melee.GetAttributeAmount(GuiList.Attribute.Attrib_Damage_Psy);
					Damage.Log("Damage with equipped melee weapon "+attacker.mEquipment.Melee.ToString()+" is "+dmg.PhysicalDamage);
				}
				// Skill percentages scale the sums. Example: 20 physical with mPhysicalPercent 150
				// gives 30; a percent of 0 removes that part.
				dmg.PhysicalDamage *= pSkill.mPhysicalPercent/100f;
				
				if(pSkill.mPhysicalPercent > 0){
					Damage.Log("Physical Damage with "+pSkill.mPhysicalPercent+"% from skill is "+dmg.PhysicalDamage);
				}
				
				dmg.PsiDamage *= pSkill.mPsiPercent/100f;
				
				if(pSkill.mPsiPercent>0){
					Damage.Log("Psi Damage with "+pSkill.mPsiPercent+"% from skill is "+dmg.PsiDamage);
				}
				
				// Ammo psi is added after the percentage scaling, so mPsiPercent does not change
				// it. It is split across the sdFX hitDelay count and rounded: 10 ammo psi over 3
				// hits adds 3 per hit.
				if(pSkill.mAttackType == SkillActive.AttackType.Ranged && attacker.mEquipment.WeaponSlot != null)
				{
					Weapon weapon = attacker.mEquipment.WeaponSlot;
					if(attacker.mEquipment.AmmoSlot != null){
						int hits = 1;
						sdFX showEffect = pSkill.GetComponent<sdFX>();
						if(showEffect!=null){
							hits = showEffect.hitDelay.Length;
						}
						dmg.PsiDamage += Mathf.Round(attacker.mEquipment.AmmoSlot.GetAttributeAmount(GuiList.Attribute.Attrib_Damage_Psy)/(float)hits);
					}
				}
				// mNoDamage zeroes both parts last, overriding every addition above.
				if(pSkill.mNoDamage){
					dmg.PhysicalDamage = 0;
					dmg.PsiDamage = 0;
				}
			} else {
				Debug.LogError("Weapon damage cannot be factored. No TitleManager.gametitle is set");
			}
			// Skipped for healing skills; the default factor of 1 changes nothing.
			dmg.PhysicalDamage *= dmgOverride;
			dmg.PsiDamage *= dmgOverride;
		}
		
		
		
		dmg.StatusEffect = pSkill.mBuffs;
		
		if(pSkill.mClearDebuffs && target!=null && target.mFighters!=null){
			foreach(Combatant resetTarget in target.mFighters){
				manager.buffManager.ClearDebuffsFrom(resetTarget);
			}
		}
		
		dmg.Type = pSkill.mAttackType;
		dmg.PierceBlocking = pSkill.mUnBlockableByAttribute;
		
		if(GetComponent<CombatTestEventChecker>() != null)
			GetComponent<CombatTestEventChecker>().Check(new CombatTestEventChecker.CombatSituationInfo(combatants.ToArray(), CombatTestEventChecker.Situation.OnAttack, attacker, dmg));
		
		return dmg;
	}
	
	/// <summary>
	/// Counter damage uses the same attribute bases as DoDamage, but its percentages come from the
	/// buff. The Skill is left null, so in TakeDamage a counter never crits, is never blocked, and
	/// gets no stunned or reeling bonus.
	/// </summary>
	public Damage DoCounterDamage(BuffOnRecDmg pBuff, Combatant attacker)
	{
		Debug.Log("DoCounterDamage() called. "+attacker.mCombatantID+" is the attacker");
		Damage counterDmg = new Damage();
		if(pBuff.mCounterType == SkillActive.AttackType.Melee)
		{
			
			counterDmg.weapon = attacker.mEquipment.Melee;
			counterDmg.PhysicalDamage = MyManager.buffManager.CheckBuffOnAttribute(attacker, GuiList.Attribute.Attrib_Strength);
		}
		else if(pBuff.mCounterType == SkillActive.AttackType.Ranged)
		{
			counterDmg.weapon = attacker.mEquipment.WeaponSlot;
			counterDmg.PhysicalDamage = MyManager.buffManager.CheckBuffOnAttribute(attacker, GuiList.Attribute.Attrib_Perception);
		}
		else
		{
			Debug.Log("Determing counter damage by intelligence of "+attacker.mCombatantID);
			counterDmg.PsiDamage = MyManager.buffManager.CheckBuffOnAttribute(attacker, GuiList.Attribute.Attrib_Intelligence);
			Debug.Log("Counter is going to do "+counterDmg.psiDamage+" psi damage");
		}
		
		counterDmg.Skill = null;
		counterDmg.Attacker = attacker;
		
		// Unlike DoDamage, ammo psi here is added before the percentages and is not split across
		// hits.
		if(pBuff.mCounterType == SkillActive.AttackType.Ranged && attacker.mEquipment.WeaponSlot != null)
		{
			Weapon weapon = attacker.mEquipment.WeaponSlot;
			counterDmg.PhysicalDamage += weapon.GetAttributeAmount(GuiList.Attribute.Attrib_Damage);
			counterDmg.PsiDamage += weapon.GetAttributeAmount(GuiList.Attribute.Attrib_Damage_Psy);
			if(attacker.mEquipment.AmmoSlot != null){
				counterDmg.PhysicalDamage += attacker.mEquipment.AmmoSlot.GetAttributeAmount(GuiList.Attribute.Attrib_Damage);
				counterDmg.PsiDamage += attacker.mEquipment.AmmoSlot.GetAttributeAmount(GuiList.Attribute.Attrib_Damage_Psy);
			}
		}
		else if(pBuff.mCounterType == SkillActive.AttackType.Melee && attacker.mEquipment.Melee != null)
		{
			counterDmg.PhysicalDamage += attacker.mEquipment.Melee.GetAttributeAmount(GuiList.Attribute.Attrib_Damage);
			counterDmg.PsiDamage += attacker.mEquipment.Melee.GetAttributeAmount(GuiList.Attribute.Attrib_Damage_Psy);
		}
		else if(pBuff.mCounterType == SkillActive.AttackType.Prop && pBuff.ActiveProp != null){
			Debug.Log("Prop will do "+counterDmg.PsiDamage+" psi damage");
		}
		
		// Example: a base of 12 physical with mCounterPhysPercent 50 gives 6.
		counterDmg.PhysicalDamage *= pBuff.mCounterPhysPercent/100f;
		counterDmg.PsiDamage *= pBuff.mCounterPsiPercent/100f;
		
		counterDmg.Type = pBuff.mCounterType;
		
		return counterDmg;
	}
	
	/// <summary>
	/// Returns {total damage, flag}. The flag is 0 for a normal hit, 1 when blocked, and 2 on a
	/// crit; a crit rules out a block. Scaling is applied to the clone, while skill and attacker
	/// data are read from dmg.
	/// </summary>
	public float[] TakeDamage(Damage dmg, Combatant defender)
	{
		Damage damage = dmg.CloneCopy();
		bool blocked = false;
		bool crit = false;
		bool baseBlock = false;
		bool ineffective = false;
		
		// Stunned and reeling bonuses multiply. With 50% and 20% against a defender in both
		// states, damage is multiplied by 1.5 and then by 1.2, which is 1.8 overall.
		if(dmg.skill && dmg.Skill.bonusDmgOnStunned>0
				&& ZombieManager.GetInstance().buffManager.MatchBuffState(BuffBase.BuffState.KO, defender)){
			damage.PhysicalDamage *= 1+(dmg.Skill.bonusDmgOnStunned/100f);
			damage.PsiDamage *= 1+(dmg.Skill.bonusDmgOnStunned/100f);
		}
		
		if(dmg.skill && dmg.Skill.bonusDmgOnReeling>0
				&& ZombieManager.GetInstance().buffManager.MatchBuffState(BuffBase.BuffState.reeling, defender)){
			damage.PhysicalDamage *= 1+(dmg.Skill.bonusDmgOnReeling/100f);
			damage.PsiDamage *= 1+(dmg.Skill.bonusDmgOnReeling/100f);
		}
		
		if(!damage.Missed) // HIT!
		{
			// Each defender is recorded once per turn for the CheckHits event.
			if(!hitOnes.Contains(defender)){
				hitOnes.Add(defender);
			}
			// crit
			
			float critChance = dmg.Attacker.GetAttribute(GuiList.Attribute.Attrib_Crit);
			if(critOverride>=0){
				critChance = critOverride;
			}
			
			// Random.Range with ints excludes its maximum, so the roll is 1 to 100. A crit chance
			// of 25 crits on 25 of the 100 values. Only hits with a skill can crit.
			float roll = Random.Range(1,101);
			if(roll<=critChance && dmg.skill!=null)
			{
				damage.PhysicalDamage *= 1.5f;
				damage.PsiDamage *= 1.5f;
				damage.Critical = true;
				crit = true;
				Damage.Log("Critical hit increases physical damage to "+damage.PhysicalDamage+" and psi damage to "+damage.PsiDamage);
			}
			
			// Normal damage is reduced by buffed armor as a percentage. Example: 20 physical
			// against 30 armor loses 6, leaving 14. True damage still loses armor, but only the
			// unbuffed attribute.
			if(damage.TrueDamage == false)
			{
				Damage.Log("Defense/Resistance is being calculated");
				
				Damage.Log("Reducing physical damage with: " + damage.PhysicalDamage * (MyManager.buffManager.CheckBuffOnAttribute(defender, GuiList.Attribute.Attrib_ArmorPhys)/100));		
				damage.PhysicalDamage -= damage.PhysicalDamage * (MyManager.buffManager.CheckBuffOnAttribute(defender, GuiList.Attribute.Attrib_ArmorPhys)/100);
				
				Damage.Log("Physical damage after defense with buffs is " + damage.PhysicalDamage);
				
				Damage.Log("Reducing psi damage with: " + damage.PsiDamage * (MyManager.buffManager.CheckBuffOnAttribute(defender, GuiList.Attribute.Attrib_ArmorRes)/100));
				damage.PsiDamage -= damage.PsiDamage * (MyManager.buffManager.CheckBuffOnAttribute(defender, GuiList.Attribute.Attrib_ArmorRes)/100);
				Damage.Log("Psi Damage after resistance with buffs is " + damage.PsiDamage);
				
				if(damage.Skill != null){
					// Ineffective only changes the floater text: buffed armor or resistance of 40
					// or more against a skill that has that damage component.
					if(((MyManager.buffManager.CheckBuffOnAttribute(defender, GuiList.Attribute.Attrib_ArmorPhys)>=40 && damage.Skill.mPhysicalPercent>0)
							|| (MyManager.buffManager.CheckBuffOnAttribute(defender, GuiList.Attribute.Attrib_ArmorRes)>=40 && damage.Skill.mPsiPercent>0))){
						
						ineffective = true;
					}
				}
			}
			else
			{
				damage.PhysicalDamage -= damage.PhysicalDamage * (defender.GetAttribute(GuiList.Attribute.Attrib_ArmorPhys)/100);
				Damage.Log("Physical true damage after defense WITHOUT buffs is " + damage.PhysicalDamage);
				damage.PsiDamage -= damage.PsiDamage * (defender.GetAttribute(GuiList.Attribute.Attrib_ArmorRes)/100);
				Damage.Log("Psi true damage after resistance WITHOUT buffs is " + damage.PsiDamage);
			}
			
			// Armor above 100 would make the values negative, so they are clamped to 0.
			if(damage.PhysicalDamage < 0)
				damage.PhysicalDamage = 0;

			if(damage.PsiDamage < 0)
				damage.PsiDamage = 0;

			// A skill that deals a component never does exactly 0 of it after mitigation; it is
			// raised to 1.
			if(damage.Skill != null){
				if(damage.Skill.mPhysicalPercent > 0 && damage.PhysicalDamage == 0){
					damage.PhysicalDamage = 1;
				}
				if(damage.Skill.mPsiPercent > 0 && damage.PsiDamage == 0){
					damage.PsiDamage = 1;
				}
			}
			
			// A block needs a skill, no crit, a roll within the block chance, a defender that is
			// neither KO nor reeling, and an attack that does not pierce blocking. It halves both
			// parts and shows its own floater in place of the damage floater.
			float blockChance = defender.GetAttribute(GuiList.Attribute.Attrib_Block);
			if(blockOverride>=0){
				blockChance = blockOverride;
			}
			
			float blocking = Random.Range(1, 101);
			if(dmg.skill!=null && !crit && blocking <= blockChance 
				&& !ZombieManager.GetInstance().buffManager.MatchBuffState(BuffBase.BuffState.KO, defender) 
				&& !ZombieManager.GetInstance().buffManager.MatchBuffState(BuffBase.BuffState.reeling, defender) 
				&& !damage.PierceBlocking)
			{
				
				
				baseBlock = true;
				Damage.Log("Attack is blocked!");
				damage.PhysicalDamage *= 0.5f;
				damage.PsiDamage *= 0.5f;
				if(damage.PhysicalDamage>0)Damage.Log("Physical Damage is reduced to "+damage.PhysicalDamage);
				if(damage.PsiDamage>0)Damage.Log("Psi Damage is reduced to "+damage.PsiDamage);
				
				DoBlockedFloater(defender, damage);
				
				blocked = true;
				// passives
				// DoubleTap
				BuffBase[] playerBuffs = transform.parent.GetComponent<ManagerSama>().buffManager.GetBuffsByTarget<BuffBase>(upToBat, BuffBase.BuffBehaviour.General);
				// The DoubleTap passive is read from upToBat's general buffs, not from
				// dmg.Attacker. The first buff with mDoubleRoundOnBlocked sets DoubleTap on that
				// combatant.
				foreach(BuffBase buff in playerBuffs){
					if(buff.mDoubleRoundOnBlocked){
						upToBat.GetComponentInChildren<CombatAction>().DoubleTap = true;
						break;
					}
				}
			}
			// Any hit, blocked or not, removes sleep buffs from the defender.
			ZombieManager.GetInstance().buffManager.RemoveSleepBuffs(defender);
		} 
		else // MISSED!
		{
			Debug.Log("That attack by  missed!");
		}			
		
		// Each part is rounded up separately: 4.2 physical and 1.5 psi give 5 + 2 = 7.
		float totalDamage = Mathf.Ceil(damage.PhysicalDamage) + Mathf.Ceil(damage.PsiDamage);
		Damage.Log("Total physical and psi damage sum is "+totalDamage);
		
		if(dmg.Skill != null)
		{
			// Self-damage is a percent of the mitigated parts. Life steal is a percent of the
			// rounded total: 7 total at 50% heals 4, because RoundToInt(3.5) rounds to even.
			if(dmg.Skill.mSelfHurtPercent > 0)
			{
				Damage selfDmg = new Damage(damage.PhysicalDamage*dmg.Skill.mSelfHurtPercent/100, 
						damage.PsiDamage*dmg.Skill.mSelfHurtPercent/100, dmg.Attacker);
				dmg.Attacker.DealDmgToCurrentHP(selfDmg);
				DoADamageFloater(dmg.Attacker, selfDmg);
			}
			
			if(dmg.Skill.mStealLifePercent > 0)
			{
				int stealAmount = Mathf.RoundToInt(totalDamage*dmg.Skill.mStealLifePercent/100);
				dmg.Attacker.HealCurrentHP(stealAmount);
				DoAHealFloater(dmg.Attacker, stealAmount);
			}
		}

		if(GetComponent<CombatTestEventChecker>() != null)
			GetComponent<CombatTestEventChecker>().Check(new CombatTestEventChecker.CombatSituationInfo(combatants.ToArray(), CombatTestEventChecker.Situation.OnGetHit, defender, dmg));
		// HP is lowered only while the defender still has health left.
		if(totalDamage >= 0)
		{
			if(!blocked)
				DoADamageFloater(defender, damage, ineffective);
			if(defender.healthPoints > 0)
				defender.DealDmgToCurrentHP(damage);
			
		}
		
		// Set in this order, so a crit's 2 would override a block's 1, though the block test
		// already excludes crits.
		float critFloater = 0;
		if(baseBlock){
			critFloater = 1;
		}
		if(crit){
			critFloater = 2;
		}
		
		return new float[]{totalDamage, critFloater};		
	}
	
	public void TakeHealing(Damage dmg, Combatant dude)
	{	
		// Heals a percent of buffed max HP, capped at the missing HP. Example: with max 80 and
		// 25%, heal is 20; at 70 current HP only 10 is missing, so heal is 10. The floater gets
		// the heal truncated to an int.
		float heal = dude.CalculateMaxHP(true) * dmg.HealAmount/100;
		Damage.Log(dude.mCombatantID+" is being healed for "+dmg.HealAmount+"% of "+dude.CalculateMaxHP(true)+", which is "+heal);
		float missing = dude.CalculateMaxHP(true)-dude.GetCurrentHP();
		if(heal>missing){
			heal = missing;
		}
		dude.healthPoints += heal;
		DoAHealFloater(dude, (int)heal);	
		DeadAgeCombatHUD.Instance.UpdateUI();
	}

	public Combatant[] GetCombatantGroup(Combatant.Alignment align)
	{
		if(align == Combatant.Alignment.goodGuy)
			return goodGuys.ToArray();
		else
			return badGuys.ToArray();
	}
	
	public Combatant[] GetGroupCombatantDummy(SkillActive.SkillTarget targetChoice)
	{
		// Loads a single placeholder combatant from Resources on first use and reuses it, renaming
		// it for the group target so one entry stands for the whole group.
		if(phil == null)
			phil = Instantiate(Resources.Load("Phil")) as Combatant;
		switch(targetChoice){
		case SkillActive.SkillTarget.AllEnemies:
			phil.mCombatantID = Localization.Get("Target_AllEnemies");
			break;
		default:
			phil.mCombatantID = Localization.Get("Target_Everyone");
			break;
		}
		Combatant[] temp = new Combatant[1];
		temp[0] = phil;
		Debug.Log("Dummy 1 = "+temp[0].gameObject.name);
		return temp;
	}
	
	/// <summary>
	/// Sums max HP of the living side only, truncating each combatant's value to an int before
	/// adding.
	/// </summary>
	public int GetMaxGroupHealth(Combatant.Alignment align)
	{
		int groupHealth = 0;
		if(align == Combatant.Alignment.goodGuy)
		{
			foreach(Combatant c in goodGuys)
			{
				groupHealth += (int)c.CalculateMaxHP(true);
			}
		}
		else
		{
			foreach(Combatant c in badGuys)
			{
				groupHealth += (int)c.CalculateMaxHP(true);
			}
		}
		return groupHealth;
	}

	public int GetCurrentGroupHealth(Combatant.Alignment align)
	{
		int groupHealth = 0;
		if(align == Combatant.Alignment.goodGuy)
		{
			foreach(Combatant c in goodGuys)
			{
				groupHealth += (int)c.GetCurrentHP();
			}
		}
		else
		{
			foreach(Combatant c in badGuys)
			{
				groupHealth += (int)c.GetCurrentHP();
			}
		}
		return groupHealth;
	}
	
	public int CountAllFighters()
	{
		CountAlignedCombatants();
		return numberGoodGuys + numberBadGuys;
	}
	
	
	/// <summary>
	/// Also sets endOfCombat, which stops new turns and lets Update start the end check.
	/// </summary>
	public bool CheckCombatEnd()
	{
		if(goodGuys.Count == 0 || badGuys.Count == 0)
		{
			endOfCombat = true;
			return true;
			
		}
		return false;
	}
	
	public void EndTurn()
	{
		// catch hit resolution
		
		if(GetComponent<CombatTestEventChecker>() != null && activeFighter!=null)
		{
			GetComponent<CombatTestEventChecker>().Check(new CombatTestEventChecker.CombatSituationInfo(combatants.ToArray(), CombatTestEventChecker.Situation.OnEndTurn, activeFighter));
		}
		
		// Subscribers receive the same list object that is cleared right after the call, so they
		// must not keep the reference.
		if(CheckHits!=null) CheckHits(hitOnes);
		hitOnes.Clear();
		
		foreach(Combatant c in killedOnes){
			ZombieManager.GetInstance().questManager.CheckQuestTrigger(SDQuestTrigger.TriggerEvent.CombatantDied, new object[]{c.mCombatantID});
		}
		killedOnes.Clear();
		
		if(TurnEnd != null)
			TurnEnd();
		
		
		// turn advances only after every turn-end notification, so handlers still see the index of
		// the fighter who just acted.
		turn++;
		endOfTurn = true;
		
		// After the last fighter, StartNextCombatant finds turn past the end and calls EndRound.
		if(!CheckCombatEnd()){
			StartNextCombatant();
		}
	}
	
	public void EndRound()
	{
		ManagerSama ms = transform.parent.GetComponent<ManagerSama>();
		// Ticks general buffs once per round, before RoundEnd fires.
		ms.buffManager.UpdateBuffs(BuffBase.BuffBehaviour.General);
		if(RoundEnd != null)
			RoundEnd();
		turn = 0;
		round++;
		
		endOfTurn = true;
		// The sort starts the new round's first turn, or schedules it for the end of a fade,
		// before the stamina loop below runs.
		SortByAttackOrder();
		foreach(Combatant c in combatants)
		{
			c.IncreaseStamina(1);
		}
		
	}
	
	/// <summary>
	/// Ends the active fighter's turn through its CombatController instead of waiting for its
	/// action; activeFighter must be set.
	/// </summary>
	public void SkipTurn(){
		CombatController cc = activeFighter.GetCombatAction().GetComponent<CombatController>();
		cc.BuffCheckBegin();
		ZombieManager.GetInstance().ShowCombatHUD(false);
		cc.EndTurn(false);
	}
	public void AbbortAllAction()
	{
		// Only deactivates the current event's object when that object carries a
		// SequentialEventManager.
		if(GetComponent<SequentialEventManager>().CurrentEvent.GetComponent<SequentialEventManager>())
			GetComponent<SequentialEventManager>().CurrentEvent.GetComponent<SequentialEventManager>().gameObject.SetActive(false);
	}
	
	
	public void PriorityTurn(Combatant fighter)
	{
		// Removing first keeps the fighter from appearing twice.
		if(combatants.Contains(fighter))
			combatants.Remove(fighter);
		
		// Between turns, inserting at turn makes the fighter act next. During a turn it goes to
		// turn + 1, right after the current fighter. Example: [A, B, C] with B acting at turn 1
		// and a new D gives [A, B, D, C].
		if(endOfTurn)
		{
			if(turn >= combatants.Count)
			{
				combatants.Add(fighter);
			}
			else
				combatants.Insert(turn, fighter);
		}
		else
		{
			if(turn >= combatants.Count)
			{
				combatants.Add(fighter);
			}
			else
				combatants.Insert(turn + 1, fighter);
			
			// If the combatant now at turn is controllable, its turn is skipped so the priority
			// fighter comes up sooner.
			if(combatants[turn].isControllable)
				SkipTurn();
			
		}
	}
	
	
	
	/// <summary>
	/// Matches the GameObject name, not mCombatantID.
	/// </summary>
	public Combatant GetCombatantByName(string pName)
	{
		foreach(Combatant c in combatants)
			if(c.name == pName)
				return c;
		// When nothing matches, the first combatant is returned. On an empty list this index
		// access throws.
		return combatants[0];
	}
	
	public void DoADamageFloater(Combatant c, Damage dmg, bool ineffective=false)
	{
		// The floater goes 0.8 above the combatant, or above its model's floor marker when one
		// exists.
		Vector3 pos 
			= c.transform.position + new Vector3(0, 0.8f, 0);
		
		if(c is ZombieCombatant){
			ZombieCombatant zc = c as ZombieCombatant;
			if(zc.GetMyModel!=null){
				Transform floor = zc.GetMyModel.GetComponent<DeadAgeModel>().eFloor;
				if(floor!=null){
					pos = floor.position + new Vector3(0, 0.8f, 0);
				}
			}
		}
			
		FloatingNumber fl = Instantiate(floater, pos, floater.transform.rotation) as FloatingNumber;
		// A damage carrying a blocking buff shows that buff's skill name instead of a number.
		if(dmg.blockingBuff!=null){
			fl.SetValue( Localization.Get(dmg.blockingBuff.causingSkill.mSkillID), null);
		} else {
			fl.floating = false;
			// The label is "Crit" for critical hits, otherwise the ineffective text, otherwise
			// empty.
			fl.SetValue(Mathf.Ceil(dmg.PhysicalDamage+dmg.PsiDamage).ToString(), dmg.Critical?Localization.Get("Crit"):ineffective?Localization.Get("Skill_Ineffective"):string.Empty);
			if(dmg.Critical){
				fl.SetColor(Color.red, fl.critTextColor);
			}
		}
		
	}
	
	public void DoAHealFloater(Combatant c, int amount)
	{
		Vector3 pos;
		pos.x = c.transform.position.x;
		// Height is the fixed world value 0.8, not relative to the combatant's own height.
		pos.y = 0.8f;
		pos.z = c.transform.position.z;
		FloatingNumber fl = Instantiate(floater, pos, floater.transform.rotation) as FloatingNumber;
		// A heal of 0 shows the localized "HP_Voll" text instead of a number.
		if(amount != 0)
			fl.SetValue(amount.ToString(), string.Empty);
		else
			fl.SetValue(Localization.Get("HP_Voll"), string.Empty);
		fl.SetColor(Color.green, Color.green);
	}
	
	public void DoATextFloater(Combatant comb, Color col, string text)
	{
		Vector3 pos;
		pos.x = comb.transform.position.x;
		pos.y = 0.8f;
		pos.z = comb.transform.position.z;
		FloatingNumber fl = Instantiate(floater, pos, floater.transform.rotation) as FloatingNumber;
		fl.SetValue(text, null);
		fl.SetColor(col, col);
	}
	
	public void DoAText2Floater(Combatant comb, Color col, string text)
	{
		Vector3 pos;
		// Sits 0.2 left and at height 1, offset from the 0.8 the other floaters use.
		pos.x = comb.transform.position.x - 0.2f;
		pos.y = 1;
		pos.z = comb.transform.position.z;
		FloatingNumber fl = Instantiate(floater, pos, floater.transform.rotation) as FloatingNumber;
		fl.SetValue(text, null);
		fl.SetColor(col, col);
	}
	
	/// <summary>
	/// Shows the already halved damage with the "Block" label and block color, unless a blocking
	/// buff supplies a skill name.
	/// </summary>
	private void DoBlockedFloater(Combatant comb, Damage dmg){
		Vector3 pos;
		pos.x = comb.transform.position.x;
		pos.y = 0.8f;
		pos.z = comb.transform.position.z;
		FloatingNumber fl = Instantiate(floater, pos, floater.transform.rotation) as FloatingNumber;
		if(dmg.blockingBuff!=null){
			fl.SetValue( Localization.Get(dmg.blockingBuff.causingSkill.mSkillID), null);
		} else {
			fl.floating = false;
			fl.SetValue(Mathf.Ceil(dmg.PhysicalDamage+dmg.PsiDamage).ToString(), Localization.Get("Block"));
			fl.SetColor(Color.yellow, fl.blockTextColor);
		}
	}
	
	/// <summary>
	/// Short teardown: clears buffs and the scene and fires CombatEnd, without the post-fight book,
	/// stamina, quest or wave handling done by ResolveCombatEnd.
	/// </summary>
	public void QuickCombatEnd()
	{
		MyManager.gameManager.Globals.SetVariable("Combat", "over");
		manager.buffManager.ClearBuffs();
		ClearFightScene(false);
		
		mEncounter = null;
		fightActive = false;
		if(GetComponent<CombatTestEventChecker>()){
			GetComponent<CombatTestEventChecker>().ClearTests();
		}
		if (CombatEnd != null)
			CombatEnd();
	}
	
	/// <summary>
	/// Called by the Update timer once a side has finished dying.
	/// </summary>
	public void ResolveCombatEnd()
	{
		TitleManager.CheckTitleError(manager);
		MyManager.gameManager.Globals.SetVariable("Combat", "over");
		
		mEncounter = null;
		fightActive = false;
		endOfTurn = false;
		
		// Death handling runs only for fallen party members.
		foreach(Combatant c in deadGoodGuys){
			c.DealWithDeath();
		}
		
		ClearCombatantPlacement();
		
		// EndTurn still delivers CheckHits, the kill quest triggers and TurnEnd. It does not start
		// another turn, because one side is empty and fightActive is already false.
		EndTurn();
		
		TitleManager.CheckTitleError(transform.root.GetComponent<ManagerSama>());
		if(showPostfight && TitleManager.gameTitle == TitleManager.GameTitle.DeadAge){
			
			// Advance() is only called when a defense combat exists, since && stops early. Any
			// result other than 3 runs another wave through EndRound and a new
			// BeginCombatOrAdvance; 3 goes on to the normal post-fight path.
			if(ZombieManager.GetInstance().adventureManager.defenseCombat!=null && ZombieManager.GetInstance().adventureManager.Advance()!=3){
				// Run next wave
				EndRound();
				
				ButtonClickNotificator.FireEvent(AllButtons.Wave_advance, string.Empty);
				
				ZombieManager.GetInstance().adventureManager.Prepare(true);
				ZombieManager.GetInstance().BeginCombatOrAdvance();
			} else {
				ResetSkillCooldowns();
				manager.buffManager.ClearBuffs();
				ClearFightScene(false);
			
				foreach(Combatant c in combatants){
					// Animator "State" is reset to 0 for every combatant still in the list.
					c.GetAnimator().SetInteger("State", 0);
				}
		
				foreach(Combatant c in goodGuys)
				{
					c.IncreaseStamina(1, true);
				}
		
				// Surviving enemies get 2 stamina and the party gets 1, both with the second flag
				// set.
				foreach(Combatant c in badGuys)
				{
					c.IncreaseStamina(2, true);
				}
				
				// Defense fights also count a survived wave, fire the defense quest trigger, set
				// the dungeon's preparation encounter to a plain combat, and raise DefenseEnd.
				if(ZombieManager.GetInstance().adventureManager.defenseCombat!=null){
					Stats.IncreaseStat(new Statistic(Parameter.Survived_waves, 1, false), true);
				
					manager.questManager.CheckQuestTrigger(SDQuestTrigger.TriggerEvent.DefenseCombatEnd);
					
					if(manager.adventureManager.currentDungeon != null && manager.adventureManager.currentDungeon.prepEncounter != null){
						manager.adventureManager.currentDungeon.prepEncounter.mEncounterType = Encounter.EncounterType.Combat;
					}
					
					if(DefenseEnd!=null) 
						DefenseEnd();
				}
				
				manager.questManager.CheckQuestTrigger(SDQuestTrigger.TriggerEvent.CombatEnd);
			
				ZombieManager.GetInstance().CloseCombatHUD();
				Book.state = Book.State.postfight;
				Book.OpenBook(BookStates.Overview, BookStates.Postfight, null, null, false, null, null, null, null);
				Book.Instance.Right.SelectFirstElement();
				DeadAgeCombatHUD.Instance.OverlayActive(false);
			}
		}
		if(GetComponent<CombatTestEventChecker>()){
			GetComponent<CombatTestEventChecker>().ClearTests();
		}
		
		GuiCombatTooltip.Instance.DeactivateTooltip();
		
		if(CombatEnd != null)
			CombatEnd();
	}
	/// <summary>
	/// Only living party members have their active skills' cooldowns reset.
	/// </summary>
	public void ResetSkillCooldowns(){
		foreach(Combatant c in goodGuys){
			foreach(CombatantTalentAB cp in c.mTalents){
				foreach(SkillActive s in cp.GetActiveSkillObjects()){
					s.ResetCooldown();
				}
			}
		}
	}
	
	/// <summary>
	/// Returns a new array with living party members first, then living enemies.
	/// </summary>
	private Combatant[] GetLivingCombatants(){
		List<Combatant> list = new List<Combatant>();
		list.AddRange(goodGuys);
		list.AddRange(badGuys);
		return list.ToArray();
	}
	
	/// <summary>
	/// Pass -1 to switch the override off; 0 or more replaces the crit chance in TakeDamage.
	/// </summary>
	public void SetCritOverride(int chance){
		critOverride = chance;
	}
	
	public void SetBlockOverride(int chance){
		blockOverride = chance;
	}
	
	/// <summary>
	/// Multiplies physical and psi damage from DoDamage; counter damage does not use it.
	/// </summary>
	public void SetDmgOverride(float factor){
		dmgOverride = factor;
	}
	
	/// <summary>
	/// Moves every fighter at 0 HP or below from the living lists to the dead lists. The i-- keeps
	/// the index on the entry that shifted into the removed place.
	/// </summary>
	public void BringOutYourDead(){
		Debug.Log ("BringOutYourDead called without parameter");

		for (int i = 0; i < goodGuys.Count; i++) {
			if (goodGuys[i].GetCurrentHP () <= 0) {
				// turn is lowered when the dead fighter sat at or before it, so after EndTurn's
				// increment the intended next fighter acts. Example: [A, B, C, D] with turn 2 (C)
				// and B dying gives [A, C, D] with turn 1 (still C); EndTurn then moves on to D.
				if(turn >= combatants.IndexOf(goodGuys[i])) {
					turn--;
				}
				RemovePlacedCombatant(goodGuys[i]);
				combatants.Remove(goodGuys[i]);
				deadGoodGuys.Add(goodGuys[i]);
				goodGuys.Remove(goodGuys[i]);
				i--;
			}
		}
		for(int i = 0;i < badGuys.Count;i++) {
			if (badGuys[i].GetCurrentHP () <= 0) {
				if(turn >= combatants.IndexOf(badGuys[i])) {
					turn--;
				}
				RemovePlacedCombatant(badGuys[i]);
				combatants.Remove(badGuys[i]);
				deadBadGuys.Add(badGuys[i]);
				badGuys.Remove(badGuys[i]);
				i--;
			}
		}
	}
	
	/// <summary>
	/// Only while a fight is active. Besides moving the fighter to the dead list, this also clears
	/// its buffs, queues it for the CombatantDied quest trigger, and checks for the end of combat.
	/// </summary>
	public void BringOutYourDead(Combatant deadGuy)
	{
		if(!fightActive)
			return;
		if(turn >= combatants.IndexOf(deadGuy))
		{
			turn--;
		}
		combatants.Remove(deadGuy);
		RemovePlacedCombatant(deadGuy);
		manager.buffManager.ClearAllBuffsFrom(deadGuy);
		if(deadGuy.alignment == Combatant.Alignment.badGuy)
		{
			badGuys.Remove(deadGuy);
			deadBadGuys.Add(deadGuy);
		}
		else
		{
			goodGuys.Remove(deadGuy);
			deadGoodGuys.Add(deadGuy);
		}
		killedOnes.Add(deadGuy);
		CheckCombatEnd();
	}

	/// <summary>
	/// Removes a fighter without adding it to any dead list.
	/// </summary>
	public void RemoveFighter(Combatant c)
	{
		if(!combatants.Contains(c))
			return;
		int index = combatants.IndexOf(c);
		Debug.Log("turn="+turn+" and index="+index);
		combatants.Remove(c);

		if(c.alignment == Combatant.Alignment.badGuy)
		{
			badGuys.Remove(c);
			// For enemies, only turn is adjusted, the same way as in BringOutYourDead.
			if(turn>=index){
				turn--;
			}
		}
		else
		{
			goodGuys.Remove(c);
			// If the removed party member was acting, turn is lowered and EndTurn is called, which
			// raises it again. The fighter that moved into the removed index then acts. Example:
			// [A, B, C] with B acting at turn 1 gives [A, C], turn 0, then EndTurn sets turn 1 and
			// C starts. An open book is returned to the fight first.
			if(turn == index){
				turn--;
				if(Book.bookOpen){ 
					Book.BackToFight();
				}
				EndTurn();
			} else if(turn >= index){
				turn--;
			}
		}
	}
	
	#endregion
	
	/// <summary>
	/// The debug panel shows only when ZombieManager.debug is set. It offers Heal and Kill buttons
	/// per living fighter, a kill-all-enemies button, and Skip Turn during a fight.
	/// </summary>
	private void OnGUI()
	{
		if(ZombieManager.debug){
			GUILayout.BeginArea(new Rect(Screen.width - Screen.width / 3, 0, Screen.width / 3, Screen.height));
				
			GUILayout.BeginVertical();
			GUILayout.BeginHorizontal("box");
			GUILayout.BeginVertical();
			foreach(Combatant c in goodGuys)
			{
				if(GUILayout.Button("Heal"))
				{
					c.HealCurrentHP(1000);
					DeadAgeCombatHUD.Instance.UpdateUI();
				}
				if(GUILayout.Button("Kill"))
				{
					// Setting 5 HP and then dealing 10 damage from the first opposing fighter
					// kills through the normal damage path; it needs at least one fighter on the
					// other side. Returning right away ends this GUI pass instead of continuing
					// the loop.
					c.healthPoints = 5;
					c.DealDmgToCurrentHP(new Damage(10,0,badGuys[0]));
				
					return;
				}
			}
			GUILayout.EndVertical();
			GUILayout.BeginVertical();
			foreach(Combatant c in badGuys)
			{
				if(GUILayout.Button("Heal"))
				{
					c.HealCurrentHP(1000);
					DeadAgeCombatHUD.Instance.UpdateUI();
				}
				if(GUILayout.Button("Kill"))
				{
					c.healthPoints = 5;
					c.DealDmgToCurrentHP(new Damage(10,0,goodGuys[0]));
				
					return;
				}
			}
			GUILayout.EndVertical();
			GUILayout.EndHorizontal();
		
			if(badGuys.Count>0 && GUILayout.Button("Kill Baddies")){
				// Iterates a copy, so changes to badGuys during the kills do not affect the
				// enumeration.
				List<Combatant> tempList = new List<Combatant>(badGuys);
				foreach(Combatant c in tempList){
					c.healthPoints = 5;
					c.DealDmgToCurrentHP(new Damage(10,0,goodGuys[0]));
				}
			}
		
				GUILayout.EndVertical();

			GUILayout.EndArea();
		
			if(fightActive){
				GUILayout.BeginArea(new Rect(Screen.width-Screen.width / 3-250,100,180,70));
				if(GUILayout.Button("Skip Turn"))
				{
					SkipTurn();
				}
				GUILayout.EndArea();
			}
		
		}
	}
}
