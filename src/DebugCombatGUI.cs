/*
 * Debug turn menu for one combatant in combat. The flags mainHUD, attack, pickTarget and pickItem
 * step OnGUI through four screens: main choice, skill list, target list and item list. Choices are
 * written to LocalVariables, and finishing the decision's SequentialEvent hands control back to
 * the combat sequence. Init must run before the first OnGUI, since the manager, the combatant and
 * locals come only from it.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;

public class DebugCombatGUI : MonoBehaviour {
    private ManagerSama manager;
    private Combatant myGuy;
    public CharacterAction decision;
    //Attributes
    public LocalVariables Locals
    {
        get { return locals; }
        set
        {
            locals = value;
        }
    }
    private LocalVariables locals;
    //Local Vars
    private bool attack = false;
    private bool pickTarget = false;
    private bool pickItem = false;
    private bool items = false;
    private bool defend = false;
    private bool mainHUD = true;
    /// <summary>
    /// Set only from the skill list; Init2 does not clear it.
    /// </summary>
    private CombatantSkill skillNow; //I don't want anyone to set this

    private Combatant targetNow;
    //call this on enable
    void OnEnable()
    {
        // A menu that was hidden after an earlier turn starts again at the main screen.
        Init2();
    }
    void Init2()
    {
        mainHUD = true;
        attack = false;
        pickTarget = false;
        pickItem = false;
        items = false;
        defend = false;
    }
    public void Init(Transform dad, LocalVariables pLocals, Combatant pCombatant, ManagerSama pManager)
    {
        // The parent matters: the chosen skill and target are written to the parent's
        // LocalVariables.
        transform.parent = dad;
        locals = pLocals;
        // Clears the previous turn's choices before the menu sets new ones.
        locals.ResetVariables();
        myGuy = pCombatant;
        manager = pManager;
        Init2();
    }

    void OnGUI()
    {
        GUILayout.BeginArea(new Rect(Screen.width / 2 - 50, 30, Screen.width / 4, 60));
        GUILayout.BeginVertical("box");
        GUILayout.Label("" + transform.root.gameObject.name + "'s turn");
        // HP is read from the root object's Combatant, not from myGuy.
        GUILayout.Label("HP: " + transform.root.GetComponent<Combatant>().GetCurrentHP());
        GUILayout.EndVertical();
        GUILayout.EndArea();
        GUILayout.BeginArea(new Rect(5, Screen.height - Screen.height / 4, Screen.width / 2, Screen.height / 4));
        GUILayout.BeginVertical("box");
        if (mainHUD)
        {
            if (GUILayout.Button("Kampf"))
            {
                mainHUD = false;
                attack = true;
                locals.SetVariable("attack", "go");
            }
            // The && short-circuits, so no item button is drawn when the combatant has no
            // consumables.
            if (manager.characterManager.GetConsumables(myGuy).Length > 0 && GUILayout.Button("Item"))
            {
                mainHUD = false;
                pickItem = true;
                locals.SetVariable("item", "go");
            }
            if (GUILayout.Button("Verteidigung"))
            {
                mainHUD = false;
                locals.SetVariable("defense", "go");
                // Defense needs no further input, so the decision finishes at once.
                decision.GetComponent<SequentialEvent>().FinishHim();
            }
        }
        // This check follows the main screen in the same pass, so the skill list appears on the
        // frame the fight button is clicked.
        if (attack)
        {
            System.Collections.Generic.List<SkillActive> activa = manager.characterManager.GetActiveSkills(myGuy);
            foreach (SkillActive a in activa)
            {
                if (GUILayout.Button("" + a.name))
                {
                    skillNow = a;
                    transform.parent.GetComponent<LocalVariables>().Skill = a;
                    attack = false;
                    pickTarget = true;
                }
            }
        }
        if (pickTarget)
        {
            // Enemies are offered when a hero uses a skill below Support, or when an enemy uses
            // Support or above. Otherwise heroes are listed; for example, a hero's Support skill
            // lists heroes.
            if ((myGuy.alignment == Combatant.Alignment.goodGuy && locals.Skill.mAICategory < Ability.AICategory.Support) ||
                (myGuy.alignment == Combatant.Alignment.badGuy && locals.Skill.mAICategory >= Ability.AICategory.Support))
            {
                System.Collections.Generic.List<Combatant> targets = new System.Collections.Generic.List<Combatant>(manager.combatManager.GetCombatantGroup(Combatant.Alignment.badGuy));
                foreach (Combatant t in targets)
                {
                    if (GUILayout.Button("" + t.gameObject.name))
                    {
                        transform.parent.GetComponent<LocalVariables>().Target = t;
                        decision.GetComponent<SequentialEvent>().FinishHim();
                        // Deactivating the object closes the menu, and OnEnable resets it for next
                        // time.
                        this.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                System.Collections.Generic.List<Combatant> targets = new System.Collections.Generic.List<Combatant>(manager.combatManager.GetCombatantGroup(Combatant.Alignment.goodGuy));
                foreach (Combatant t in targets)
                {
                    if (GUILayout.Button("" + t.gameObject.name))
                    {
                        transform.parent.GetComponent<LocalVariables>().Target = t;
                        decision.GetComponent<SequentialEvent>().FinishHim();
                        this.gameObject.SetActive(false);
                    }
                }
            }
        }
        if (pickItem)
        {
            Consumable[] consus = manager.characterManager.GetConsumables(myGuy);
            foreach (Consumable c in consus)
            {
                // Consumables are listed by itemID; any click finishes the decision and hides the
                // menu.
                if (GUILayout.Button("" + c.itemID))
                {
                    decision.GetComponent<SequentialEvent>().FinishHim();
                    this.gameObject.SetActive(false);
                }
            }
        }
        GUILayout.EndVertical();
        GUILayout.EndArea();
        GUILayout.BeginArea(new Rect(Screen.width / 2 + 5, Screen.height - Screen.height / 4, Screen.width / 2, Screen.height / 4));
        GUILayout.EndArea();
    }
}
