/*
 * Marks a combat HUD skill button with a highlight overlay and, on simulated Android during the
 * tutorial, a pointer hand. Clicking the button reports it to the HUD bar as the selected skill,
 * turns the highlight on and hides the pointer. Highlight creates its child objects on the first
 * call that needs them and afterwards only toggles them active, so repeated calls reuse the same
 * instances.
 */
using UnityEngine;

public class CombatGUIHighlightHelper : MonoBehaviour, IHudHighlight
{
    private Highlight highlighter;
    private GameObject zombiePointer;
    private bool tutorial;

    private void OnClick()
    {
        DeadAgeCombatHUD.Instance.GetHUDBar().SelectedSkill(base.gameObject);
        Highlight(true);
        if (zombiePointer != null)
        {
            zombiePointer.gameObject.SetActive(false);
        }
    }

    public void SetTutorial(bool value)
    {
        this.tutorial = value;
    }

    public bool GetTutorial()
    {
        return this.tutorial;
    }

    /// <summary>
    /// The tutorial argument only changes the flag in the direction of the call. Showing with true
    /// sets it. Hiding with true clears it.
    /// </summary>
    public void Highlight(bool value, bool tutorial = false)
    {
        if (value)
        {
            if (tutorial)
            {
                this.tutorial = true;
            }
            // Creation happens once. Later calls take the else branch and reactivate the existing
            // overlay.
            if (highlighter == null)
            {
                highlighter = NGUITools.AddChild(base.gameObject, (GameObject)Resources.Load("Highlight")).GetComponent<Highlight>();
                UIWidget uIWidget = highlighter.GetComponent<UIWidget>();
                uIWidget.SetAnchor(base.gameObject.transform);
                // Sized to the button widget's size at creation only. Init is not called again
                // when an existing overlay is reactivated.
                highlighter.Init(this.gameObject.GetComponent<UIWidget>().localSize);
                // The pointer is only created if the condition holds at this moment. The else
                // branch creates it later if it was skipped here.
                if (PlatformSimulator.Instance.SimulateAndroid() && ZombieManager.GetInstance().tutorial)
                {
                    zombiePointer = NGUITools.AddChild(base.gameObject, (GameObject)Resources.Load("ZombieHandPointer"));
                    uIWidget = zombiePointer.GetComponent<UIWidget>();
                    uIWidget.SetAnchor(base.transform);
                }
            }
            else
            {
                highlighter.gameObject.SetActive(true);
                if (PlatformSimulator.Instance.SimulateAndroid() && ZombieManager.GetInstance().tutorial)
                {
                    if (zombiePointer == null)
                    {
                        zombiePointer = NGUITools.AddChild(base.gameObject, (GameObject)Resources.Load("ZombieHandPointer"));
                        zombiePointer.GetComponent<UIWidget>().SetAnchor(base.transform);
                    }
                    zombiePointer.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            // Hiding with tutorial false leaves the flag set. A tutorial highlight stays marked
            // until it is hidden with true or SetTutorial(false) is called.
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
}
