/*
 * A combat HUD button for one skill: FillLabels shows the skill's name, its first nonzero ammo
 * cost against the supply of the combatant whose turn it is, and its stamina; BlankLabels empties
 * the slot and Disable greys it out with a reason bitmask. Tooltips appear through the Delay
 * coroutine, started by hover on desktop, by press when Android is simulated, or at once by the
 * joystick tooltip button. The static GuiTooltip.showTooltip flag, shared with every other tooltip
 * user, marks a tooltip as pending or shown.
 */
using UnityEngine;
using System.Collections;

public class DeadAgeCombatHUDSkill : MonoBehaviour, IHudHighlight
{
    public UILabel name;
	public UILabel cost1;
	public UILabel cost2;
    public SkillActive oSkill;
	public UIButton button;
    public UISprite sprite;
    public UISprite costSprite;
    public UISprite timeSprite;
    public AllButtons buttonEvent;

    public DeadAgeHudTooltipHelper helper;

	private bool hovering = false;
    private Coroutine delayFunction = null;
    private float delay = 1f;

    private int reason = 0;

    public UIButton MyButton
    {
        get
        {
            return button;
        }
    }
    public UISprite Sprite
    {
        get
        {
            return sprite;
        }
    }

	public void FillLabels(SkillActive pSkill)
	{
        // Clears the disable reason and tooltip state left from any previous skill in this slot.
        reason = 0;
        delayFunction = null;
        hovering = false;
		name.text = Localization.Get(pSkill.mSkillID);
        // Only the first nonzero cost is shown, in the order ammo, buff ammo, medic, trap; ammo 2
        // with 5 carried reads "2/5". Buff ammo is compared with the plain ammunition count.
        if (pSkill.mNeededAmmo != 0)
        {
            this.cost1.text = pSkill.mNeededAmmo.ToString() + "/" + DeadAgeCombatHUD.Instance.WhosTurnIsIt.GetAmmunition().ToString();
            this.costSprite.gameObject.SetActive(true);
        }
        else if (pSkill.mNeededBuffAmmo != 0)
        {
            this.cost1.text = pSkill.mNeededBuffAmmo.ToString() + "/" + DeadAgeCombatHUD.Instance.WhosTurnIsIt.GetAmmunition().ToString();
            this.costSprite.gameObject.SetActive(true);
        }
        else if (pSkill.mNeededMedicAmmoQuali > 0)
        {
            this.cost1.text = pSkill.mNeededMedicAmmoQuali.ToString() + "/" + DeadAgeCombatHUD.Instance.WhosTurnIsIt.GetMediAmmo().ToString();
            this.costSprite.gameObject.SetActive(true);

        }
        else if (pSkill.mNeededTrapAmmoQuali > 0)
        {
            this.cost1.text = pSkill.mNeededTrapAmmoQuali.ToString() + "/" + DeadAgeCombatHUD.Instance.WhosTurnIsIt.GetTechAmmo().ToString();
            this.costSprite.gameObject.SetActive(true);
        }
        else
        {
            this.cost1.text = string.Empty;
            this.costSprite.gameObject.SetActive(false);
        }
        // Any stamina above -10 is shown, so 0 still reads "0"; -10 or lower hides the time icon.
        if (pSkill.stamina > -10)
        {
            cost2.text = pSkill.stamina.ToString();
            this.timeSprite.gameObject.SetActive(true);
        }
        else
        {
            cost2.text = string.Empty;
            timeSprite.gameObject.SetActive(false);
        }
		oSkill = pSkill;
		// Re-enables a button that Disable may have turned off for an earlier skill.
		button.isEnabled = true;
        helper.Init(this);
        // The helper stays hidden until Disable shows it.
        helper.gameObject.SetActive(false);
	}
    public void BlankLabels()
    {
        name.text = string.Empty;
        cost1.text = string.Empty;
        cost2.text = string.Empty;
        oSkill = null;
        this.costSprite.gameObject.SetActive(false);
        this.timeSprite.gameObject.SetActive(false);
        helper.Init(this);
        helper.gameObject.SetActive(false);
        // Stops any pending tooltip delay for the emptied slot.
        if (delayFunction != null)
            StopCoroutine(delayFunction);
    }
	public SkillActive GetSkill()
	{
		return oSkill;
	}

    /// <summary>
    /// reason is a bitmask read by ActivateTooltip: bit 1 adds the No_Ammo line and bit 2 the
    /// No_Stamina line, so 3 adds both. The helper is shown only while the button is disabled.
    /// </summary>
    public void Disable(int reason = 0)
    {
        button.isEnabled = false;
        helper.Init(this);
        helper.gameObject.SetActive(true);
        this.reason = reason;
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

    private Highlight highlighter = null;
    private GameObject zombiePointer = null;
    /// <summary>
    /// The first true call creates the highlight child, anchored and sized to this button, plus a
    /// hand pointer when Android is simulated during the tutorial; later calls only toggle them. A
    /// true tutorial argument sets the tutorial flag on show and clears it on hide.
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
                    // The pointer can be absent if the tutorial began after the highlighter was
                    // created.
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
            if(tutorial)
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

    void OnHover(bool hover)
    {
        // On simulated Android, tooltips come from OnPress instead.
        if(PlatformSimulator.Instance.SimulateAndroid())
        {
            return;
        }

        hovering = hover;
        // Entering subscribes to the joystick tooltip button and starts the delay unless a tooltip
        // is already pending or shown; otherwise (leaving, or entering while a delay runs) it
        // unsubscribes and closes a shown tooltip.
        if (hover && delayFunction == null)
        {
            JoystickManager.toolTippButtonPressed += OnButton4Active;
            if (!GuiTooltip.showTooltip)
            {
                delayFunction = StartCoroutine(Delay(delay));
            }
        }
        else
        {
            JoystickManager.toolTippButtonPressed -= OnButton4Active;

            if (GuiTooltip.showTooltip)
            {
                GuiTooltip.showTooltip = false;

                if (delayFunction != null)
                    StopCoroutine(delayFunction);

                GuiTooltip.Instance.DeactivateTooltip();
                delayFunction = null;
            }
        }


        // Controller navigation without the mouse also moves the highlight along with hover.
        if (JoystickManager.Instance.controller && !JoystickManager.Instance.mouseActive)
        {
            Highlight(hover);
        }
    }

    void OnDisable()
    {
        // Unsubscribes so the static event keeps no handler for a disabled button.
        JoystickManager.toolTippButtonPressed -= OnButton4Active;
    }

    void OnPress(bool isDown)
    {
        if (!PlatformSimulator.Instance.SimulateAndroid())
        {
            return;
        }

        // Pressing starts the same delay as hovering; releasing stops the delay and clears the
        // shared flag without calling DeactivateTooltip.
        hovering = isDown;
        if (isDown)
        {
            if (!GuiTooltip.showTooltip)
            {
                delayFunction = StartCoroutine(Delay(delay));
            }
        }
        else
        {
            if (GuiTooltip.showTooltip)
            {
                if (delayFunction != null)
                    StopCoroutine(delayFunction);

                GuiTooltip.showTooltip = false;
            }
        }
    }

    /// <summary>
    /// Toggles from the joystick button: with no tooltip pending and this button active, Delay(0)
    /// shows it without the hover wait; otherwise the tooltip closes.
    /// </summary>
    public void OnButton4Active()
    {
        if (!GuiTooltip.showTooltip && this.gameObject.activeInHierarchy)
        {
            delayFunction = StartCoroutine(Delay(0f));
        }
        else
        {
            if (delayFunction != null)
                StopCoroutine(delayFunction);

            GuiTooltip.Instance.DeactivateTooltip();
            GuiTooltip.showTooltip = false;
        }
    }

    void OnClick()
    {
        // Clicking cancels any pending tooltip and hides it, along with the tutorial pointer.
        hovering = false;
        if (delayFunction != null)
            StopCoroutine(delayFunction);
        GuiTooltip.Instance.DeactivateTooltip();
        if (zombiePointer != null)
        {
            zombiePointer.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Starts from one newline and adds a red line per reason bit; with reason 2 the extra text is
    /// a blank line, then red No_Stamina text. The skill name serves as the headline key and, with
    /// "_desc", as the description key.
    /// </summary>
    public void ActivateTooltip()
    {
        string add = "\n";
        if((reason & 1) == 1)
        {
            add = add + "\n" + "[FF0000]" + Localization.Get("No_Ammo") + "[-]";
        }
        if ((reason & 2) == 2)
        {
            add = add + "\n" + "[FF0000]" + Localization.Get("No_Stamina") + "[-]";
        }
        if (GuiTooltip.Instance != null)
            GuiTooltip.Instance.ActivateTooltip(oSkill.name, oSkill.name + "_desc", transform.position, Vector3.up, null, add);
    }
    /// <summary>
    /// Same text as the overload above, placed at the given position instead of at this button.
    /// </summary>
    public void ActivateTooltip(Vector3 position)
    {
        string add = "\n";
        if ((reason & 1) == 1)
        {
            add = add + "\n" + "[FF0000]" + Localization.Get("No_Ammo") + "[-]";
        }
        if ((reason & 2) == 2)
        {
            add = add + "\n" + "[FF0000]" + Localization.Get("No_Stamina") + "[-]";
        }
        if (GuiTooltip.Instance != null)
            GuiTooltip.Instance.ActivateTooltip(oSkill.name, oSkill.name + "_desc", position, Vector3.up, null, add);
    }

    /// <summary>
    /// Setting the shared flag before waiting makes other buttons skip starting their own delay;
    /// after the wait the tooltip shows only if this button is still hovered or pressed. The flag
    /// stays true until something closes the tooltip.
    /// </summary>
    private IEnumerator Delay(float time)
    {
        if (GuiTooltip.showTooltip)
            yield break;

        GuiTooltip.showTooltip = true;

        yield return new WaitForSeconds(time);

        if (hovering)
        {
            ActivateTooltip();
        }

        delayFunction = null;
    }
}
