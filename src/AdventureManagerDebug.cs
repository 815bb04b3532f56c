/*
 * Runs a scripted dungeon-entry sequence as a chain of coroutines on a component that attaches
 * itself to ZombieManager's game object on first access. DoTheAdventureManagerDebugThing stores
 * the dungeon and starts StartDungeonDebug. That coroutine runs its steps in turn, with a short
 * wait between each: it fills the adventure manager's manager reference, installs a clone of the
 * dungeon, reads the party, steps through its members, raises the DungeonEntered quest trigger and
 * hands the dungeon to CombatStarter. The fields pDungeon and party carry data between steps, so
 * the steps must keep this order.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;


public class AdventureManagerDebug : MonoBehaviour
{
    private bool waitForButton = false;
    private string debugString;

    private static AdventureManagerDebug instance;
    public static AdventureManagerDebug Instance
    {
        get
        {
            // Creates the singleton lazily by adding this component to ZombieManager's game
            // object. Awake also assigns instance, so both paths leave the same single reference.
            return instance == null ? instance = ZombieManager.GetInstance().gameObject.AddComponent<AdventureManagerDebug>() : instance;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        // Clearing the reference lets the next Instance access add a new component instead of
        // returning a destroyed one.
        instance = null;

    }

    #region DemoDebug

    private Dungeon pDungeon;
    public Dungeon DoTheAdventureManagerDebugThing(Dungeon dDungeon, bool prefight = false, bool isCampDefense = false)
    {
        pDungeon = dDungeon;
        // StartCoroutine runs only up to the first yield before returning, so the value returned
        // below is read before the sequence has finished.
        StartCoroutine(StartDungeonDebug(prefight, isCampDefense));

        if (rDungeon != null)
            return rDungeon;
        else
            return null;
    }

    private List<Combatant> party;

    private IEnumerator StartDungeonDebug(bool prefight, bool isCampDefense)
    {
        // Hides CombatStarter's own GUI for the whole sequence; InformCombatStarter later sets the
        // flag it waits on.
        CombatStarter.Instance.ShowGUI = false;

        yield return StartCoroutine(WaitForButton("Ready to Start Dungeon"));

        yield return StartCoroutine(FillManagerDebug());

        yield return StartCoroutine(WaitForButton("Finalizing Dungeon"));

        yield return StartCoroutine(FinalizeDungeonDebug());

        if (isCampDefense)
            ZombieManager.GetInstance().adventureManager.currentDungeon.isDefenseDungeon = true;

        yield return StartCoroutine(WaitForButton("Getting Party"));

        yield return StartCoroutine(GetPartyDebug());

        yield return StartCoroutine(WaitForButton("Iterating Partymembers"));

        yield return StartCoroutine(IterateParty());

        yield return StartCoroutine(WaitForButton("Notify QuestManager"));

        yield return StartCoroutine(AskQuestManagerDebug());

        yield return StartCoroutine(WaitForButton("Done"));

        yield return StartCoroutine(InformCombatStarter());

        if (prefight)
        {
            ZombieManager.GetInstance().ShowPrefight(true);
        }

        yield return null;
    }

    private IEnumerator InformCombatStarter()
    {
        // The dungeon is handed over before OKFromAdventureManager is raised, so CombatStarter
        // already has the dungeon when it sees the flag.
        TransmitCurrentDungeon();
        showGui = false;
        CombatStarter.Instance.OKFromAdventureManager = true;
        yield return null;
    }


    private IEnumerator FillManagerDebug()
    {
        if (ManagerSama.GetInstance().adventureManager.manager == null)
        {
            ManagerSama.GetInstance().adventureManager.manager = ManagerSama.GetInstance();
        }

        yield return null;
    }

    private IEnumerator FinalizeDungeonDebug()
    {
        // Instantiate makes a clone, so changes made during the run land on the copy and not on
        // the passed Dungeon; pDungeon is then dropped.
        ManagerSama.GetInstance().adventureManager.currentDungeon = Instantiate(pDungeon) as Dungeon;
        ManagerSama.GetInstance().adventureManager.currentDungeon.manager = ZombieManager.GetInstance();
        pDungeon = null;
        yield return null;
    }

    private IEnumerator GetPartyDebug()
    {
        party = ZombieManager.GetInstance().partyManager.GetParty();
        yield return null;
    }

    private IEnumerator IterateParty()
    {
        // Waits once per member: a party of 3 waits three times, and an empty party not at all.
        for (int i = 0; i < party.Count; i++)
        {
            yield return StartCoroutine(WaitForButton("Next"));
        }
        yield return null;

    }

    private IEnumerator AskQuestManagerDebug()
    {
        ZombieManager.GetInstance().questManager.CheckQuestTrigger(SDQuestTrigger.TriggerEvent.DungeonEntered, new object[]{ZombieManager.GetInstance().adventureManager.currentDungeon.mDungeonID});
        yield return null;
    }




    bool showGui;

    private void OnGUI()
    {
        if (showGui)
        {
            // The area starts at half the width and one third of the height, and spans half the
            // width. On a 1920x1080 screen that is x 960, y 360, 960 wide and 1080 tall.
            GUILayout.BeginArea(new Rect((int)(Screen.width / 2), (int)(Screen.height / 3), (int)(Screen.width / 2), (int)Screen.height));

            GUILayout.BeginVertical("box");

            if (GUILayout.Button(debugString))
            {
                waitForButton = false;
            }

            GUILayout.EndVertical();

            GUILayout.EndArea();
        }
    }

    /// <summary>
    /// Waits six frames, whatever sInput or the button state is.
    /// </summary>
    private IEnumerator WaitForButton(string sInput)
    {
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;

    }

    #endregion

    private Dungeon GetCurrentDungeon()
    {
        return ZombieManager.GetInstance().adventureManager.currentDungeon;
    }

    private Dungeon rDungeon;

    private void TransmitCurrentDungeon()
    {
        CombatStarter.Instance.SetThisDungeon(GetCurrentDungeon());
    }

}
