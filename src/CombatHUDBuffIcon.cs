/*
 * Shows one buff's remaining turns and its tooltip. On desktop, hovering starts a delayed
 * coroutine that shows the tooltip only if the pointer is still there, and a controller button
 * toggles it while hovered; on simulated Android a tap shows it at once. The shared
 * GuiTooltip.showTooltip flag is set as soon as a delay starts, so other icons start no second
 * one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CombatHUDBuffIcon : MonoBehaviour {
	public BuffBase buff;
	public UILabel label;
    public float delay;

    private bool hovering = false;
    private Coroutine coroutine;
	// Use this for initialization
	public void Start () {
		// Tweens play on the grandparent, so the icon must sit two levels below it.
		GetComponent<UIPlayTween> ().tweenTarget = transform.parent.parent.gameObject;
	}

	public void UpdateLabel() {
		// Example: a duration of 3 shows 3 on actual turn 1 and 1 on turn 3; a duration of zero or
		// less leaves the label blank.
		int buffDisplayTurns = buff.mDuration - (buff.ActualTurn - 1);
		if(buff.mDuration > 0)
			label.text = buffDisplayTurns.ToString ();
		else
			label.text = string.Empty;
	}

    // wenn der Mauszeiger übern Buff ist, wird Beschreibung angezeigt
    private void OnHover(bool hover) {
		if (PlatformSimulator.Instance.SimulateAndroid ())
			return;
        hovering = hover;

        if (hover)
        {
            // Subscribed only while hovered, so the controller button acts on the icon under the
            // pointer.
            JoystickManager.toolTippButtonPressed += OnControllerActive;
            if (!GuiTooltip.showTooltip)
            {
                coroutine = StartCoroutine(Delay(delay));
            }
        }
        else
        {
            JoystickManager.toolTippButtonPressed -= OnControllerActive;
            if (GuiTooltip.showTooltip)
            {
                if (coroutine != null) StopCoroutine(coroutine);
                GuiTooltip.Instance.DeactivateTooltip();
                GuiTooltip.showTooltip = false;
            }
        }
	}

    void OnDestroy()
    {
        JoystickManager.toolTippButtonPressed -= OnControllerActive;
    }

	private void OnClick() {
		if(!PlatformSimulator.Instance.SimulateAndroid())
			return;

		if (buff != null) {
			ActivateTooltip();
		}
	}

    public void OnControllerActive()
    {
        if (!GuiTooltip.showTooltip)
        {
            coroutine = StartCoroutine(Delay(0));
        }
        else
        {
            if (coroutine != null) StopCoroutine(coroutine);
            GuiTooltip.showTooltip = false;
            GuiTooltip.Instance.DeactivateTooltip();
        }
    }

    private void ActivateTooltip()
    {
        GuiTooltip.Instance.ActivateTooltip(Localization.Get(buff.mBuffID), Localization.Get(buff.mBuffID + "_desc"), transform.position, new Vector3(0, -30, 0));
    }

    private IEnumerator Delay(float d)
    {
        GuiTooltip.showTooltip = true;
        yield return new WaitForSeconds(d);


        // After the wait, the tooltip appears only if the pointer is still over the icon or a
        // controller is in use.
        if (hovering || JoystickManager.Instance.controller)
        {
            if (buff != null)
            {
                ActivateTooltip();
            }
            hovering = false;
        }
    }
}
