/*
 * One step of a scripted sequence. When its object is enabled it carries out a configured set of
 * actions (toggle, spawn or destroy objects, pause, click buttons, show text with portrait and
 * audio, set a global variable, block buttons) and reports completion through Finished. OnEnable
 * decides whether the step has any way to finish; if not, it is marked finished at once. RunEvent
 * acts only when its condition holds, and FixedUpdate retries it each physics step until it has
 * run while also counting down timedFinish. Conditions are plain string equality on variable
 * values.
 */
using UnityEngine;

[System.Serializable]
public class SequentialEvent : MonoBehaviour 
{
	//this boolean will only be true if we need to add a description for the event.
	//so, make public in here and private in other script
		public bool foActivate;
		public bool foDeactivate;
		public bool foVActivate;
		public bool foVDeactivate;
		public bool foSpawn;
		public bool foDestroy;
		public bool foGuis;
		public bool foBlockables;
		public bool foButtons;
		
		public bool foDesc = true;

		public bool Finished {
			get {return finished;}
			set {finished = value;}
		}

	
	[SerializeField]
	private SequentialEventManager mySEM;
	private bool finished = false;
	/// <summary>
	/// Number of physics steps before the event finishes on its own. FixedUpdate decrements this
	/// field itself, so after a countdown it stays at 0; below 0 means no timer.
	/// </summary>
	public int timedFinish = -1;
	public SequentialEventManager MySEM {
			get {return mySEM;}
			set {mySEM = value;}
	}

	[SerializeField]
	private bool conditionalEvent = false;
	public bool ConditionalEvent {
			get {return conditionalEvent;}
			set {conditionalEvent = value;}
	}

	[SerializeField]
	private string conditionName;
	public string ConditionName {
			get {return conditionName;}
			set {conditionName = value;}
	}

	[SerializeField]
	private string conditionValue;
	public string ConditionValue {
			get {return conditionValue;}
			set {conditionValue = value;}
	}
	
	[SerializeField]
	private bool skipIfUnmet = false;
	public bool SkipIfUnmet {
			get {return skipIfUnmet;}
			set {skipIfUnmet = value;}
	}


	public GameObject[] activate;
	public GameObject[] deactivate;
	public sdButton[] click;
	[SerializeField]
	private bool timer = false;
	public bool disableWhenFinished = true;
	public bool pauseAndUnpause = false;
	/// <summary>
	/// Set once RunEvent has carried out its actions; while false, FixedUpdate keeps calling
	/// RunEvent.
	/// </summary>
	private bool eventComplete;
	/// <summary>
	/// Starts true, so the timedFinish countdown runs from the first physics step rather than
	/// waiting for StartTimer.
	/// </summary>
	private bool startTimer = true;
	public Collider theButton;
	public string[] vDeactivate;
	[SerializeField]
	private string eventDescription;
	[SerializeField]
	private bool manageObjects = false;

	[SerializeField]
	private int activateSize = 0;

	[SerializeField]
	private int deactivateSize = 0;

	[SerializeField]
	private int vDeactivateSize = 0;

	public bool newEvent = true;

	public int ButtonTriggerSize {
			get {return buttonTriggerSize;}
			set {buttonTriggerSize = value;}
	}

	public TextDisplayList.TextNode Node {
		get { return node; }
		set { node = value; }
	}
	public bool TriggerButtons
	{
		get { return triggerButtons; }
		set { triggerButtons = value; }
	}

	public bool ManageObjects
	{
		get { return manageObjects; }
		set { manageObjects = value; }
	}

	public int ActivateSize
	{
		get { return activateSize; }
		set { activateSize = value; }
	}

	public int DeactivateSize
	{
		get { return deactivateSize; }
		set { deactivateSize = value; }
	}

	public int VDeactivateSize
	{
		get { return vDeactivateSize; }
		set { vDeactivateSize = value; }
		}

	public GameObject[] spawn;
	[SerializeField]
	private bool spawnPrefabs = false;

	[SerializeField]
	private int spawnSize = 0;
	[SerializeField]
	private bool destroyObjects = false;
	[SerializeField]
	private string[] vDestroy;

	[SerializeField]
	private int destroySize = 0;

	[SerializeField]
	private bool displayText = false;

	[SerializeField]
	private bool triggerButtons = false;

	[SerializeField]
	private int buttonTriggerSize = 0;

	[SerializeField]
	private bool setsCondition = false;

	[SerializeField]
	private string setCondition;

	[SerializeField]
	private string setValue;

	public bool SpawnPrefabs
	{
		get { return spawnPrefabs; }
		set { spawnPrefabs = value; }
	}

	public int SpawnSize
	{
		get { return spawnSize; }
		set { spawnSize = value; }
	}

	public bool DestroyObjects
	{
		get { return destroyObjects; }
		set { destroyObjects = value; }
	}

	public string[] VDestroy
	{
		get { return vDestroy; }
		set { vDestroy = value; }
	}

	public int DestroySize
	{
		get { return destroySize; }
		set { destroySize = value; }
	}

	public bool SetsCondition
	{
		get { return setsCondition; }
		set { setsCondition = value; }
	}

	public string SetCondition
	{
		get { return setCondition; }
		set { setCondition = value; }
	}

	public string SetValue
	{
		get { return setValue; }
		set { setValue = value; }
	}

	public int jumpStep = 1;

	[SerializeField]
	private bool externalTrigger = false;

	[SerializeField]
	private string nodeName;

	private AudioSource audio;
	[SerializeField]
	private string audioFile;

	[SerializeField]
	private UILabel targetLabel = null;

	[SerializeField]
	private PortraitEmotes portrait = null;

	[SerializeField]
	private PortraitEmotes.Portraits emote;

	public bool Timer{
		get { return timer; }
		set { timer = value; }
	}

	public bool ExternalTrigger
	{
		get { return externalTrigger; }
		set { externalTrigger = value; }
	}

	public bool DisplayText
	{
		get { return displayText; }
		set { displayText = value; }
	}
	
	public string NodeName
	{
		get { return nodeName; }
		set { nodeName = value; }
	}

	public string AudioFile
	{
		get { return audioFile; }
		set { audioFile = value; }
	}

	public UILabel TargetLabel
	{
		get { return targetLabel; }
		set { targetLabel = value; }
	}

	public PortraitEmotes Portrait
	{
		get { return portrait; }
		set { portrait = value; }
	}

	public PortraitEmotes.Portraits Emote
	{
		get { return emote; }
		set { emote = value; }
	}
	
	[SerializeField]
	private TextDisplayList.TextNode node;

	/// <summary>
	/// A second variable set that RunEvent accepts as an alternative match for the condition; the
	/// retry in FixedUpdate checks only the global variables.
	/// </summary>
	private LocalVariables localConditions;
	[SerializeField]
	private bool manageButtons = false;

	[SerializeField]
	private Transform[] guis = null;

	/// <summary>
	/// RunEvent loops over guis up to guiSize, so it must not exceed the length of guis.
	/// </summary>
	[SerializeField]
	private int guiSize = 0;

	[SerializeField]
	private BlockableButton[] blockables;


	[SerializeField]
	private int blockSize = 0;

	[SerializeField]
	private bool unblockAll = false;

	public bool ManageButtons
	{
		get { return manageButtons; }
		set { manageButtons = value; }
	}

	public Transform[] GUIs
	{
		get { return guis; }
		set { guis = value; }
	}

	public BlockableButton[] Blockables
	{
		get { return blockables; }
		set { blockables = value; }
	}

	public int GUISize
	{
		get { return guiSize; }
		set { guiSize = value; }
	}

	public int BlockSize
	{
		get { return blockSize; }
		set { blockSize = value; }
	}

	public bool UnblockAll
	{
		get { return unblockAll; }
		set { unblockAll = value; }
	}

	public string EventDescription
	{
		get { return eventDescription; }
		set { eventDescription = value; }
	}

	[SerializeField]
	private bool debugBreak = false;

	public bool DebugBreak
	{
		get { return debugBreak; }
		set { debugBreak = value; }
	}

	[SerializeField]
	private bool debugEvent = false;

	public bool DebugEvent
	{
		get { return debugEvent; }
		set { debugEvent = value; }
	}

	private bool externalOnce = false;

	public bool ExternalOnce
	{
		get { return externalOnce; }
		set { externalOnce = value; }
	}

	private GameManager manager;
	public GameManager Manager
	{
		get
		{
			if (manager == null)
			{
				// Looked up once among ManagerSama's children and cached; assigning the property
				// replaces the lookup.
				manager = ManagerSama.GetInstance().GetComponentInChildren<GameManager>();
			}
			return manager;
		}
		set { manager = value; }
		
	}

	public LocalVariables LocalConditions
	{
		get { return localConditions; }
		set { localConditions = value; }
	}

	void Start()
	{
		// The clip is loaded from Resources under Audio/ only for text events with an audio file;
		// an AudioSource is added when the object has none.
		if (displayText && audioFile != string.Empty)
		{
			audio = GetComponent<AudioSource>();
			if (!audio)
			{
				audio = gameObject.AddComponent<AudioSource>() as AudioSource;
			}
			audio.clip = (AudioClip)Resources.Load("Audio/" + audioFile, typeof(AudioClip));
		}
	}

	void OnEnable()
	{
		// When the object carries a CombatAction, the root Combatant's id is stored in the global
		// variable "Up To Bat", here on the ZombieManager's game manager rather than through
		// Manager.
		if (GetComponent<CombatAction>())
		{
			Debug.Log(name + " has a combat action. someone is up to bat!");
			Debug.Log("man: " + Manager, Manager);
			Debug.Log(" - " +  Manager.GetComponent<GlobalVariables>());
			Debug.Log(" - " + transform.root.GetComponent<Combatant>().mCombatantID);
			Debug.Log("And that someone is " + transform.root.GetComponent<Combatant>().mCombatantID);
			Debug.Log("I'm going to tell " + Manager.GetComponent<GlobalVariables>().name + " all about it!");
			ZombieManager.GetInstance().gameManager.GetComponent<GlobalVariables>().SetVariable("Up To Bat", transform.root.GetComponent<Combatant>().mCombatantID);
		}
		// Restarts the manager component on this same object when the assigned manager is set to
		// repeat.
		if (GetComponent<SequentialEventManager>() && MySEM && MySEM.repeating)
		{
			GetComponent<SequentialEventManager>().StartOver();
		}
		//timedFinish is -1 by default. if it's less than 0, then there's no timer.
		//therefore, if a button press is not present, skip this event.
		//the timer variable is deprecated. leave it in for backwards compatiblity.
		if ((timedFinish >= 0 || theButton != null || conditionName != string.Empty || 
			GetComponent<SequentialEventManager>() || externalTrigger) && 
			!(debugEvent && !mySEM.ExecuteDebugEvents))
		{
			RunEvent();
		}
		else
		{
			// With no timer, button, condition name, own manager or external trigger, or for a
			// debug event the manager does not execute, the step counts as done without running
			// any action.
			finished = true;
			eventComplete = true;
		}
	}

	//the fun stuff
	void RunEvent()
	{
		// The button gets an SEventButton, added if missing, that is linked back to this event.
		if (theButton != null)
		{
			if (!theButton.GetComponent<SEventButton>())
			{
				theButton.gameObject.AddComponent<SEventButton>();
			}
			  
			theButton.GetComponent<SEventButton>().MyEvent = this;
		}
		else
		{
			if (timedFinish < 0 && !externalTrigger && !GetComponent<SequentialEventManager>())
				Debug.Log(gameObject.name + " event has no timer, external trigger or finish button!");
		}
		// Actions run only with a Manager and when the event is unconditional, or when the value
		// of conditionName equals conditionValue in the global variables or, failing that, in
		// localConditions.
		if (Manager != null && (!conditionalEvent || Manager.Globals.GetVariable(conditionName) == conditionValue
			|| (localConditions != null && localConditions.GetVariable(conditionName) == conditionValue)))
		{
			if(manageObjects)
			{
				foreach (GameObject obj in activate)
				{
					if (obj != null)
					{
						if (!obj.gameObject.activeSelf)
						{
							obj.gameObject.SetActive(true);
						}
					}
				}
				foreach (GameObject obj in deactivate)
				{
					if (obj != null)
					{
						if(obj.gameObject.activeSelf)
						{
							obj.gameObject.SetActive(false);
						}
					}
				}
				// GameObject.Find returns null for a name with no active object; the exception
				// from SetActive is caught so the remaining names are still processed.
				foreach (string obj in vDeactivate)
				{
					try
					{
						GameObject.Find(obj).SetActive(false);
					}
					catch
					{
						//DISREGARD!
					}
				}
			}

			if(spawnPrefabs)
			{
				foreach (GameObject obj in spawn)
				{
					GameObject.Instantiate(obj);
				}
			}

			// Toggles the pause state; when this unpauses, the fight decision's mPlayerNew flag is
			// set.
			if (pauseAndUnpause)
			{
				Manager.GamePaused = !Manager.GamePaused;
				if (!Manager.GamePaused)
				{
					Manager.GetFightDecision().mPlayerNew = true;
				}
			}

			if(triggerButtons)
			{
				foreach (sdButton sdb in click)
				{
						sdb.ClickMe();
				}
			}

			if (displayText)
			{
                if(targetLabel == null)
                {
                    Debug.LogError(name + " event is trying to display text with no label");
                }
				else if (node == 0)
				{
					targetLabel.text = Localization.Get(nodeName);
				}
				else
				{
					targetLabel.text = GetComponent<TextDisplayList>().DoDisplay(node.ToString());
				}
				if (targetLabel != null)
				{
					targetLabel.gameObject.SetActive(true);
				}
				if (portrait != null)
				{
					portrait.ShowPortrait(emote);
				}
				if (audioFile != string.Empty)
				{
					audio.Play();
				}
			}

			if (destroyObjects)
			{
				foreach (string obj in vDestroy)
				{
					UnityEngine.Object.Destroy(GameObject.Find(obj));
				}
			}

			if (setsCondition)
			{
				Manager.Globals.SetVariable(setCondition, setValue);
			}

			if (manageButtons)
			{
				for (int i = 0; i < guiSize; i++)
				{
					Debug.Log("Checking " + guis[i] + " for blockable buttons");
					LookForBlockables(guis[i]);
				}
			}
			// After all actions, StartTimer and eventComplete mark the step as run, so FixedUpdate
			// will not call RunEvent again.
			StartTimer();
			eventComplete = true;
		}
		else if (skipIfUnmet)
		{
			finished = true;
		}

		// Pauses the editor after every attempt, whether or not the actions ran.
		if (debugBreak)
		{
			Debug.Break();
		}
	}

	/// <summary>
	/// GetComponentsInChildren returns dad and its active descendants. Normally every
	/// BlockableButton found is blocked and then those listed in blockables are unblocked again, so
	/// only listed buttons stay usable; with unblockAll every one found is unblocked.
	/// </summary>
	void LookForBlockables(Transform dad)
	{
		foreach (Transform trans in dad.GetComponentsInChildren<Transform>())
		{
			Debug.Log("Checking the child " + trans.name + " for blockables");
			if (!unblockAll)
			{
				if (trans.GetComponent<BlockableButton>())
				{

					Debug.Log(trans.name + " has a blockable button");
					trans.GetComponent<BlockableButton>().BlockButton();
					foreach (BlockableButton bb in blockables)
					{
						if (trans.GetComponent<BlockableButton>() == bb)
						{
							bb.UnBlockButton();
						}
					}
				}
			}
			else
			{
				if (trans.GetComponent<BlockableButton>())
				{
					trans.GetComponent<BlockableButton>().UnBlockButton();
				}
			}
		}
	}

	//more fun stuff (changed to Fixed Update for smoother, non-change-based looping)
	void FixedUpdate()
	{
		// While not finished and conditionName is empty or matches, each physics step lowers
		// timedFinish by one; at 0 the button gets an OnClick message and the step finishes. With
		// 3 it finishes on the third step; with -1 it never finishes here.
		if (!finished)
		{
			if (startTimer)
			{
				if (conditionName == string.Empty || Manager.Globals.GetVariable(conditionName) == conditionValue)
				{
					if (timedFinish >= 1)
					{
						timedFinish--;
					}
					if (timedFinish == 0)
					{
						if (theButton != null)
						{
							theButton.gameObject.SendMessage("OnClick");
						}
						finished = true;
					}
				}
			}
		}
		// Retries an event whose actions have not run yet, checking only the global variables.
		if (!eventComplete)
		{
			if (!conditionalEvent || Manager.Globals.GetVariable(conditionName) == conditionValue)
			{
				RunEvent();
			}
		}
	}

	public void StartTimer()
	{
		startTimer = true;
	}

	/// <summary>
	/// Ends the step from outside, regardless of timer or condition.
	/// </summary>
	public void FinishHim()
	{
		finished = true;
	}

	/// <summary>
	/// Turns on externalTrigger so a later OnEnable treats the step as one with a finish mechanism,
	/// and also sets externalOnce.
	/// </summary>
	public void SetExternalOnce()
	{
		externalTrigger = true;
		externalOnce = true;
	}
}
