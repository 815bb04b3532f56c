/*
 * A fading tooltip singleton created from the "Tooltip" resource under the scene's UIRoot on first
 * access. ActivateTooltip localizes and formats the text, places the widget with an offset, keeps
 * it inside the panel and fades its alpha up; DeactivateTooltip fades it down and then deactivates
 * the object. The static showTooltip flag is never set in this class and is left to its callers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuiTooltip : MonoBehaviour {
    public UILabel headline;
    public UILabel text;
    public UIWidget widget;
    public UIPanel myPanel;

    [HideInInspector]
    public static bool showTooltip = false;

    protected int target;
    protected float steps;

    private Coroutine disableTimer = null;

    private static GuiTooltip instance;
    public static GuiTooltip Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = (GameObject)Instantiate(Resources.Load("Tooltip"));
                obj.transform.parent = FindObjectOfType<UIRoot>().transform;
                obj.transform.localScale = Vector3.one;
                instance = obj.GetComponent<GuiTooltip>();
                instance.myPanel.SetAnchor(obj.transform.parent.gameObject, 0, 0, 0, 0);
            }
            return instance;
        }
    }

    public virtual void ActivateTooltip(string headlineKey, string locatext, Vector3 pos, Vector3 offset, List<string> args = null, string additional = "")
    {
        AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.guiTooltip));

        if (args == null)
        {
            args = new List<string>();
        }

        //Get loca.
        headline.text = Localization.Get(headlineKey);
        // The localized locatext is a format string filled from args and wrapped in black color
        // tags.
        text.text = "[000000]" + string.Format(Localization.Get(locatext), args.ToArray()) + "[-]" + additional;
        //Set steps to be positive, 
        steps = 0.2f;
        target = 1;
        //if x == 0, do nothing. else allign to the side. same with Y. 
        if (offset.x != 0f)
        {
            // A nonzero offset is pushed out by half the widget size in its own direction: x = -10
            // on a 200 wide widget becomes -(10 + 100) = -110.
            offset.x = (Mathf.Abs(offset.x) + widget.width / 2) * (Mathf.Abs(offset.x) / offset.x);
        }
        if (offset.y != 0f)
        {
            offset.y = (Mathf.Abs(offset.y) + widget.height / 2) * (Mathf.Abs(offset.y) / offset.y);
        }
        //Set the loated position of the tooltip and apply the given offset. 
        widget.transform.position = pos;
        // The offset is added in local space after the world position is set.
        widget.transform.localPosition += offset;

        gameObject.SetActive(true);
        if (PlatformSimulator.Instance.SimulateAndroid())
        {
            GetComponent<BoxCollider>().enabled = true;
        }
        KeepWithin();
        //Call the animation for fading in. 
        StartCoroutine(TooltipAnimation());
    }

    public void DeactivateTooltip()
    {
        // Fading runs only on an active object, since a coroutine cannot start on an inactive one;
        // an inactive tooltip just gets alpha 0.
        if (gameObject.activeSelf)
        {
            steps = -0.2f;
            target = 0;
            StartCoroutine(TooltipAnimation());
        }
        else
        {
            myPanel.alpha = 0f;
        }
    }

    protected void KeepWithin()
    {
        Bounds panel = NGUIMath.CalculateAbsoluteWidgetBounds(myPanel.transform);
        Bounds ownBounds = NGUIMath.CalculateAbsoluteWidgetBounds(widget.transform);
        myPanel.ConstrainTargetToBounds(widget.transform, true);
    }

    protected IEnumerator TooltipAnimation()
    {
        UIPanel widget = myPanel;
        // Alpha changes by steps every 0.05 s until it clamps to target: from 0 at +0.2 it takes
        // five steps, about 0.25 s.
        do
        {
            //Draw widget steps closer
            widget.alpha += steps;
            //Yield to prevent the function from burning up the CPU. 
            yield return new WaitForSeconds(0.05f);
        }
        while (Mathf.Clamp01(widget.alpha) != target);

        //Once the target is zero, hide the tooltip. 
        if (target == 0)
        {
            widget.alpha = 0f;
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the tooltip and hides it again after delay seconds; a newer call cancels the earlier
    /// timer.
    /// </summary>
    public void ActivateTooltip(string headlineKey, string locatext, Vector3 pos, Vector3 offset, float delay)
    {
        if (disableTimer != null)
            StopCoroutine(disableTimer);

        ActivateTooltip(headlineKey, locatext, pos, offset, null, string.Empty);

        disableTimer = StartCoroutine(DisableTimer(delay));

    }

    protected IEnumerator DisableTimer(float delay)
    {
        yield return new WaitForSeconds(delay);
        DeactivateTooltip();
    }

    void OnClick()
    {
        // Clicking the tooltip closes it only when Android is simulated, which is also when its
        // collider is enabled.
        if (PlatformSimulator.Instance.SimulateAndroid())
        {
            DeactivateTooltip();
        }
    }
}
