/*
 * Relays button clicks to every listener of one static ButtonClick event that all instances share,
 * either for this instance's assigned button or for any button passed in.
 */
using System;
using UnityEngine;

public class ButtonClickNotificator : MonoBehaviour {

	public delegate void OnButtonClick(AllButtons button, string message);
    public static event OnButtonClick ButtonClick;

    void OnClick()
    {
        // The null check skips the call when no handler is subscribed, since invoking a null event
        // would throw.
        if (ButtonClick != null)
        {
            ButtonClick(button, String.Empty);
        }
    }
    public AllButtons button;

    public void SendButtonClick(AllButtons pButton)
    {
        if (ButtonClick != null)
        {
            ButtonClick(pButton, String.Empty);
        }
    }

    /// <summary>
    /// Lets code fire the event without an instance, optionally passing a message.
    /// </summary>
    public static void FireEvent(AllButtons btn, string mess = "")
    {
        if (ButtonClick != null)
        {
            ButtonClick(btn, mess);
        }
    }
}
