/*
 * Button whose click is routed through the public ClickMe method, and whose target defaults to the
 * scene object named GameManager.
 */
using UnityEngine;

public class sdButton : MonoBehaviour
{
    public enum ButtonEvent
    {
        noFunction
    }

    public GameObject affectedObject;

    public sdFX clickEffect;

    public int affectedValue;

    public sdButton()
    {
        this.affectedValue = -1;
    }

    protected void Start()
    {
        // An inspector-assigned target is kept. Find runs only when none was set, and leaves null
        // if no such object exists.
        if (this.affectedObject != null)
        {
            return;
        }
        else
        {
            this.affectedObject = GameObject.Find("GameManager");
            return;
        }
    }

    protected void OnClick()
    {
        // NGUI sends OnClick on a click. Forwarding to ClickMe lets other code trigger the same
        // action.
        this.ClickMe();
    }

    public void ClickMe()
    {
    }
}
