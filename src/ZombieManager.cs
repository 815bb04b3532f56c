/*
 * Runs one play-through from start to game over. It starts a new game or restores a save, builds
 * each day's queue of story events and plays them one at a time, and writes the save plus an
 * alternating backup at each day change. NextDay fills eventList for the coming day and fades the
 * screen. At the fade's midpoint OnBlackScreen runs the camp's day calculation, saves and advances
 * the day, and OnFadeFinished then releases the queue. Update calls UpdateNextEvent every frame;
 * it starts the head event with DoEvent once eventActive is false and the frame counter has run
 * out, and each event ends through FinishEvent. Camp defense spans up to four queued events that
 * share defenseState, reportState, defenders and victim, and deaths pass through a separate
 * deathList that is shown one entry at a time.
 */
using UnityEngine;
using System.Collections;
using PixelCrushers.DialogueSystem;
using System;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;

public class ZombieManager : ManagerSama
{
    /// <summary>
    /// When true, Awake and Start skip their own initialisation, and ZombieManagerLoadAwake and
    /// then CoreManagerLoadStart or CoreStart must be called from outside.
    /// </summary>
    [SerializeField]
    private bool useManagerConstructor;
    /// <summary>
    /// Time scale set once the game has been started or loaded. At 1.13 everything runs about 13%
    /// faster than real time, including WaitForSeconds delays.
    /// </summary>
    public static float normalTimeScale = 1.13f;
    /// <summary>
    /// Set by HandleException on the first logged exception and never cleared here. While it is
    /// true, Save writes nothing.
    /// </summary>
    public static bool exception;

    /// <summary>
    /// True from OnFadeFinished until UpdateNextEvent finds the queue empty and idle, or until
    /// ClearEvents runs. ReceiveFinish ignores finish signals while it is false.
    /// </summary>
    [HideInInspector]
    public bool eventing = false; //do not save!
    /// <summary>
    /// Static, so every instance shares it. The game-over paths set it, Load sets it from
    /// Progress.dead and InitPlayer clears it. DoEvent does nothing while it is true.
    /// </summary>
    private static bool gameOver = false; //do not save!
    /// <summary>
    /// Frames left before UpdateNextEvent may start the next queued event. FinishEvent sets it to
    /// 20, and each Update lowers it by one down to 0.
    /// </summary>
    private int counter = 0;
    public CampEvent currentCampEvent;
    public bool ingame = false;
    //save me!
    private bool natureStage = false;
    public bool noRandomEvents;

    /// <summary>
    /// End screen type passed to GameEnd.ShowEnd by DoGameOver; None unless it is changed.
    /// </summary>
    public GameEnd.EndType gameOverOverride = GameEnd.EndType.None;


    /// <summary>
    /// Reads the static flag, so every instance reports the same value.
    /// </summary>
    public bool IsGameOver
    {
        get { return gameOver; }
    }

    /// <summary>
    /// Current day number. OnBlackScreen, OnBlackScreenAfterLoad and the debug skip buttons raise
    /// it. From day 41 on there are no camp defenses, no non-dummy camp events and no day reports.
    /// </summary>
    private int day = 0;

    /// <summary>
    /// Shopupdate löst aus, dass es eine neue Stadt im Spiel gibt.
    /// </summary>
    public int shopUpdate = 3;
    /// <summary>
    /// Assigned in Awake, so GetInstance returns null to any caller that runs before this
    /// component's Awake.
    /// </summary>
    private static ZombieManager zombieManagerInstance = null;

    public static bool debug = false;

    /// <summary>
    /// Prefabs passed to the adventure manager when a camp defense fight starts in DoEvent.
    /// </summary>
    public Dungeon campDungeonPrefab;
    public DefenseCombat campDefensePrefab;

    /// <summary>
    /// Tutorialmanager für das Lagerzombietutorial
    /// </summary>
    [SerializeField]
    private ZombieTutorialManager zTutorial;
    /// <summary>
    /// Outcome of the night's camp defense roll, copied from the CampDefense event's stateStorage:
    /// 0 nothing, 1 zombie attack with guards, 2 punk attack with guards, 3 and 4 the visits marked
    /// Trader and Pedlar, 5 zombie attack without guards, 6 punk attack without guards.
    /// DefenseReport and CampDefenseExtra branch on it.
    /// </summary>
    private int defenseState = 0;
    /// <summary>
    /// Combatant picked in DefenseReport to bear the outcome. CampDefenseExtra, which DefenseReport
    /// inserts right behind itself, kills or damages it.
    /// </summary>
    private Combatant victim;
    /// <summary>
    /// Sub-outcome of the current defense report, set before its dialogue is queued.
    /// CampDefenseExtra reads it together with defenseState to decide whether the victim dies, is
    /// hurt or is left alone.
    /// </summary>
    public int reportState;

    /// <summary>
    /// Number of camp guards when the defense fight started, taken in CampDefenseExecution.
    /// DefenseReport compares the dead count against it. It stays -1 until the first fight.
    /// </summary>
    private int defenders = -1;

    /// <summary>
    /// Save slot number copied from GuiSaveGame in Awake. Slot files are named "Save" followed by
    /// this number.
    /// </summary>
    private int saveGame;

    /// <summary>
    /// While true, UpdateNextEvent starts nothing. It is true while an event runs or the queue is
    /// held; false lets the head event start once counter reaches 0.
    /// </summary>
    private bool eventActive = true;

    private bool eventActiveV
    {
        get { return eventActive; }
        set { eventActive = value; }
    }

    /// <summary>
    /// The day's story events in order. Index 0 is always the event being run, and DoEvent inserts
    /// follow-ups at index 1 so they run next.
    /// </summary>
    private List<SimpleStoryEvent> eventList = new List<SimpleStoryEvent>();

    /// <summary>
    /// Each warning flag is true once its warning has been given. The Warnings event re-arms a flag
    /// only after its condition clears: threat at most 20, or at least two combatants.
    /// </summary>
    private bool zombieWarning = true;
    private bool punkWarning = true;
    private bool survivorWarning = true;

    /// <summary>
    /// IDs of combatants who died. DeadReport and SorrowDialogues build their dialogue names from
    /// it, GetTheDead counts only IDs listed here, and FinishEvent clears it when the day's queue
    /// empties.
    /// </summary>
    public List<string> rawDeathList = new List<string>();

    [SerializeField]
    private FloatingEvent eventFloater;
    /// <summary>
    /// IDs waiting for their death screen. UpdateNextEvent shows deathList[0] whenever
    /// deathReportActive is false, and FinishDeath removes the entry.
    /// </summary>
    public List<string> deathList = new List<string>();
    /// <summary>
    /// When false, UpdateNextEvent acts on deathList in the next frame: it shows the next death, or
    /// finishes the current event if the list is empty.
    /// </summary>
    private bool deathReportActive = true;
    public int Day { get { return day; } }
    /// <summary>
    /// Weighted pool for ChooseNextCampEvent; each entry's chance is its weight.
    /// </summary>
    public List<CampEvent> tradeList = new List<CampEvent>();

    public CampEvent preparedCampEvent = new CampEvent {dummy=true};

    /// <summary>
    /// Written into every save and restored by Load. InitPlayer replaces the default.
    /// </summary>
    private string playerName = "Noname";

    /// <summary>
    /// Setzt den Tutorial-Manager.
    /// </summary>
    public ZombieTutorialManager ZTutorial
    {
        set
        {
            zTutorial = value;
        }
    }


    /// <summary>
    /// While true, OnBlackScreen does not save. InitPlayer uses it to choose between the tutorial
    /// and the quick start, and it is saved and loaded with the game.
    /// </summary>
    public bool tutorial = true;
    public bool UseManagerConstructor{

		get
		{
			return useManagerConstructor;
		}

		set
		{
			useManagerConstructor = value;
		}
	}

	/// <summary>
	/// Registers this component as the shared instance first, so GetInstance already works during
	/// the Manager start that follows when useManagerConstructor is false.
	/// </summary>
	void Awake()
	{
		zombieManagerInstance = this;
	    if (!useManagerConstructor) {
	        ZombieManagerLoadAwake();
	    }

        // Seeds Unity's random generator from the low 32 bits of the current tick count, so event
        // rolls differ between runs.
        UnityEngine.Random.seed = (int)System.DateTime.Now.Ticks;

        // Routes every log message to HandleException, which acts only on exceptions.
        Application.RegisterLogCallback(HandleException);

        var awake = ExceptionPopup2.Instance;

        // The slot is read here, before Start, where LoadGame uses it.
        saveGame = GuiSaveGame.saveGame;
	}

	/// <summary>
	/// Entry point for the Manager start when useManagerConstructor is true.
	/// </summary>
	public void ZombieManagerLoadAwake()
	{
		this.ManagerStart();
	}

	void Start()
	{
	    if (!useManagerConstructor) {
	        CoreManagerLoadStart();
	    }
	}

	/// <summary>
	/// After the title check, either restores the chosen save or starts a fresh game, then sets the
	/// normal time scale. CoreStart does the same steps.
	/// </summary>
	public void CoreManagerLoadStart(){
		TitleManager.CheckTitleError(this);
		if(LoadingScreen.loadSavedGame) {
			this.LoadGame();
		}else {
			NewGameStart();
		}

		Time.timeScale = normalTimeScale;
	}

    /// <summary>
    /// Base-class start hook running the same steps as CoreManagerLoadStart.
    /// </summary>
    public override void CoreStart()
    {
        TitleManager.CheckTitleError(this);
        if (LoadingScreen.loadSavedGame)
        {
            this.LoadGame();
        }
        else
        {
            NewGameStart();
        }

        Time.timeScale = normalTimeScale;
    }

    /// <summary>
    /// Log callback. For LogType.Exception it sets the static exception flag, which stops all later
    /// saves, and shows the message and stack trace in the exception popup. Other log types are
    /// ignored.
    /// </summary>
    private void HandleException(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Exception)
        {
            exception = true;
            ExceptionPopup2.Instance.SetMessage(condition + " \n " + stackTrace);
        }
    }




	/// <summary>
	/// Loads the slot's save. If reading it throws, falls back to whichever backup was written
	/// last; only an exception leads to the backup.
	/// </summary>
	void LoadGame(){
		try {
			Load("Save" + saveGame);
		} catch (Exception) {
			Load(LatestBackup());
		}
	}

    /// <summary>
    /// The backup that Save wrote last: "Backup0" or "Backup1" (the day's parity).
    /// </summary>
    public static string LatestBackup() {
        // A missing file reports the earliest date .NET gives, so an existing backup beats a
        // missing one. If both are missing the times are equal and "Backup0" is returned.
        string path = Application.persistentDataPath + "/Backup";
        return File.GetLastWriteTimeUtc(path + "1.xml") > File.GetLastWriteTimeUtc(path + "0.xml") ? "Backup1" : "Backup0";
    }

    /// <summary>
    /// Stets neuen Spielstart
    /// </summary>
    private void NewGameStart(){
		eventList = new List<SimpleStoryEvent>();
		eventActive = true;
		zombieWarning = true;
		punkWarning = true;
		survivorWarning = true;
		rawDeathList = new List<string>();
		deathList = new List<string>();
		deathReportActive = true;
		// These match the field initial values, so a new game started from a loaded slot begins
		// with the same counters as a fresh component.
		this.counter = 0;
		this.shopUpdate = 3;
		foreach (string dungeon in CombatStarter.Instance.FirstAvailableDungeons) {
			adventureManager.AllowDungeon(dungeon);
		}
        IntroUI.Instance.Activate();
    }

    /// <summary>
    /// Initialize the player and the game
    /// </summary>
    /// <param name="name">Name of main player</param>
    /// <param name="type">Class of main player</param>
    /// <param name="portrait">Portrait of main player</param>

    public void InitPlayer(string name, ClassType type, Texture2D portrait)
    {
        DialogueLua.SetVariable("PlayerName", name);
        // Actor 1 in the dialogue database carries the player's name and portrait.
        var actor = DialogueManager.MasterDatabase.GetActor(1);
        actor.Name = name;
        this.playerName = name;
        DialogueManager.Instance.MasterDatabase.GetActor(1).portrait = portrait;

        var go = Instantiate(Resources.Load(type.ToString())) as GameObject; 
        ZombieCombatant main = go.GetComponent<ZombieCombatant>();
        MeleeWeapon tmp = new MeleeWeapon(1);
        // GetInstance() returns this component once Awake has run, so the weapon goes to the same
        // camp as the character below.
        GetInstance().partyManager.AddItem(tmp, true,false);
        this.partyManager.party.Add(main);
        this.partyManager.AddCombatant(main);
        Progress.Instance.dead = false;
        ZombieManager.gameOver = false;
        this.ingame = true;
        ZombieCamp test = this.partyManager;
        Progress.Instance.progress++;

        Stats.ResetLocalStat();

        test.IncreaseThreat(Race.Zombie, 0, true);
        test.IncreaseThreat(Race.Punk, 0, true);
        test.UpdateRessource(Ressource.Food, 6);
        test.UpdateRessource(Ressource.Mats, 6);
        test.UpdateRessource(Ressource.Tools, 2);
        if (this.tutorial) {
            Instantiate(this.zTutorial);
            // Marks the name-entry trigger as done in the dialogue system's Lua trigger table.
            Lua.Run("Trigger[\"Submit_Name\"] = \"done\";");
            var classupgrades = Progress.GetUpgradeType<Upgrade>();
            // Walks the upgrade list from last to first and applies each upgrade meant for every
            // class (ClassType.All) or for the chosen class.
            for (var i = classupgrades.Count - 1; i >= 0; i--) {
                if (classupgrades[i].classIdent == ClassType.All || classupgrades[i].classIdent == type) {
                    classupgrades[i].ApplyUpgrade(main);
                }
            }


            IntroUI.Instance.EndIntro();
            ZombieTutorialManager.Instance.StartTutorial();
        }
        else {
            // Without this reference, no tutorial can be cloned later in this run.
            this.zTutorial = null;
            var weapon = test.shopItems[0];
            main.LevelUpTo(3);
            test.AddItem(new Pistol(1), true);
            test.AddItem(new PistolMun(GuiList.AmmunitionType.messing, 14), true);
            test.AddItem(new Armor(GuiList.ItemType.chest, 2, null), true);
            test.AddItem(new Armor(GuiList.ItemType.chest, 2, new List<BaseAttribute> { new SD_Attribute(GuiList.Attribute.Attrib_Strength, 2) }), true);
            test.UpdateRessource(Ressource.Mats, 6);
            test.UpdateRessource(Ressource.Tools, 1);

            //Apply class upgrades to the starting character
            var classupgrades = Progress.GetUpgradeType<Upgrade>();
            for (var i = classupgrades.Count - 1; i >= 0; i--)
            {
                if (classupgrades[i].classIdent == ClassType.All || classupgrades[i].classIdent == type)
                {
                    classupgrades[i].ApplyUpgrade(main);
                }
            }

            // false leaves the book as it is; only the intro and tutorial state are skipped.
            SkipIntroAndTutorial(false);
        }
    }



    /// <summary>
    /// Bring the player directly to the SofortStart-Mode
    /// </summary>
    public void SkipIntroAndTutorial(bool closeBook = true)
    {
        foreach (Item i in partyManager.GetAllItems())
        {
            if (i is Ammunition)
            {
                Ammunition a = (Ammunition)i;
                a.Amount = a.maxAmount;
            }
        }

        //Sets the ammo of the currently equipped weapon to maximum so the player is not useless for the next fight
        if (partyManager.combatants[0].mEquipment.AmmoSlot != null)
        {
            Ammunition a = (Ammunition)partyManager.combatants[0].mEquipment.AmmoSlot;
            a.Amount = a.maxAmount;
        }
        ZombieTutorialManager ztut = FindObjectOfType<ZombieTutorialManager>();
        if (ztut != null)
        {
            Destroy(ztut.gameObject);
        }

        if (closeBook) {
            Book.CloseBook();
        }
        adventureManager.Retreat();

        // SkipFinallay removes itself from the event, so each subscription runs it exactly once.
        FadeScreenBlocker.OnFadeHalfwayFinished += SkipFinallay;

        // Clearing the flag lets OnBlackScreen save at each day change from now on.
        tutorial = false;

    }

    /// <summary>
    /// Runs at the fade's halfway point. It unsubscribes first, then ends the intro, opens the main
    /// menu and calls AfterTutorial.
    /// </summary>
    public void SkipFinallay() {
        FadeScreenBlocker.OnFadeHalfwayFinished -= SkipFinallay;
        IntroUI.Instance.EndIntro();
        GuiIngameMenu.OpenMainMenu();
        AfterTutorial();
        
    }

    /// <summary>
    /// Zum sicherstellen, dass auch jeder Script den Manager bekommt
    /// </summary>
    /// <returns>gibt den ZombieManager zurück</returns>
    public static ZombieManager GetInstance()
    {
        return zombieManagerInstance;
    }

    /// <summary>
    /// Decides what follows a fight. A camp defense fight (CampZombie or CampPunks in a defense
    /// dungeon) resets the adventure, returns to the main menu and finishes the running
    /// CampDefenseExecution event. Other defense fights go back to the prefight view. In a normal
    /// dungeon, a prepared special encounter is started or a waiting special event resumed;
    /// otherwise the next prefight is shown.
    /// </summary>
    public void ClosePostFight(bool doSpecial) {
        if (this.adventureManager.currentDungeon.isDefenseDungeon) {
            if (this.adventureManager.defenseCombat.type == DefenseCombat.DefenseType.CampZombie ||
                this.adventureManager.defenseCombat.type == DefenseCombat.DefenseType.CampPunks) {
                this.adventureManager.ResetAdventure();
                Book.CloseBook();
                Book.state = Book.State.none;
                GuiIngameMenu.OpenMainMenu();
                this.FinishEvent();
            } else {
                this.ShowPrefight(true,true);
            }
        } else {
            if (this.adventureManager.defenseCombat != null) {
                // A defense combat that cannot advance further is cleared before the dungeon
                // decides its next step.
                if (!this.adventureManager.defenseCombat.CanAdvance()) {
                    this.adventureManager.ClearDefense();
                }
            }
            if (!this.adventureManager.currentDungeon.EndReached() && this.adventureManager.currentDungeon.GetPreparedEncounter()!=null && this.adventureManager.currentDungeon.GetPreparedEncounter().mEncounterType == Encounter.EncounterType.Special) {
                // If the special encounter cannot be started, the prefight view is shown instead.
                if (this.adventureManager.StartSpecialEncounter(this.adventureManager.currentDungeon.GetPreparedEncounter().mSpecial)) {
                } else {
                    this.ShowPrefight(true,true);
                }
            } else if (!this.adventureManager.currentDungeon.EndReached() && this.adventureManager.IsSpecialWaiting()) {
                // Resumes the first running event process while the adventure reports a special as
                // waiting.
                EventProcess.currentEvents[0].Resume();
            } else {
                this.ShowPrefight(true,true);
            }
        }
    }

    /// <summary>
    /// Advances the adventure. When Advance returns 2, it sets the End_Of_Dungeon text to the
    /// dungeon ID plus "_Complete", queues that conversation and opens the middle-fight page.
    /// Otherwise it prepares the next encounter, unless afterLoad is true, and if openBook is set
    /// it plays the walk sound and opens the prefight page.
    /// </summary>
    public SequentialEvent ShowPrefight(bool openBook = true,bool equipWeapon=true, bool afterLoad=false){
        SequentialEvent result = null;
        if (adventureManager.Advance () == 2) {
            DialogueManager.MasterDatabase.GetConversation ("End_Of_Dungeon").GetDialogueEntry ("Text").DialogueText = adventureManager.currentDungeon.mDungeonID + "_Complete";
            DialogueQueue.GetInstance().AddDialogue("End_Of_Dungeon");

            Book.OpenBook (BookStates.Overview, BookStates.MiddleFight);
        } else {
            if (adventureManager.currentDungeon != null) {
                if (!afterLoad) {
                    adventureManager.Prepare (false, -1);
                }
                if(openBook) {
                    AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.walk));
                    Book.state = Book.State.prefight;
                    Book.OpenBook(BookStates.Overview, BookStates.Prefight);
                }
            }
        }

        // Runs in both branches, so the right page always has a selected element after this call.
        Book.Instance.Right.SelectFirstElement();

        return result;
    }
    
    /// <summary>
    /// Shows the combat hud and updates it
    /// </summary>
    /// <param name="visible">If false te hud is hidden</param>
    /// <returns></returns>
    public DeadAgeCombatHUD ShowCombatHUD(bool visible)
    {
        DeadAgeCombatHUD.Instance.Visible(visible);
        return DeadAgeCombatHUD.Instance;
    }


    public void CloseCombatHUD() {
        this.ShowCombatHUD(false);
    }
    /// <summary>
    /// Maps the display name "Tutorial Dungeon" to the ID "TutorialDungeon"; any other name reaches
    /// CombatStarter unchanged.
    /// </summary>
    public void PrepareCombat(string dungeonName,int dungeonLevel){
		if (dungeonName == "Tutorial Dungeon")
        { 
            dungeonName = "TutorialDungeon";
		}

        CombatStarter.Instance.Init(dungeonName, dungeonLevel);
	}


	/// <summary>
	/// Puts the book into fight state, then starts the fight through the adventure manager.
	/// </summary>
	public void BeginCombatOrAdvance(){
		Book.state = Book.State.fight;
        this.adventureManager.Fight();
	}

	public void AfterTutorial(){
	}


    /// <summary>
    /// Prepares the coming day. On day 0 the party is first healed by 100. It refills eventList
    /// with the story events for day+1 and prepares each one (quests, camp event, defense roll),
    /// leaving eventActive true so the queue is held. With fading, OnBlackScreen runs at the fade's
    /// midpoint and OnFadeFinished later releases the queue; without fading nothing further is
    /// triggered here.
    /// </summary>
    public void NextDay(bool fading)
    {
        Resources.UnloadUnusedAssets();

        if (day == 0)
        {
            foreach (Combatant c in GetInstance().partyManager.party) {
                c.HealCurrentHP(100);
            }
        }
            defenseState = 0;
        Book.DisableMenu(Book.State.none);
        // Holding eventActive true keeps UpdateNextEvent from starting the new events until
        // FinishEvent(false) in OnFadeFinished releases them.
        eventActive = true;
        eventList.Clear();
            // The day has not advanced yet, so day+1 selects the events for the day about to
            // begin: on day 3 this fetches day 4's events.
            eventList.AddRange(this.storyManager.GetNextEvents(this.day+1));
            foreach (SimpleStoryEvent s in eventList) {
                PrepareEvent(s);
            }

            if (fading) {
                FadeScreenBlocker.OnFadeHalfwayFinished += OnBlackScreen;
                FadeScreenBlocker.GetInstance().DayTransition();
            }

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Startet den nächsten Tag. Also alle Berechnungen für den nächsten Tag.
    /// </summary>
    public void NextDayAfterLoad() {

        defenseState = 0;
        FadeScreenBlocker.OnFadeHalfwayFinished += OnBlackScreenAfterLoad;
        FadeScreenBlocker.GetInstance().DayTransition();

    }

    /// <summary>
    /// Runs at the fade's midpoint: camp day calculation, then a save (skipped during the
    /// tutorial), then day+1. The save holds the calculated camp with the old day number, and
    /// OnBlackScreenAfterLoad adds the one again on load. A game saved at the end of day 4
    /// therefore resumes on day 5.
    /// </summary>
    public void OnBlackScreen()
    {

        partyManager.NextDayCalc();
        if (!this.tutorial)
        {
            // Saving before the increment also chooses the backup by the old day: the end of day 4
            // writes Backup0, the end of day 5 writes Backup1.
            this.Save();
        }

        this.day++;

        Book.Instance.daycounter.ChangeDay(day);
        // The Survived_days statistic receives the new day number.
        Stats.IncreaseStat(new Statistic(Parameter.Survived_days, this.day, true));
        Book.state = Book.State.none;
        Book.CloseBook();

        GuiIngameMenu.OpenMainMenu();

        foreach (SimpleStoryEvent e in eventList) {
        
        }

        // Unsubscribes itself so a later fade does not repeat the day change, then hands over to
        // OnFadeFinished for the end of the fade.
        FadeScreenBlocker.OnFadeHalfwayFinished -= OnBlackScreen;
        FadeScreenBlocker.OnFadeFinished += OnFadeFinished;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Midpoint handler for a loaded game. It advances the day and resets book and menu like
    /// OnBlackScreen, but runs no camp calculation and no save. It also blocks dialogues and
    /// disables the book menu, which NextDay handles on the normal path.
    /// </summary>
    public void OnBlackScreenAfterLoad()
    {
        this.day++;

        Book.Instance.daycounter.ChangeDay(day);
        Stats.IncreaseStat(new Statistic(Parameter.Survived_days, this.day, true));
        Book.state = Book.State.none;
        Book.DisableMenu(Book.State.none);
        Book.CloseBook();
        GuiIngameMenu.OpenMainMenu();


        foreach (SimpleStoryEvent e in eventList)
        {

        }

        DialogueExtraBlocker.GetInstance().SetBlocking(true);
        FadeScreenBlocker.OnFadeHalfwayFinished -= OnBlackScreenAfterLoad;
        FadeScreenBlocker.OnFadeFinished += OnFadeFinished;
    }


    /// <summary>
    /// Marks the event sequence as running and calls FinishEvent(false). That keeps the head event
    /// but sets eventActive false and counter to 20, so the first event starts 20 frames after the
    /// fade ends. With an empty queue it only lifts the dialogue block.
    /// </summary>
    void OnFadeFinished()
    {
        FadeScreenBlocker.OnFadeFinished -= OnFadeFinished;

        eventing = true;

        this.FinishEvent(false);
    }


    /// <summary>
    /// Removes duplicates by ID when the day's queue ends. For combatants, the first one with an ID
    /// stays, and later ones are removed from combatants and party and their component destroyed.
    /// For quests, IDs in ResultList count as already taken, so active quests with those IDs, or
    /// with an ID seen earlier in ActiveList, are removed: results {A} and active {A, B, B} leave
    /// active {B}.
    /// </summary>
    private void RemoveDoubleCharacters() {
        List<string> tmp = new List<string>();
        List<Combatant> doubleCombatants = new List<Combatant>();

        //Remove double survivors
        foreach (Combatant c in partyManager.combatants) {
            if (tmp.Contains(c.mCombatantID)) {
                doubleCombatants.Add(c);
            } else {
                tmp.Add(c.mCombatantID);
            }
        }

        foreach (Combatant c in doubleCombatants) {
            partyManager.combatants.Remove(c);
            if (partyManager.party.Contains(c)) {
                partyManager.party.Remove(c);
            }
            Debug.Log("Combatant: " + c.mCombatantID + " was there twice!");
            // Destroy on the component removes the Combatant script, not its GameObject.
            Destroy(c);
        }

        List<Quest> doubleQuests = new List<Quest>();
        tmp.Clear();

        //Remove double active quests
        foreach (QuestResult qr in this.questManager.ResultList) {
            if (!tmp.Contains(qr.questId)) {
                tmp.Add(qr.questId);
            }
        }
        foreach (Quest q in questManager.ActiveList) {
            if (tmp.Contains(q.identifier)) {
                doubleQuests.Add(q);
            } else {
                tmp.Add(q.identifier);
            }
        }

        foreach (Quest q in doubleQuests) {
            this.questManager.ActiveList.Remove(q);
            Debug.Log("*QuestCheck* " + q.identifier + " was there twice!");
        }
    }

    /// <summary>
    /// Returns the IDs of dead party members whose death source equals sit and whose ID is still in
    /// rawDeathList. Null entries and combatants without a death report are skipped.
    /// </summary>
    private String[] GetTheDead(DeathSituation sit) {
        List<String> result = new List<string>();
        foreach (Combatant c in this.partyManager.GetDeadGuys()) {
            if (c != null) {
                if (((ZombieCombatant) c).death != null && this.rawDeathList.Contains(c.mCombatantID) && ((ZombieCombatant) c).death.source == sit) {
                    result.Add(c.mCombatantID);
                }
            }
        }
        Debug.Log("GetDeads = " + result.Count);
        return result.ToArray();
    }

    /// <summary>
    /// Bestimmt das nächste Event. Sofern ein aktuelles Event nur aus einem Dialog besteht, wird hier automatisch der Dialog aufgerufen. Ist zum eine Quest vorhanden, wird sie hier global gestartet, wenn ein anderer Manager zuständig ist, dann muss das Event in der folgenden Methode geschehen
    /// </summary>
    private void PrepareEvent(SimpleStoryEvent myEvent) {

        switch (myEvent.defaultEvent) {
            case SimpleStoryEvent.DefaultEvent.ArmorCraftingQuest:
                myEvent.questStorage = RandomQuestGenerator.CreateArmorCraftingQuest(myEvent.additionalParam, 50, "Trish");
                break;
            case SimpleStoryEvent.DefaultEvent.WeaponCraftingQuest:
                myEvent.questStorage = RandomQuestGenerator.CreateWeaponCraftingQuest(myEvent.additionalParam, 50, "Trish");
                break;
            case SimpleStoryEvent.DefaultEvent.SellItemQuest:
                myEvent.questStorage = RandomQuestGenerator.CreateSellItemQuest(myEvent.additionalParam, "Haendler");
                break;
            case SimpleStoryEvent.DefaultEvent.ZombieKillQuest:
                myEvent.questStorage = RandomQuestGenerator.CreateKillZombieQuest(myEvent.additionalParam, "Sheriff");
                break;
            case SimpleStoryEvent.DefaultEvent.PunkKillQuest:
                myEvent.questStorage = RandomQuestGenerator.CreateKillPunksQuest(myEvent.additionalParam, "Sheriff");
                break;
            case SimpleStoryEvent.DefaultEvent.CampEvents:
                myEvent.eventStorage = this.ChooseNextCampEvent();
                break;
            case SimpleStoryEvent.DefaultEvent.CampDefense:
                int zombie = partyManager.GetThreatLevel(Race.Zombie);
                int punk = partyManager.GetThreatLevel(Race.Punk);

                myEvent.stateStorage = 0;

                // Weights, in order: 40 for nothing, zombie threat, punk threat, 35 for the
                // state-4 visit and 25 for the state-3 visit. A threat above 50 weighs 1.5 times.
                // Punk threat at 10 or less removes punk attacks and the 35 weight. The 25 weight
                // needs day 6 or later, and the 35 weight needs day 14 or later.
                int[] chances = new[] { 40, zombie, punk, 35,25 };

                if (zombie > 50) chances[1] = (int)(chances[1] * 1.5f);
                if (punk > 50) chances[2] = (int)(chances[2] * 1.5f);
                if (punk <= 10) chances[2] = 0;
                if (day < 6) chances[4] = 0;
                if (day < (14) || punk <= 10) chances[3] = 0;


                int gesamt = 0;

                for (int i = 0; i < chances.Length; i++) {
                    gesamt += chances[i];
                }

                // Unity's integer Random.Range excludes its upper bound, so rand lies in
                // 1..gesamt-1. Example: day 20, zombie 60, punk 30 gives weights {40, 90, 30, 35,
                // 25} and gesamt 220. The running sums are 40, 130, 160, 195, 220, so rand 100
                // picks index 1, a zombie attack.
                int rand = UnityEngine.Random.Range(1, gesamt);

                gesamt = 0;
                int picked = 0;

                // Picks the first index whose running sum exceeds rand; if none does, picked stays
                // 0.
                for (int i = 0; i < chances.Length; i++) {
                    gesamt += chances[i];
                    if (gesamt > rand) {
                        picked = i;
                        break;
                    }
                }

                if (picked == 0) {
                    //Nichts
                } else if(picked == 1) {
                    // An attack becomes state 1 or 2 when at least one camp guard exists, and 5 or
                    // 6 otherwise. DoEvent plays states 5 and 6 without a fight.
                    if (partyManager.GetCampGuards().Count > 0) {
                        myEvent.stateStorage = 1; //Zombieangriff
                    } else {
                        myEvent.stateStorage = 5; //Zombieangriff ohne Wachter
                    }
                } else if (picked == 2) {
                    if (partyManager.GetCampGuards().Count > 0) {
                        myEvent.stateStorage = 2; //Punkangriff
                    } else {
                        myEvent.stateStorage = 6; //Punkangriff ohne Wachter
                    }
                } else if (picked == 3) {
                    myEvent.stateStorage = 4; //Pedlar
                } else if (picked == 4) {
                    myEvent.stateStorage = 3; //Trader
                }

               // From day 41 on the roll is discarded and no defense event happens.
               if (day >= 41) {
                    myEvent.stateStorage = 0;
                }
                
                break;
            case SimpleStoryEvent.DefaultEvent.DefenseReport:
                // Fixes the victim now: GetBestVictim's choice is stored as a number, and reports
                // in states 4, 5 and 6 pass it back to GetBestVictim, which uses it as an index
                // into partyManager.combatants.
                myEvent.extraStorage = partyManager.GetCombatantNumber(this.GetBestVictim(),false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Picks a weighted entry from tradeList by chance, using the same running-sum method as the
    /// defense roll. With chances 10 and 30, rand 5 picks the first entry and rand 20 the second. A
    /// second roll, Random.Range(1, 100), gives 1..99, and values below 50 make the result a dummy,
    /// as does day 41 or later. With an empty tradeList the fresh dummy is returned. Prepare runs
    /// on the result in every case.
    /// </summary>
    private CampEvent ChooseNextCampEvent() {
        CampEvent result = new CampEvent{dummy=true};
        
        List<CampEvent> tmp = new List<CampEvent>();
        int gesamt = 0;
        foreach (CampEvent c in this.tradeList) {
            tmp.Add(c);
            gesamt += c.chance;
        }

        int rand = UnityEngine.Random.Range(1, gesamt);

        gesamt = 0;
        foreach (CampEvent c in tmp) {
            gesamt += c.chance;
            if (gesamt > rand) {
                result = c;
                break;
            }
        }

        if (UnityEngine.Random.Range(1, 100) < 50 || day >= 41) {
            result.dummy = true;
        }

        result.Prepare();

        return result;
    }

    /// <summary>
    /// Runs eventList[0] according to its defaultEvent. An event with nothing to show calls
    /// FinishEvent at once. One that queued a dialogue or started a fight stays active until
    /// FinishEvent is called later, for example through ReceiveFinish or ClosePostFight. Follow-ups
    /// are inserted at index 1 so they run right after. Nothing runs once gameOver is set.
    /// </summary>
    public void DoEvent() {
        if (gameOver) {
            return;
        }
        SimpleStoryEvent storyEvent = eventList[0];

        switch (storyEvent.defaultEvent) {

            case SimpleStoryEvent.DefaultEvent.None:
                // Starts the event's own quest, and ends the event at once if the quest queued no
                // dialogue.
                questManager.StartQuest(storyEvent.quest);
                if (DialogueQueue.GetInstance().GetDialogueCount() == 0) {
                    this.FinishEvent();
                }
                break;
            case SimpleStoryEvent.DefaultEvent.NextDay:
                questManager.CheckQuestTrigger(SDQuestTrigger.TriggerEvent.NextDayDialogues);
            if (DialogueQueue.GetInstance().GetDialogueCount() == 0) {
                this.FinishEvent();
            }
                break;
            case SimpleStoryEvent.DefaultEvent.CampDefense:
                bool hasDialogue = false;
                // The rolled state becomes the shared defenseState for the later execution, report
                // and extra events. States 1 and 2 insert CampDefenseExecution, so the fight
                // follows the warning dialogue. States 5 and 6 only show the dialogue, and states
                // 0, 3 and 4 end the event at once.
                defenseState = eventList[0].stateStorage;
                if (defenseState == 1) {
                    eventList.Insert(1, new SimpleStoryEvent() { defaultEvent = SimpleStoryEvent.DefaultEvent.CampDefenseExecution });
                    GuiPopup.ShowPopup(PopupType.Icon, "Camp_Zombies");
                    reportState = 0;
                    DialogueQueue.GetInstance().AddDialogue("Camp_Zombies_Fight");
                    hasDialogue = true;
                } else if (defenseState == 2) {
                    eventList.Insert(1, new SimpleStoryEvent() { defaultEvent = SimpleStoryEvent.DefaultEvent.CampDefenseExecution });
                    GuiPopup.ShowPopup(PopupType.Icon, "Camp_Punks");
                    reportState = 0;
                    DialogueQueue.GetInstance().AddDialogue("Camp_Punks_Fight");
                    hasDialogue = true;
                } else if (defenseState == 5) {
                    GuiPopup.ShowPopup(PopupType.Icon, "Camp_Zombies");
                    reportState = 0;
                    DialogueQueue.GetInstance().AddDialogue("Camp_Zombies_Fight");
                    hasDialogue = true;
                } else if (defenseState == 6) {
                    GuiPopup.ShowPopup(PopupType.Icon, "Camp_Punks");
                    reportState = 0;
                    DialogueQueue.GetInstance().AddDialogue("Camp_Punks_Fight");
                    hasDialogue = true;
                }

                if (!hasDialogue) {
                    this.FinishEvent();
                }
                break;
            case SimpleStoryEvent.DefaultEvent.CampDefenseExecution:
                // Guard count taken before the fight, which the report later compares against the
                // dead.
                defenders = partyManager.GetCampGuards().Count;

                switch (defenseState) {
                    case 0:
                        break;
                    case 1:
                        int zombie = partyManager.GetThreatLevel(Race.Zombie);
                        // Fight level from threat: above 40 gives 2, above 70 gives 3, otherwise
                        // 1. Threat 55 fights at level 2; threat 40 fights at level 1.
                        int lvl = 1;

                        if (zombie > 40) {
                            lvl = 2;
                        }
                        if (zombie > 70) {
                            lvl = 3;
                        }
                        // Starts the camp dungeon and defense combat, closes menu and book and
                        // lifts the dialogue block. This event stays active until ClosePostFight
                        // finishes it.
                        adventureManager.StartDungeon(campDungeonPrefab, true);
                        adventureManager.StartDefenseCombat(campDefensePrefab, lvl, DefenseCombat.DefenseType.CampZombie, false);
                        GuiIngameMenu.CloseMainMenu();
                        DialogueExtraBlocker.GetInstance().SetBlocking(false);
                        Book.state = Book.State.fight;
                        Book.CloseBook();
                        this.adventureManager.Fight();
                        break;
                    case 2:
                        int punk = partyManager.GetThreatLevel(Race.Punk);
                        int lvl2 = 1;

                        if (punk > 40) {
                            lvl2 = 2;
                        }
                        if (punk > 70) {
                            lvl2 = 3;
                        }
                        adventureManager.StartDungeon(campDungeonPrefab, true);
                        adventureManager.StartDefenseCombat(campDefensePrefab, lvl2, DefenseCombat.DefenseType.CampPunks, false);
                        GuiIngameMenu.CloseMainMenu();
                        DialogueExtraBlocker.GetInstance().SetBlocking(false);
                        Book.state = Book.State.fight;
                        Book.CloseBook();
                        this.adventureManager.Fight();
                        break;
                    case 3:
                        break;
                    default:
                        break;
                }
                break;
            case SimpleStoryEvent.DefaultEvent.DefenseReport:
                // Reports the night's outcome for defenseState. The state-0 report ends at once;
                // all others queue a dialogue and stay active.
                switch (defenseState) {
                    case 0:
                        this.FinishEvent();
                        break;
                    case 1: {
                        // Dead defenders from the fight: none gives reportState 1, fewer than
                        // defenders gives 2. Otherwise a victim is chosen, CampDefenseExtra
                        // inserted and reportState set to 3, so that victim dies as well. With 3
                        // defenders, 1 dead gives 2 and 3 dead give 3.
                        int dead = this.GetTheDead(DeathSituation.DefenseCombat).Length;
                        if (dead == 0) {
                            this.reportState = 1;
                            DialogueQueue.GetInstance().AddDialogue("Camp_Zombies_Fight");
                        } else if (dead > 0 && dead < this.defenders) {
                            this.reportState = 2;
                            DialogueQueue.GetInstance().AddDialogue("Camp_Zombies_Fight");
                        } else {
                            victim = this.GetBestVictim();
                            eventList.Insert(1, new SimpleStoryEvent() { defaultEvent = SimpleStoryEvent.DefaultEvent.CampDefenseExtra });
                            // SpecString carries the victim's ID into the dialogue. For the main
                            // character, the name of actor 0 is used instead.
                            DialogueQueue.GetInstance().SpecString = victim.mCombatantID;
                            if (victim.MainCharacter) {
                                DialogueQueue.GetInstance().SpecString = DialogueManager.MasterDatabase.actors[0].Name;
                            }
                            this.reportState = 3;
                            DialogueQueue.GetInstance().AddDialogue("Camp_Zombies_Fight");
                        }
                    }
                       break;
                    case 2: {
                        int dead = this.GetTheDead(DeathSituation.DefenseCombat).Length;
                        if (dead == 0) {
                            this.reportState = 1;
                            DialogueQueue.GetInstance().AddDialogue("Camp_Punks_Fight");
                        } else if (dead > 0 && dead < this.defenders) {
                            this.reportState = 2;
                            DialogueQueue.GetInstance().AddDialogue("Camp_Punks_Fight");
                        } else {
                            victim = this.GetBestVictim();
                            eventList.Insert(1, new SimpleStoryEvent() { defaultEvent = SimpleStoryEvent.DefaultEvent.CampDefenseExtra });
                            DialogueQueue.GetInstance().SpecString = victim.mCombatantID;
                            if (victim.MainCharacter) {
                                DialogueQueue.GetInstance().SpecString = DialogueManager.MasterDatabase.actors[0].Name;
                            }
                            this.reportState = 3;
                            DialogueQueue.GetInstance().AddDialogue("Camp_Punks_Fight");
                        }
                    }
                        break;
                    case 3:
                        // The state-3 loss depends on the guards. No guard: a quarter of each
                        // resource is lost, rounded up, so 10 mats lose 3. Any guard above job
                        // level 1: nothing is lost (reportState 4). One guard: a tenth is lost and
                        // that guard is hurt in CampDefenseExtra. Two guards: a tenth is lost.
                        // Three guards: nothing is lost.
                        int guardCount = this.partyManager.GetCampGuards().Count;
                        int betterGuardCount = 0;
                        foreach (Combatant c in this.partyManager.GetCampGuards()) {
                            if (c.job.lvl > 1) {
                                betterGuardCount++;
                            }
                        }

                        if (guardCount == 0) {
                            int mats = Mathf.CeilToInt(this.partyManager.GetRessource(Ressource.Mats) / 4f);
                            int food = Mathf.CeilToInt(this.partyManager.GetRessource(Ressource.Food) / 4f);
                            int tools = Mathf.CeilToInt(this.partyManager.GetRessource(Ressource.Tools) / 4f);
                            // Numbers passes the lost amounts, in the order mats, food, tools, to
                            // the dialogue.
                            DialogueQueue.GetInstance().Numbers = new int[] { mats, food, tools };
                            this.partyManager.UpdateRessource(Ressource.Mats, -mats);
                            this.partyManager.UpdateRessource(Ressource.Food, -food);
                            this.partyManager.UpdateRessource(Ressource.Tools, -tools);
                            this.reportState = 0;
                            DialogueQueue.GetInstance().AddDialogue("Camp_Smuggler");
                            GuiPopup.ShowPopup(PopupType.Icon, "Camp_Smuggler");
                        } else if (betterGuardCount >= 1) {
                            this.reportState = 4;
                            DialogueQueue.GetInstance().AddDialogue("Camp_Smuggler");
                            GuiPopup.ShowPopup(PopupType.Icon, "Camp_Smuggler");
                        } else if (guardCount == 1) {
                            int mats = Mathf.CeilToInt(this.partyManager.GetRessource(Ressource.Mats) / 10f);
                            int food = Mathf.CeilToInt(this.partyManager.GetRessource(Ressource.Food) / 10f);
                            int tools = Mathf.CeilToInt(this.partyManager.GetRessource(Ressource.Tools) / 10f);
                            DialogueQueue.GetInstance().Numbers = new int[] { mats, food, tools };
                            this.partyManager.UpdateRessource(Ressource.Mats, -mats);
                            this.partyManager.UpdateRessource(Ressource.Food, -food);
                            this.partyManager.UpdateRessource(Ressource.Tools, -tools);
                            victim = this.partyManager.GetCampGuards()[0];
                            DialogueQueue.GetInstance().SpecString = victim.mCombatantID;
                            if (victim.MainCharacter) {
                                DialogueQueue.GetInstance().SpecString = DialogueManager.MasterDatabase.actors[0].Name;
                            }
                            eventList.Insert(1, new SimpleStoryEvent() { defaultEvent = SimpleStoryEvent.DefaultEvent.CampDefenseExtra });
                            this.reportState = 1;
                            DialogueQueue.GetInstance().AddDialogue("Camp_Smuggler");
                            GuiPopup.ShowPopup(PopupType.Icon, "Camp_Smuggler");
                        } else if (guardCount == 2) {
                            int mats = Mathf.CeilToInt(this.partyManager.GetRessource(Ressource.Mats) / 10f);
                            int food = Mathf.CeilToInt(this.partyManager.GetRessource(Ressource.Food) / 10f);
                            int tools = Mathf.CeilToInt(this.partyManager.GetRessource(Ressource.Tools) / 10f);
                            DialogueQueue.GetInstance().Numbers = new int[] { mats, food, tools };
                            this.partyManager.UpdateRessource(Ressource.Mats, -mats);
                            this.partyManager.UpdateRessource(Ressource.Food, -food);
                            this.partyManager.UpdateRessource(Ressource.Tools, -tools);
                            this.reportState = 2;
                            DialogueQueue.GetInstance().AddDialogue("Camp_Smuggler");
                            GuiPopup.ShowPopup(PopupType.Icon, "Camp_Smuggler");
                        } else if (guardCount == 3) {
                            this.reportState = 3;
                            DialogueQueue.GetInstance().AddDialogue("Camp_Smuggler");
                            GuiPopup.ShowPopup(PopupType.Icon, "Camp_Smuggler");
                        }
                        break;
                    case 4:
                        // Best guards have job level above 2; better guards above 1, best ones
                        // included. Any best guard, or three better guards, means no loss. Two
                        // better guards lose a tenth. One better guard loses a tenth and the first
                        // guard is hurt. None loses a quarter and the preselected victim is hurt
                        // (reportState 0). Guards at levels 2, 3 and 1 count better 2 and best 1,
                        // so reportState is 4.
                        int guards = this.partyManager.GetCampGuards().Count;
                        int betterGuards = 0;
                        int bestGuards = 0;
                        foreach (Combatant c in this.partyManager.GetCampGuards()) {
                            if (c.job.lvl > 1) {
                                betterGuards++;
                            }
                            if (c.job.lvl > 2) {
                                bestGuards++;
                            }
                        }

                        Debug.Log("guards: " + guards + " better: " + betterGuards + " best: " + bestGuards);

                        if (bestGuards >= 1) {
                            this.reportState = 4;
                            DialogueQueue.GetInstance().AddDialogue("Camp_Punks");
                            GuiPopup.ShowPopup(PopupType.Icon, "Camp_Punks");
                        } else if (betterGuards == 3) {
                            this.reportState = 3;
                            DialogueQueue.GetInstance().AddDialogue("Camp_Punks");
                            GuiPopup.ShowPopup(PopupType.Icon, "Camp_Punks");
                        } else if (betterGuards == 2) {
                            int mats = Mathf.CeilToInt(this.partyManager.GetRessource(Ressource.Mats) / 10f);
                            int food = Mathf.CeilToInt(this.partyManager.GetRessource(Ressource.Food) / 10f);
                            int tools = Mathf.CeilToInt(this.partyManager.GetRessource(Ressource.Tools) / 10f);
                            DialogueQueue.GetInstance().Numbers = new int[] { mats, food, tools };
                            this.partyManager.UpdateRessource(Ressource.Mats, -mats);
                            this.partyManager.UpdateRessource(Ressource.Food, -food);
                            this.partyManager.UpdateRessource(Ressource.Tools, -tools);
                            this.reportState = 2;
                            DialogueQueue.GetInstance().AddDialogue("Camp_Punks");
                            GuiPopup.ShowPopup(PopupType.Icon, "Camp_Punks");
                        } else if (betterGuards == 1) {
                            int mats = Mathf.CeilToInt(this.partyManager.GetRessource(Ressource.Mats) / 10f);
                            int food = Mathf.CeilToInt(this.partyManager.GetRessource(Ressource.Food) / 10f);
                            int tools = Mathf.CeilToInt(this.partyManager.GetRessource(Ressource.Tools) / 10f);
                            DialogueQueue.GetInstance().Numbers = new int[] { mats, food, tools };
                            this.partyManager.UpdateRessource(Ressource.Mats, -mats);
                            this.partyManager.UpdateRessource(Ressource.Food, -food);
                            this.partyManager.UpdateRessource(Ressource.Tools, -tools);
                            victim = this.partyManager.GetCampGuards()[0];
                            DialogueQueue.GetInstance().SpecString = victim.mCombatantID;
                            if (victim.MainCharacter) {
                                DialogueQueue.GetInstance().SpecString = DialogueManager.MasterDatabase.actors[0].Name;
                            }
                            eventList.Insert(1,
                                new SimpleStoryEvent() { defaultEvent = SimpleStoryEvent.DefaultEvent.CampDefenseExtra });
                            this.reportState = 1;
                            DialogueQueue.GetInstance().AddDialogue("Camp_Punks");
                            GuiPopup.ShowPopup(PopupType.Icon, "Camp_Punks");
                        } else if (betterGuards == 0) {
                            int mats = Mathf.CeilToInt(this.partyManager.GetRessource(Ressource.Mats) / 4f);
                            int food = Mathf.CeilToInt(this.partyManager.GetRessource(Ressource.Food) / 4f);
                            int tools = Mathf.CeilToInt(this.partyManager.GetRessource(Ressource.Tools) / 4f);
                            DialogueQueue.GetInstance().Numbers = new int[] { mats, food, tools };
                            this.partyManager.UpdateRessource(Ressource.Mats, -mats);
                            this.partyManager.UpdateRessource(Ressource.Food, -food);
                            this.partyManager.UpdateRessource(Ressource.Tools, -tools);
                            victim = this.GetBestVictim(storyEvent.extraStorage);
                            DialogueQueue.GetInstance().SpecString = victim.mCombatantID;
                            if (victim.MainCharacter) {
                                DialogueQueue.GetInstance().SpecString = DialogueManager.MasterDatabase.actors[0].Name;
                            }
                            eventList.Insert(1,
                                new SimpleStoryEvent() { defaultEvent = SimpleStoryEvent.DefaultEvent.CampDefenseExtra });
                            this.reportState = 0;
                            DialogueQueue.GetInstance().AddDialogue("Camp_Punks");
                            GuiPopup.ShowPopup(PopupType.Icon, "Camp_Punks");
                        }

                        break;
                    case 5:
                        // Attacks without guards: the preselected victim dies in CampDefenseExtra
                        // through reportState 4.
                        victim = this.GetBestVictim(storyEvent.extraStorage);
                        Debug.Log("Victim Choosen: " + victim);
                        eventList.Insert(1, new SimpleStoryEvent() { defaultEvent = SimpleStoryEvent.DefaultEvent.CampDefenseExtra });
                        DialogueQueue.GetInstance().SpecString = victim.mCombatantID;
                        if (victim.MainCharacter) {
                            DialogueQueue.GetInstance().SpecString = DialogueManager.MasterDatabase.actors[0].Name;
                        }
                        this.reportState = 4;
                        GuiPopup.ShowPopup(PopupType.Icon, "Camp_Zombies");
                        DialogueQueue.GetInstance().AddDialogue("Camp_Zombies_Fight");
                        break;
                    case 6:
                        victim = this.GetBestVictim(storyEvent.extraStorage);
                        eventList.Insert(1, new SimpleStoryEvent() { defaultEvent = SimpleStoryEvent.DefaultEvent.CampDefenseExtra });
                        DialogueQueue.GetInstance().SpecString = victim.mCombatantID;
                        if (victim.MainCharacter) {
                            DialogueQueue.GetInstance().SpecString = DialogueManager.MasterDatabase.actors[0].Name;
                        }
                        this.reportState = 4;
                        GuiPopup.ShowPopup(PopupType.Icon, "Camp_Punks");
                        DialogueQueue.GetInstance().AddDialogue("Camp_Punks_Fight");
                        break;
                    default:
                        break;
                }
                // After every report, each combatant's job is removed with RemoveJob(true) and all
                // quests are rechecked.
                foreach (Combatant c in partyManager.GetCombatants()) {
                    c.RemoveJob(true);
                }
                questManager.CheckAll();
                break;
            case SimpleStoryEvent.DefaultEvent.DayReport:
                // Nothing from day 41 on. Otherwise shows the peaceful dialogue and heals each
                // combatant by 20.
                if (day >= 41) {
                    this.FinishEvent();
                    return;
                }
                GuiPopup.ShowPopup(PopupType.Icon, "Camp_NothingHappens", "",null,true);
                DialogueQueue.GetInstance().AddDialogue("Camp_Peaceful");
                foreach (Combatant c in partyManager.combatants)
                {
                    c.HealCurrentHP(20);
                }
                AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.heal));
                break;
            case SimpleStoryEvent.DefaultEvent.CampDefenseExtra:
                // Applies the outcome chosen in DefenseReport, then ends itself. Death with a
                // DefenseCombat report follows for states 1 and 2 with reportState 3, and for
                // states 5 and 6 with reportState 4. Damage of a quarter of max HP follows for
                // state 3 with reportState 1, and for state 4 with reportState 0 or 1.
                Debug.Log("defenseState="+defenseState+" and victim="+victim);
                switch (defenseState) {
                    case 0:
                        break;
                    case 1:
                        if (reportState == 3) {
                            if (victim != null) {
                                ((ZombieCombatant) victim).death = new DeathReport(DeathSituation.DefenseCombat, day);
                                partyManager.CombatantDied(victim);
                            }
                        }
                        break;
                    case 2:
                        if (reportState == 3) {
                            if (victim != null) {
                                ((ZombieCombatant) victim).death = new DeathReport(DeathSituation.DefenseCombat, day);
                                partyManager.CombatantDied(victim);
                            }
                        }
                        break;
                    case 3:
                        if (reportState == 1) {
                            if (victim != null) {
                                victim.DealDmgToCurrentHP(new Damage(victim.CalculateMaxHP() / 4f, 0));
                            }
                        }
                        break;
                    case 4:
                        if (reportState == 0) {
                            if (victim != null) {
                                victim.DealDmgToCurrentHP(new Damage(victim.CalculateMaxHP() / 4f, 0));
                            }
                        }
                        else if (reportState == 1) {
                            if (victim != null) {
                                victim.DealDmgToCurrentHP(new Damage(victim.CalculateMaxHP() / 4f, 0));
                            }
                        }
                        break;
                    case 5:
                        if (reportState == 4) {
                            if (victim != null) {
                                ((ZombieCombatant) victim).death = new DeathReport(DeathSituation.DefenseCombat, day);
                                partyManager.CombatantDied(victim);
                            }
                        }
                        break;
                    case 6:
                        if (reportState == 4) {
                            if (victim != null) {
                                ((ZombieCombatant) victim).death = new DeathReport(DeathSituation.DefenseCombat, day);
                                partyManager.CombatantDied(victim);
                            }
                        }
                        break;

                    default:
                        break;
                }
                questManager.CheckAll();
                this.FinishEvent();
                break;
            case SimpleStoryEvent.DefaultEvent.DeadReport:
                // Queues one Death_ dialogue per ID in rawDeathList; with no deaths the event ends
                // at once.
                if (rawDeathList.Count > 0) {
                    foreach (String dead in rawDeathList) {
                        DialogueQueue.GetInstance().AddDialogue("Death_" + dead);
                    }
                } else {
                    this.FinishEvent(true);
                }

                break;
            case SimpleStoryEvent.DefaultEvent.StarvedReport:
                // Starvation deaths go into deathList, and FinishDeath(false) clears
                // deathReportActive without removing anything. UpdateNextEvent then shows the
                // first death screen in the next frame. Each FinishDeath() removes one entry, and
                // once deathList is empty UpdateNextEvent finishes this event.
                if (this.GetTheDead(DeathSituation.Starvation).Length > 0) {
                    deathList.AddRange(this.GetTheDead(DeathSituation.Starvation));
                    this.FinishDeath(false);
                    
                } else {
                    this.FinishEvent();
                }

                
                break;
            case SimpleStoryEvent.DefaultEvent.Warnings:
                bool doDialogue = false;
                // All four warning variables are cleared first, so the CampWarning dialogue sees
                // at most one of them set. The order of checks is: food (food at most the number
                // of combatants, such as 3 food for 3 people), then fewer than 2 combatants,
                // zombie threat of 20 or more, punk threat of 20 or more. The food warning has no
                // flag and repeats whenever its condition holds.
                LuaManager.GetInstance().SetPlayerKnows("FoodWarning", false);
                LuaManager.GetInstance().SetPlayerKnows("SurviviorWarning", false);
                LuaManager.GetInstance().SetPlayerKnows("ZombieWarning", false);
                LuaManager.GetInstance().SetPlayerKnows("PunkWarning", false);

                if (partyManager.GetThreatLevel(Race.Zombie) <= 20) {
                    this.zombieWarning = false;
                }


                if (partyManager.GetThreatLevel(Race.Punk) <= 20) {
                    this.punkWarning = false;
                }

                if (partyManager.GetCombatants().Count >= 2) {
                    this.survivorWarning = false;
                }

                if (partyManager.GetRessource(Ressource.Food) <= partyManager.GetCombatants().Count) {
                    LuaManager.GetInstance().SetPlayerKnows("FoodWarning", true);
                    doDialogue = true;
                } else if (partyManager.GetCombatants().Count < 2 && !this.survivorWarning) {
                    LuaManager.GetInstance().SetPlayerKnows("SurviviorWarning", true);
                    this.survivorWarning = true;
                    doDialogue = true;
                } else if (partyManager.GetThreatLevel(Race.Zombie) >= 20 && !this.zombieWarning) {
                    LuaManager.GetInstance().SetPlayerKnows("ZombieWarning", true);
                    this.zombieWarning = true;
                    doDialogue = true;
                } else if (partyManager.GetThreatLevel(Race.Punk) >= 20 && !this.punkWarning) {
                    LuaManager.GetInstance().SetPlayerKnows("PunkWarning", true);
                    this.punkWarning = true;
                    doDialogue = true;
                }
                if (doDialogue) {
                    DialogueManager.Instance.GetComponent<DialogueQueue>().AddDialogue("CampWarning");
                    GuiPopup.ShowPopup(PopupType.Icon, "Camp_Sheriff", "", null, true);
                } else {
                    this.FinishEvent();
                }

                break;

            case SimpleStoryEvent.DefaultEvent.SorrowDialogues:
                // Queues one Sorrow_ dialogue per ID in rawDeathList; with no deaths the event
                // ends at once.
                if (rawDeathList.Count > 0) {
                    foreach (String dead in rawDeathList) {
                        DialogueQueue.GetInstance().AddDialogue("Sorrow_" + dead);
                    }
                } else {
                    this.FinishEvent(true);
                }

                break;

            case SimpleStoryEvent.DefaultEvent.ResourceReport:
                // Passes eight daily stats to the ResourceReport dialogue in this order: looted
                // food, looted mats, looted tools, crafted items, hunted food, used food, used
                // mats, used utensils. The daily stats are then reset.
                DialogueQueue.GetInstance().Numbers = new int[] { Stats.GetDaylyStat(Parameter.Loot_Food), Stats.GetDaylyStat(Parameter.Loot_Materials), Stats.GetDaylyStat(Parameter.Loot_Tools), Stats.GetDaylyStat(Parameter.Crafted_Items), Stats.GetDaylyStat(Parameter.Hunted_Food),Stats.GetDaylyStat(Parameter.Used_Food),Stats.GetDaylyStat(Parameter.Used_Mats),Stats.GetDaylyStat(Parameter.Used_Utensil) };
                GuiPopup.ShowPopup(PopupType.Icon, "Camp_Survivors", "", null, true);
                DialogueQueue.GetInstance().AddDialogue("ResourceReport");
                Stats.ResetDaylyStat();
                break;
            case SimpleStoryEvent.DefaultEvent.FailedQuests:
                // Quest check in failed-quest mode; the event ends at once if it queued no
                // dialogue.
                questManager.CheckAll(null, true);
                if (DialogueQueue.GetInstance().GetDialogueCount() == 0) {
                    this.FinishEvent();
                }
                break;
            case SimpleStoryEvent.DefaultEvent.WeaponCraftingQuest:
                // Activates the quest generated in PrepareEvent, and ends the event at once if
                // that queued no dialogue.
                questManager.ActivateQuest(storyEvent.questStorage);
                if (DialogueQueue.GetInstance().GetDialogueCount() == 0) {
                    this.FinishEvent();
                }
                break;
            case SimpleStoryEvent.DefaultEvent.ArmorCraftingQuest:
                questManager.ActivateQuest(storyEvent.questStorage);
                if (DialogueQueue.GetInstance().GetDialogueCount() == 0) {
                    this.FinishEvent();
                }
                break;
            case SimpleStoryEvent.DefaultEvent.ZombieKillQuest:
                questManager.ActivateQuest(storyEvent.questStorage);
                if (DialogueQueue.GetInstance().GetDialogueCount() == 0) {
                    this.FinishEvent();
                }
                break;
            case SimpleStoryEvent.DefaultEvent.SellItemQuest:
                questManager.ActivateQuest(storyEvent.questStorage);
                if (DialogueQueue.GetInstance().GetDialogueCount() == 0) {
                    this.FinishEvent();
                }
                break;
            case SimpleStoryEvent.DefaultEvent.PunkKillQuest:
                questManager.ActivateQuest(storyEvent.questStorage);
                if (DialogueQueue.GetInstance().GetDialogueCount() == 0) {
                    this.FinishEvent();
                }
                break;
            case SimpleStoryEvent.DefaultEvent.ConsequenceQuests:
                // Quest check for the Consequence group; the event ends at once if it queued no
                // dialogue.
                questManager.CheckAll("Consequence");
                if (DialogueQueue.GetInstance().GetDialogueCount() == 0) {
                    this.FinishEvent();
                }
                break;
            case SimpleStoryEvent.DefaultEvent.CampEvents:
                bool doMore = false;
                // A non-dummy camp event is started and this event stays active until FinishEvent
                // is called; a dummy ends at once.
                if (!storyEvent.eventStorage.dummy) {
                    storyEvent.eventStorage.Start();

                    doMore = true;
                } else {
                    this.FinishEvent();
                }

                break;
            default:
                Debug.Log("Da lief was falsch!");
                break;
        }
    }

    /// <summary>
    /// A preSelected index inside combatants picks that combatant directly. Otherwise a random
    /// combatant outside the party is chosen. If there is none, a random party member other than
    /// party[0] is chosen, and party[0] only when it is alone. With combatants {P0, P1, C1, C2},
    /// party {P0, P1} and preSelected -1, the result is C1 or C2.
    /// </summary>
    private Combatant GetBestVictim(int preSelected=-1) {
        Combatant result = null;
        List<Combatant> tmp = new List<Combatant>();
        tmp.AddRange(partyManager.combatants);
        tmp.RemoveAll(n=>partyManager.party.Contains(n));
        if (preSelected >= 0 && preSelected < partyManager.combatants.Count) {
            result = partyManager.combatants[preSelected];
        } else if (tmp.Count > 0) {
            result = tmp[UnityEngine.Random.Range(0, tmp.Count)];
        } else {
            tmp.AddRange(partyManager.party);
            tmp.Remove(partyManager.party[0]);
            if (tmp.Count > 0) {
                result = tmp[UnityEngine.Random.Range(0, tmp.Count)];
            } else {
                result = partyManager.party[0];
            }
        }
        return result;
    }

    /// <summary>
    /// Looks up deathList[0] among the dead by ID and shows its death screen. It sets the Lua
    /// trigger for the death source and queues the DeathReport dialogue with the ID in SpecString.
    /// The entry stays in deathList until FinishDeath removes it.
    /// </summary>
    private void DoDeath() {
        string dead = deathList[0];

        ZombieCombatant zdeath = null;
        foreach(Combatant c in partyManager.GetDeadGuys()){
            if(c.mCombatantID == dead){
                zdeath = (ZombieCombatant)c;
                break;
            }
        }
        DeathScreen.ShowDeathOf(zdeath, true);
        if(zdeath.death.source == DeathSituation.DefenseCombat){
            Lua.Run ("Trigger[\"Death_Defense\"] = true");
        } else if(zdeath.death.source == DeathSituation.Adventure){
            Lua.Run ("Trigger[\"Death_Adventure\"] = true");
        } else if(zdeath.death.source == DeathSituation.Starvation){
            Lua.Run ("Trigger[\"Death_Starvation\"] = true");
        }
        DialogueQueue.GetInstance().SpecString = zdeath.mCombatantID;
        DialogueQueue.GetInstance().AddDialogue("DeathReport");

        Debug.Log("Person: " + zdeath + " ist gestorben. Wir blenden nun sein Porträt ein...");
    }

    /// <summary>
    /// Markiert das aktuelle DeathEvent als abgeschlossen und bestimmt das nächste
    /// wird vom Totenscreen aufgerufen
    /// </summary>
    public void FinishDeath(bool remove=true){
		deathReportActive = false;
        if (remove) {
            deathList.RemoveAt(0);
        }
	}

    /// <summary>
    /// Abandons the event queue. It empties the queue, sets eventActive false and counter to 0,
    /// hides popups, ends eventing, lifts the dialogue block and forgets the recorded deaths;
    /// deathList is left as it is.
    /// </summary>
    public void ClearEvents()
    {
        eventList.Clear();
        eventActive = false;
        GuiPopup.HidePopup(true);
        counter = 0;
        this.eventing = false;
        DialogueExtraBlocker.GetInstance().SetBlocking(false);
        rawDeathList.Clear();
    }
    /// <summary>
    /// Markiert das aktuelle Event als abgeschlossen
    /// </summary>
    public void FinishEvent(bool remove=true){
        if (this.eventList.Count == 0) {
            DialogueExtraBlocker.GetInstance().SetBlocking(false);
            // On day 2, on simulated Android, the vote popup appears; the end-of-queue path below
            // checks the same condition.
            if (this.day == 2 && PlatformSimulator.Instance.SimulateAndroid()) {
                Votes.ShowVotePopup();
            }
            return;
        }
        eventActive = false;
        counter = 20;

        // Hides the popup after DefenseReports in states 0, 3, 4, 5 or 6, and after CampDefense
        // events that scheduled a fight (states 1 and 2); other events keep it.
        if (eventList[0].defaultEvent == SimpleStoryEvent.DefaultEvent.DefenseReport && (defenseState == 0 || defenseState > 2)
            ||
            eventList[0].defaultEvent == SimpleStoryEvent.DefaultEvent.CampDefense && defenseState>0 && defenseState<3) {
            GuiPopup.HidePopup(true);
        }

        if (remove) {eventList.RemoveAt(0);}
        if (eventList.Count > 0) {
        }
        else {
            DialogueExtraBlocker.GetInstance().SetBlocking(false);
            rawDeathList.Clear();
            this.RemoveDoubleCharacters();
            this.questManager.UpdateQuestDatabase();
            if (this.day == 2 && PlatformSimulator.Instance.SimulateAndroid()) {
                Votes.ShowVotePopup();
            }
        }
    }

    /// <summary>
    /// Finish signal for the current step. It finishes the head event only while eventing is true,
    /// the queue is non-empty and an event is active. During a camp zombie or punk defense dungeon
    /// it does nothing, so ClosePostFight finishes that event.
    /// </summary>
    public void ReceiveFinish() {
        if (this.eventing) {
            if (eventList.Count > 0 && eventActive) {
                if (adventureManager.currentDungeon!=null && adventureManager.currentDungeon.isDefenseDungeon)
                {
                    if (adventureManager.defenseCombat.type == DefenseCombat.DefenseType.CampZombie ||
                        adventureManager.defenseCombat.type == DefenseCombat.DefenseType.CampPunks)
                    {

                    }
                    else
                    {
                        this.FinishEvent();
                    }
                }
                else
                {
                    this.FinishEvent();
                }
            }
        }
    }

    /// <summary>
    /// Writes the slot file first. Only if that succeeds and a game is running does it write the
    /// backup for the day's parity, so a slot write that throws leaves the last backup as it was.
    /// Nothing is written once an exception has been logged.
    /// </summary>
    public void Save() {
        if (ZombieManager.exception) {
            return;
        }
        bool success = true;
        try {
            this.SaveInternal("Save" + this.saveGame, gameOver);
        } catch (Exception e) {
            success = false;
            Debug.LogError("Error on saving!\n" + e.InnerException + "\n" + e.StackTrace);
        }

        if (success) {
            if(this.ingame)
                this.SaveInternal("Backup" + Day % 2, gameOver);
        }
    }

    /// <summary>
    /// Copies achievements and stats into Progress and lets the camp prepare before writing. On
    /// game over, the container keeps only Progress, the player name and the time, with day 0,
    /// empty event and death lists and the game-over flag true.
    /// </summary>
    private void SaveInternal(string filename, bool gameOver) {
        if (Progress.Instance != null) {
            Progress.Instance.achieved = Achievements.SaveAchieved();
            Progress.Instance.stats = Stats.SaveStats();
        }

        partyManager.PrepareSave();
        SaveContainer writeC;

        if (gameOver) {
            writeC = new SaveContainer(0, null,null,null, false,0,
                playerName, DateTime.Now,
                new List<SimpleStoryEvent>(), Progress.Instance,
                null,true, new List<string>());
        } else {
            writeC = new SaveContainer(day, partyManager, questManager, adventureManager.Save(), tutorial,
                    shopUpdate,
                    playerName, DateTime.Now,
                    eventList, Progress.Instance,
                    LuaManager.GetInstance().Save(), false, rawDeathList);
        }
        SaveLoadXML.Save(writeC, filename);
    }

    /// <summary>
    /// Returns false and changes nothing if the file is missing. Otherwise Progress, the name,
    /// achievements and stats are restored. With loadNewSavedGame a fresh game starts on top of
    /// them; otherwise camp, quests, day, flags, events, deaths, stats, Lua state and adventure are
    /// restored and the day change continues through NextDayAfterLoad.
    /// </summary>
    public bool Load(string filename) {
        if (File.Exists (Application.persistentDataPath + "/" + filename + ".xml")) {
            SaveContainer readC;

            SaveLoadXML.Load(filename, out readC);

            Progress.Instance = readC.progress;
            this.playerName = readC.playerName;

            Achievements.Load(readC.progress.achieved);
            Stats.LoadStats(readC.progress.stats);

            if (LoadingScreen.loadNewSavedGame) {
                NewGameStart();
            } else {
                ingame = true;
                partyManager = readC.camp;
                // The loaded camp replaces partyManager first, so the shop update, party resize
                // and after-load steps work on the loaded data.
                partyManager.UpdateShopDatabase();
                partyManager.ResizeParty();
                questManager = readC.quests;
                day = readC.day;
                partyManager.AfterLoad();
                this.tutorial = readC.tutorial;
                this.shopUpdate = readC.shopUpdate;
                DialogueLua.SetVariable("PlayerName", readC.playerName);
                var actor = DialogueManager.MasterDatabase.GetActor(1);
                actor.Name = readC.playerName;
                // Loaded events are appended, so any events already in eventList stay in front of
                // them.
                eventList.AddRange(readC.eventList);
                gameOver = Progress.Instance.dead;
                rawDeathList = readC.rawDeads;
                if (readC.stats != null) {
                    Stats.LoadLocalStats(readC.stats);
                }
                if(readC.daylyStats != null) 
                    Stats.LoadDaylyStats(readC.daylyStats);
                LuaManager.GetInstance().Load(readC.pkContainer);

                adventureManager.Load(readC.adventure);

                NextDayAfterLoad();
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Coroutine that records the death in Progress and overwrites the slot with a game-over save,
    /// but only if the slot file exists. It then waits 2 seconds of scaled time, about 1.77 real
    /// seconds at the normal 1.13, and shows the end screen for gameOverOverride.
    /// </summary>
    public IEnumerator DoGameOver() {
        Progress.Instance.dead = true;
        gameOver = true;
        Progress.Instance.deaths++;

        if (File.Exists(Application.persistentDataPath + "/Save" + saveGame + ".xml")) {
            this.SaveInternal("Save" + saveGame, true);
        }

        yield return new WaitForSeconds(2f);

        GameEnd.ShowEnd(gameOverOverride);
        
        yield return null;
    }

    /// <summary>
    /// Writes the same game-over save but without the delay. HappyEnd and EarlyAccessEnd count as
    /// wins; every other end type counts as a death.
    /// </summary>
    public void DoEAGameOver(GameEnd.EndType type = GameEnd.EndType.EarlyAccessEnd) {
        Progress.Instance.dead = true;
        gameOver = true;
        if (type == GameEnd.EndType.HappyEnd || type == GameEnd.EndType.EarlyAccessEnd) {
            Progress.Instance.wins++;
        } else {
           
            Progress.Instance.deaths++;
        }

        if (File.Exists(Application.persistentDataPath + "/Save" + saveGame + ".xml")) {
            this.SaveInternal("Save" + saveGame, true);
        }
        GameEnd.ShowEnd(type);
    }

 

    /// <summary>
    /// Turns off the post-fight screen and joystick navigation elements, then runs DoGameOver as a
    /// coroutine on this component.
    /// </summary>
    public void GameOver() {
        this.combatManager.showPostfight = false;
        JoystickManager.Instance.EnableNavElements(false,false);
        StartCoroutine(this.DoGameOver());
    }

    /// <summary>
    /// With debug allowed, F7 during a fight toggles the HUD and every combatant model, and
    /// natureStage records the current state. Every frame then advances the event queue.
    /// </summary>
    public void Update() {
        if (GameManager.allowDebug && Input.GetKeyDown(KeyCode.F7) && this.combatManager.FightActive) {
            if (!this.natureStage) {
                DeadAgeCombatHUD.Instance.Visible(false);
                foreach (Combatant c in this.combatManager.combatants) {
                    ((ZombieCombatant) c).GetMyModel.gameObject.SetActive(false);
                }
                this.natureStage = true;
            } else {
                DeadAgeCombatHUD.Instance.Visible(true);
                foreach (Combatant c in this.combatManager.combatants) {
                    ((ZombieCombatant) c).GetMyModel.gameObject.SetActive(true);
                }
                this.natureStage = false;
            }
        }
        this.UpdateNextEvent();
    }

    /// <summary>
    /// Per-frame scheduler. The counter counts down, and at 0, with events waiting and none active,
    /// the head event starts with dialogues blocked. An empty, idle queue ends eventing.
    /// Separately, whenever deathReportActive is false it is set back to true, and either the next
    /// death is shown or, with no deaths left, the current event is finished.
    /// </summary>
    private void UpdateNextEvent() {
        if (this.eventList != null) {
            if (counter > 0) {
                counter--;
            }
            if (eventList.Count > 0) {
                if (!eventActive) {
                    if (this.counter <= 0) {
                        eventActive = true;
                        DialogueExtraBlocker.GetInstance().SetBlocking(true);
                        this.DoEvent();
                    }
                }
            }
            if (this.eventList.Count == 0) {
                if (!eventActive && counter <= 0) {
                    this.eventing = false;
                }
            }
            if (deathList.Count > 0) {
                if (!deathReportActive) {
                    deathReportActive = true;
                    this.DoDeath();
                }
            } else if (deathList.Count < 1) {
                if (!deathReportActive) {
                    deathReportActive = true;
                    this.FinishEvent();
                }
            }
        }
    }

        /// <summary>
        /// Spawns the floating-text prefab at the world origin with the prefab's own rotation and
        /// sets its text.
        /// </summary>
        public void DoAnEventFloater(string text)
        {
            Vector3 position;
            position.x = 0;
            position.y = 0;
            position.z = 0;
	        FloatingEvent floater = Instantiate(eventFloater, position, eventFloater.transform.rotation) as FloatingEvent;
            floater.SetContent(text);
        }

    /// <summary>
    /// On simulated Android with debug allowed, a button toggles debug. With debug on, a panel
    /// shows the title and a time-scale slider from 0 to 2 that writes Time.timeScale every frame.
    /// Buttons give 1000 of each resource plus crafting pieces and consumables, add 5 or 10 days,
    /// or reset achievements.
    /// </summary>
    private void OnGUI() {
        if (PlatformSimulator.Instance.SimulateAndroid()) {
            if (GameManager.allowDebug) {
                if (GUI.Button(new Rect(0, 200, 120, 50), "Debug: " + debug)) {
                    debug = !debug;
                }
            }
        }
        if (debug) {
            GUILayout.BeginArea(new Rect(Screen.width/2-Screen.width/8, 0, Screen.width/4, Screen.height/5));
            GUILayout.BeginVertical("box");
            GUILayout.BeginHorizontal();
            GUILayout.Label("Titel: ");
            GUILayout.Label(TitleManager.gameTitle.ToString());
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.Label("Timescale: ");
            GUILayout.Label(Time.timeScale.ToString());
            GUILayout.EndHorizontal();
            Time.timeScale = GUILayout.HorizontalSlider(Time.timeScale, 0, 2);
            GUILayout.EndVertical();
            GUILayout.EndArea();
        }
        if (debug && GUI.Button(new Rect(20, 350, 140, 30), "Give Ressources")) {
            partyManager.UpdateRessource(Ressource.Food, 1000);
            partyManager.UpdateRessource(Ressource.Mats, 1000);
            partyManager.UpdateRessource(Ressource.Tools, 1000);
            partyManager.AddItem(new SpecialPiece(0, 5));
            partyManager.AddItem(new SpecialPiece(1, 5));
            partyManager.AddItem(new SpecialPiece(2, 5));

            partyManager.AddItem(new AmmoPiece(0, 5));
            partyManager.AddItem(new AmmoPiece(1, 5));
            partyManager.AddItem(new AmmoPiece(2, 5));

            partyManager.AddItem(new GearPiece(0, 5));
            partyManager.AddItem(new GearPiece(1, 5));
            partyManager.AddItem(new GearPiece(2, 5));

            partyManager.AddItem(new WeaponPiece(0, 5));
            partyManager.AddItem(new WeaponPiece(1, 5));
            partyManager.AddItem(new WeaponPiece(2, 5));

            partyManager.AddItem(new TrapMun(1));


            partyManager.AddItem(new Consumable(Consumable.ConsumableType.HP, 1, GuiList.ItemType.consumable));
            partyManager.AddItem(new Consumable(Consumable.ConsumableType.HP, 1, GuiList.ItemType.consumable));
            partyManager.AddItem(new Consumable(Consumable.ConsumableType.HP, 2, GuiList.ItemType.consumable));
            partyManager.AddItem(new Consumable(Consumable.ConsumableType.HP, 3, GuiList.ItemType.consumable));

            partyManager.AddItem(new Snack(10, 3));
            partyManager.AddItem(new Snack(5, 3));

               
        }
        if (debug && GUI.Button(new Rect(20, 390, 140, 30), "Skip 5 days")) {
            // Only the counter changes; no camp calculation, events or save run for the skipped
            // days.
            day += 5;
        }
        if (debug && GUI.Button(new Rect(20, 420, 140, 30), "Skip 10 days")) {
            day += 10;
        }
        if (debug && GUI.Button(new Rect(20, 450, 140, 30), "Reset Achievements")) {
            GameCenterManager.Instance.ResetAchievements();
        }
    }
}
