/*
 * Runs when a combatant's turn object is enabled: it announces the turn, registers the parent
 * combatant as the one up to bat with the combat manager, resets the dialogue variables attack,
 * item and defense to "not now", and ends the turn at once if that combatant has under 1 HP.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;

public class CombatAction : MonoBehaviour
{

    private GameObject myGUI;
    private Combatant myCombatant;

    public bool doubleTap = false;

    [SerializeField]
    private bool lastAttacker = false;

    public bool LastAttacker
    {
        get
        {
            return lastAttacker;
        }
        set
        {
            lastAttacker = value;
        }
    }

    public bool DoubleTap
    {
        get
        {
            return doubleTap;
        }
        set
        {
            doubleTap = value;
        }
    }

    void Start()
    {
        TitleManager.CheckTitleError(GetComponent<SequentialEventManager>().manager);

        myCombatant = transform.parent.GetComponent<Combatant>();

        if (myGUI == null)
        {
            if (TitleManager.gameTitle == TitleManager.GameTitle.AngelApocalypse)
            {
            }
        }
    }

    public Combatant GetCombatant()
    {
        // The combatant is cached on first use, so OnEnable, which Unity runs before Start, still
        // finds it.
        if (myCombatant == null)
        {
            myCombatant = transform.parent.GetComponent<Combatant>();
        }
        return myCombatant;
    }


    void OnEnable()
    {
        if (TitleManager.gameTitle == TitleManager.GameTitle.DeadAge)
		{
            Debug.Log("Telling CombatHUD whos turn it is");
            // Unlike the rest of this method, this reads the combatant from the root transform
            // rather than the parent.
            DeadAgeCombatHUD.Instance.WhosTurnIsIt = transform.root.GetComponent<Combatant>();
		}
        Debug.Log(string.Format("{0}'s turn!", Localization.Get(transform.parent.GetComponent<Combatant>().mCombatantID)));
        if(transform.parent.GetComponent<Combatant>().debugAI)
        {
            // Pauses the editor when the combatant's debugAI flag is set.
            Debug.Break();
        }

        GetComponent<SequentialEventManager>().SetManager();
        GetComponent<SequentialEventManager>().manager.combatManager.GetComponent<CombatManager>().UptoBat = GetCombatant();
        ZombieManager.GetInstance().gameManager.Globals.SetVariable("attack", "not now");
        ZombieManager.GetInstance().gameManager.Globals.SetVariable("item", "not now");
        ZombieManager.GetInstance().gameManager.Globals.SetVariable("defense", "not now");

        BringOutYourDead();

        // A combatant below 1 HP, for example 0.5, gets no turn: the event chain starts over and
        // this event is finished.
        if(GetCombatant().GetCurrentHP() < 1f)
        {
            GetComponent<SequentialEventManager>().StartOver();
            GetComponent<SequentialEvent>().FinishHim();
        }

    }
    public void BringOutYourDead()
    {
    }
}
