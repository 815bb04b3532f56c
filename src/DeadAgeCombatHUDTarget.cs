/*
 * A combat HUD button for one target, either a whole Encounter or a single combatant wrapped in a
 * one-fighter Encounter. Hovering a ready button shows a selector circle under each fighter, green
 * for good guys. PassToLocals hands the target to the dialogue locals and, given a fighter with a
 * combat controller, makes that fighter act on it. ready follows the button's enabled state and
 * drops once the target is passed, which stops further circle highlighting.
 */
using UnityEngine;
using System.Collections.Generic;
using PixelCrushers.DialogueSystem;

public class DeadAgeCombatHUDTarget : MonoBehaviour, IHudHighlight
{
    public UILabel lName;
    public Encounter buttonTarget;
    public UIButton button;

    public AllButtons buttonEvent;

    public UIButton MyButton
    {
        get
        {
            return button;
        }
    }

    private bool ready = true;

    public void FillButton(string pName, Encounter encounter)
    {
        lName.text = pName;
        buttonTarget = encounter;
        button.isEnabled = true;
        ready = true;
    }
    /// <summary>
    /// Main character targets show the name of dialogue database actor 1 instead of a localized
    /// name.
    /// </summary>
    public void FillButton(Combatant target, bool enabled)
    {
        string name = Localization.Get(target.mCombatantID);
        if(target.MainCharacter)
        {
            name = DialogueManager.MasterDatabase.GetActor(1).Name;
        }
        lName.text = name;
        buttonTarget = new Encounter();
        buttonTarget.mFighters = new Combatant[1];
        buttonTarget.mFighters[0] = target;
        button.isEnabled = enabled;
        ready = enabled;
    }

    public void DisableButton()
    {
        // Clearing the target makes OnHover skip circle handling.
        lName.text = string.Empty; ;
        buttonTarget = null;
        button.isEnabled = false;
        ready = false;
    }

    private bool tutorial = false;
    public void SetTutorial(bool value)
    {
        tutorial = value;
    }
    public bool GetTutorial()
    {
        return tutorial;
    }

    private bool highlighted = false;
    private Highlight highlighter = null;
    private GameObject zombiePointer = null;
    /// <summary>
    /// Works like the skill button's highlight: created on first show and toggled afterwards; a
    /// true tutorial argument sets the flag on show and clears it on hide.
    /// </summary>
    public void Highlight(bool value, bool tutorial = false)
    {
        if (value)
        {
            if(tutorial)
            {
                this.tutorial = true;
            }
            if (highlighter == null)
            {
                highlighter = NGUITools.AddChild(gameObject, (GameObject)Resources.Load("Highlight")).GetComponent<Highlight>();
                UIWidget high = highlighter.GetComponent<UIWidget>();
                high.SetAnchor(gameObject.transform);
                highlighter.Init(gameObject.GetComponent<UIWidget>().localSize);

                if (PlatformSimulator.Instance.SimulateAndroid() && ZombieManager.GetInstance().tutorial)
                {
                    zombiePointer = NGUITools.AddChild(gameObject, (GameObject)Resources.Load("ZombieHandPointer"));
                    UIWidget zomb = zombiePointer.GetComponent<UIWidget>();
                    zomb.SetAnchor(this.transform);
                }
            }
            else
            {
                highlighter.gameObject.SetActive(true);
                if (PlatformSimulator.Instance.SimulateAndroid() && ZombieManager.GetInstance().tutorial)
                {
                    if (zombiePointer == null)
                    {
                        zombiePointer = NGUITools.AddChild(gameObject, (GameObject)Resources.Load("ZombieHandPointer"));
                        UIWidget zomb = zombiePointer.GetComponent<UIWidget>();
                        zomb.SetAnchor(this.transform);
                    }
                    zombiePointer.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            if (tutorial)
            {
                this.tutorial = false;
            }
            if (highlighter != null)
            {
                highlighter.gameObject.SetActive(false);
            }
            if (zombiePointer != null)
            {
                zombiePointer.gameObject.SetActive(false);
            }
        }
    }

    public void PassToLocals(LocalVariables locals, Combatant fighter = null)
    {
        // OnHover(false) runs before ready drops, so a lit circle is turned off; after that the
        // button stays inert until it is filled again.
        locals.Targets = buttonTarget;
        OnHover(false);
        ready = false;
        if(fighter != null && fighter.GetCombatController() != null)
        {
            fighter.GetCombatController().SetTarget(buttonTarget);
            fighter.GetCombatController().DoAction();
        }
    }

    void OnClick()
    {
        if (zombiePointer != null)
        {
            zombiePointer.gameObject.SetActive(false);
        }
    }

    private void OnHover(bool inside)
    {
        // highlighted makes enter and leave act once each, so repeated enters do not reload
        // materials.
        if (buttonTarget != null && buttonTarget.mFighters != null && ready)
        {
            if (inside && !highlighted)
            {
                highlighted = true;
                foreach (Combatant thing in buttonTarget.mFighters)
                {
                    // Every fighter must be a ZombieCombatant whose model carries a DeadAgeModel
                    // with a selector blob, or the cast or the lookups fail.
                    Renderer rend = ((ZombieCombatant)thing).GetMyModel.GetComponent<DeadAgeModel>().selectorblob.GetComponent<CombatantSelectorBlob>().circle.GetComponent<Renderer>();
                    List<Material> mate = new List<Material>();
                    string load = "Highlight";
                    if (thing.alignment == Combatant.Alignment.goodGuy)
                    {
                        load = "Highlight_Green";
                    }
                    // Replaces all of the circle's materials with the single highlight material.
                    mate.Insert(0, Resources.Load<Material>(load));
                    rend.materials = mate.ToArray();
                    rend.enabled = true;
                }
            }
            else if (!inside && highlighted)
            {
                highlighted = false;
                foreach (Combatant thing in buttonTarget.mFighters)
                {
                    Renderer rend = ((ZombieCombatant)thing).GetMyModel.GetComponent<DeadAgeModel>().selectorblob.GetComponent<CombatantSelectorBlob>().circle.GetComponent<Renderer>();
                    // Leaving only hides the renderer; the material set on enter stays in place.
                    rend.enabled = false;
                }
            }
        }

        // Controller navigation without the mouse also shows the frame highlight, whether or not
        // the button is ready.
        if (JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive)
        {
            Highlight(inside);
        }
    }
}
