/*
 * Runs an ordered array of SequentialEvent objects one at a time from FixedUpdate: the current
 * event is activated, then polled until it reports Finished, then the index moves by that event's
 * jumpStep. Start resolves the main and game managers through coroutines chosen by
 * TitleManager.gameTitle, and PassOnInfo hands the game manager, this manager and any
 * LocalVariables to each event as it is activated, including nested managers. When the index
 * passes the end and repeating is set, StartOver resets every event, recursing into nested
 * managers. Once the last event is finished, a SequentialEvent on this same object is marked
 * finished, so managers can nest as events of other managers.
 */
using UnityEngine;
using System.Collections;

public class SequentialEventManager : MonoBehaviour{
	public delegate void OnProceed(int i);
    [SerializeField]
    private bool debug;
	/// <summary>
	/// Flips between 0 and 1 so the iteration and activation logs print once per activated event
	/// rather than on every fixed step.
	/// </summary>
	private int debugToggle = 0;
    public ManagerSama manager;
    private GameManager gManager;
	public SequentialEvent[] sEvent;
	[SerializeField]
	protected int i;
    private bool externalStart;
    private bool greenLight = false;

    public bool repeating;

	private int[] doubleTapEvents;

	[SerializeField]
	private int debugStartHere = 0;
	private bool executeDebugEvents = false;

	[SerializeField]
	private bool pause = false;

	public SequentialEventManager.OnProceed del;
	public int GetIndex(){

		return i;
	}
	
	public void SetIndex(int pInt){
		i = pInt;
	}
	
	public void PauseUnpause(){
		pause = !pause;
	}
	
	public bool ExecuteDebugEvents{
		get{return executeDebugEvents;}
		
		set{executeDebugEvents = value;}
	}
	
	public SequentialEvent CurrentEvent
	{
		get {
			return sEvent[i];
		}
	}

	// Use this for initialization
	void Start(){
		del = new SequentialEventManager.OnProceed(Proceed);
        SetManager();
	}

    public void SetManager(){
        StartCoroutine(SetManagers());
    }

    private IEnumerator SetManagers(){
        yield return StartCoroutine(SetMainManager());
        yield return StartCoroutine(SetGameManager());

        yield return null;
    }
    private IEnumerator SetMainManager(){
        if(manager == null){
            // Titles other than these two leave manager unset.
            if(TitleManager.gameTitle == TitleManager.GameTitle.AngelApocalypse){
                manager = ManagerSama.GetInstance();
            }else if(TitleManager.gameTitle == TitleManager.GameTitle.DeadAge){
                manager = ZombieManager.GetInstance();
            }
        }
        yield return null;
    }
    private IEnumerator SetGameManager(){
        if(gManager == null){
            if(TitleManager.gameTitle == TitleManager.GameTitle.AngelApocalypse){
                gManager = ManagerSama.GetInstance().gameManager;
            }else if(TitleManager.gameTitle == TitleManager.GameTitle.DeadAge){
                gManager = ZombieManager.GetInstance().gameManager;
            }
        }
        yield return null;
    }
	
	void FixedUpdate(){
		if(!pause){
			if(debug && debugToggle == 0){
				Debug.Log("The SEM " + this.name + " attached to " + this.transform.root.name + " is firing up!");
			}
			
			// debugStartHere counts from 1: a value of 4 sets i to 3 and marks events 0 to 2
			// finished, so the fourth event starts next.
			if(debugStartHere != 0){
				executeDebugEvents = true;
				i = debugStartHere - 1;//start right away at this event, and do not execute
				debugStartHere = 0;
				for(int j = 0; j < i; ++j){//furthermore; for all events before this one, thake it that they are official finished
					sEvent[j].Finished = true;
				}
			}

			if(i < sEvent.Length && sEvent.Length > 0 && sEvent[i] != null){
				if(debug && debugToggle == 0){
					Debug.Log("SEM iterates to event #" + i + ": " + sEvent[i].name);
					debugToggle = 1;
				}
				//just to make sure that a doubletap event, executed from an external start, will still reiterate, dirty fix...
				if(i > 0 && sEvent[i-1].GetComponent<CombatAction>() && sEvent[i-1].GetComponent<CombatAction>().DoubleTap){
					sEvent[i-1].Finished = false;
					if(sEvent[i] == sEvent[i-1]){
						sEvent[i].GetComponent<CombatAction>().doubleTap = false;
					}
				}
				// An inactive event is given its context and switched on; its Finished state is
				// only checked on later steps.
				if(!sEvent[i].gameObject.activeSelf){
					if(debug && debugToggle == 1){
						Debug.Log(this.name + " SEM is activating event: " + sEvent[i].name);
						debugToggle = 0;
					}
					PassOnInfo(sEvent[i]);
					sEvent[i].gameObject.SetActive(true);
				}

                else if(sEvent[i].Finished){
					if(debug){
						Debug.Log(this.name + " SEM's Event " + sEvent[i].name + " just finished");
					}
					if(sEvent[i].disableWhenFinished){
						sEvent[i].gameObject.SetActive(false);
					}
					// ExternalOnce makes an external trigger count for a single run.
					if(sEvent[i].ExternalOnce){
						sEvent[i].ExternalOnce = false;
						sEvent[i].ExternalTrigger = false;
                    }
					UnFinishAgain(i,sEvent[i].jumpStep);
				}
			}
			else if(i >= sEvent.Length && sEvent.Length > 0 && repeating){
				StartOver();
			}
			if(sEvent.Length > 0 && sEvent[sEvent.Length-1].Finished && this.GetComponent<SequentialEvent>()){
				this.GetComponent<SequentialEvent>().Finished = true;
			}
	        
		
			
		}
	}
	
	/// <summary>
	/// With start 5 and jump -2, newI is 3 and events 3, 4 and 5 are unfinished; a jump of 0
	/// unfinishes event 5 so it repeats; a jump of 1 moves to 6 and resets nothing. Out-of-range
	/// targets are only logged, and only when debug is on.
	/// </summary>
	private void UnFinishAgain(int start, int jump){
		int newI = start + jump;
		
		if(newI < 0 && debug){
			Debug.Log("SEM jumps to a negative index");
		}
		if(newI >= sEvent.Length && debug){
			Debug.Log("SEM jumps over its length");
		}
		
		if(jump <= 0){
			for(int i = newI; i <= start; i++){
				sEvent[i].Finished = false;
			}
		}
		
		this.i = newI;
		Proceed(this.i);
		

	}
	
	public void Proceed(int i){
	}

	/// <summary>
	/// Gives the event its manager references, and passes the game manager and debug flag down to a
	/// nested manager on the same object.
	/// </summary>
	private void PassOnInfo(SequentialEvent node){
		node.MySEM = this;
		node.Manager = gManager;

		if(node.GetComponent<SequentialEventManager>()){
			node.GetComponent<SequentialEventManager>().gManager = gManager;
			node.GetComponent<SequentialEventManager>().ExecuteDebugEvents = executeDebugEvents;
		}
		if(this.GetComponent<LocalVariables>()){
			node.LocalConditions = this.GetComponent<LocalVariables>();
		}
	}

	public void StartOver(){
		if(debug){
			Debug.Log(name + "'s SEM is being restarted and has " + sEvent.Length + " events");
		}

		foreach(SequentialEvent se in sEvent){
			se.Finished = false;
			if(se.GetComponent<SequentialEventManager>()){
				se.GetComponent<SequentialEventManager>().StartOver();
            }
            // Deactivating each event makes FixedUpdate re-activate it through PassOnInfo when its
            // turn comes again.
            se.gameObject.SetActive(false);
        }


        i = 0;
    }
}
