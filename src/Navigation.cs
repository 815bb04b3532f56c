/*
 * Controls which book navigation buttons can be used; each navButtons entry pairs a BookStates
 * value with a button. The list overloads of DisableNavigation and ActivateNavigationButton hide
 * or show the button's GameObject, while ShowNavigation and the single-state overloads set
 * isEnabled instead. blockedList persists between calls and stops a button from being enabled in
 * ShowNavigation and in the single-state ActivateNavigationButton, but not in the list overload.
 */
using System.Collections.Generic;
using UnityEngine;

public class Navigation : MonoBehaviour
{
    public BookNav[] navButtons;
    /// <summary>
    /// Grows with every ShowNavigation call that passes buttonsToDeac, until a call with reset
    /// clears it; duplicate states are kept.
    /// </summary>
    public List<BookStates> blockedList = new List<BookStates>();
    /// <summary>
    /// When buttonsToAc is given, only listed, unblocked states are enabled and every other state
    /// is disabled; without it, every unblocked state is enabled. Example: buttonsToAc {A,B} with
    /// blockedList {B} enables A and disables B and C.
    /// </summary>
    public void ShowNavigation(List<BookStates> buttonsToAc = null, List<BookStates> buttonsToDeac = null, bool reset = false)
    {
        // The reset runs before buttonsToDeac is added, so one call can clear old blocks and set
        // new ones.
        if (reset)
        {
            blockedList.Clear();
        }
        if (buttonsToDeac != null)
        {
            blockedList.AddRange(buttonsToDeac);
        }
        for (int i = 0; i < navButtons.Length; i++)
        {
            if (buttonsToAc != null)
            {
                if (buttonsToAc.Contains(navButtons[i].State))
                {
                    if (blockedList == null || !blockedList.Contains(navButtons[i].State))
                    {
                        navButtons[i].Button.isEnabled = true;
                        // Enabling also turns the UIPlayTween back on, because the single-state
                        // DisableNavigation turns it off.
                        navButtons[i].Button.GetComponent<UIPlayTween>().enabled = true;
                        JoystickManager.TryEnableKeyNav(navButtons[i].Button.GetComponent<UIKeyNavigation>());
                        // continue skips the disabling line below; a state that fails either check
                        // falls through to it.
                        continue;
                    }
                }
                navButtons[i].Button.isEnabled = false;
            }
            else if (blockedList != null)
            {
                if (blockedList.Contains(navButtons[i].State))
                {
                    navButtons[i].Button.isEnabled = false;
                }
                else
                {
                    navButtons[i].Button.isEnabled = true;
                    navButtons[i].Button.GetComponent<UIPlayTween>().enabled = true;
                    JoystickManager.TryEnableKeyNav(navButtons[i].Button.GetComponent<UIKeyNavigation>());
                }
            }
            else
            {
                navButtons[i].Button.isEnabled = true;
                navButtons[i].Button.GetComponent<UIPlayTween>().enabled = true;
                JoystickManager.TryEnableKeyNav(navButtons[i].Button.GetComponent<UIKeyNavigation>());
            }
        }
    }
    /// <summary>
    /// Hides the GameObject of each listed button and leaves isEnabled and blockedList untouched.
    /// </summary>
    public void DisableNavigation(List<BookStates> buttons)
    {
        for (int i = 0; i < navButtons.Length; i++)
        {
            if (buttons.Contains(navButtons[i].State))
            {
                navButtons[i].Button.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Shows the listed buttons again and re-enables their tween and key navigation without
    /// checking blockedList; isEnabled is not set here.
    /// </summary>
    public void ActivateNavigationButton(List<BookStates> buttons)
    {
        for (int i = 0; i < navButtons.Length; i++)
        {
            if (buttons.Contains(navButtons[i].State))
            {
                navButtons[i].Button.gameObject.SetActive(true);
                navButtons[i].Button.GetComponent<UIPlayTween>().enabled = true;
                JoystickManager.TryEnableKeyNav(navButtons[i].Button.GetComponent<UIKeyNavigation>());
            }
        }
    }
    /// <summary>
    /// Disables the button with this state; unless manually is set, its TweenScale first plays
    /// forward.
    /// </summary>
    public void DisableNavigation(BookStates button, bool manually)
    {
        for (int i = 0; i < navButtons.Length; i++)
        {
            if (navButtons[i].State == button)
            {
                if (!manually)
                {
                    navButtons[i].Button.GetComponent<TweenScale>().PlayForward();
                }
                navButtons[i].Button.GetComponent<UIPlayTween>().enabled = false;
                navButtons[i].Button.isEnabled = false;
            }
        }
    }
    public void ActivateNavigationButton(BookStates button)
    {
        // A blocked state is ignored, so its button stays as it was.
        if (!blockedList.Contains(button))
        {
            for (int i = 0; i < navButtons.Length; i++)
            {
                if (navButtons[i].State == button)
                {
                    navButtons[i].Button.GetComponent<UIPlayTween>().enabled = true;
                    navButtons[i].Button.isEnabled = true;
                    JoystickManager.TryEnableKeyNav(navButtons[i].Button.GetComponent<UIKeyNavigation>());
                }
            }
        }
    }
    /// <summary>
    /// Highlights or unhighlights the listed buttons; only highlighting also passes the button to
    /// JoystickManager.SetTutorialHover.
    /// </summary>
    public void HighlightNavigationButton(List<BookStates> buttons, bool highlight)
    {
        for (int i = 0; i < navButtons.Length; i++)
        {
            if (buttons.Contains(navButtons[i].State))
            {
                navButtons[i].Button.Highlight(highlight);
                if (highlight)
                {
                    JoystickManager.SetTutorialHover(navButtons[i].Button.gameObject);
                }
            }
        }
    }
}
