/*
 * On click, runs the action picked by function; its only case sets the global tutorial variable to
 * break2 through the manager found in Start.
 */
using UnityEngine;

[SerializePrivateVariables]
public class GlobalConfirmation : MonoBehaviour
{
    private ManagerSama manager;
    private Function function;

    private enum Function
    {
        tutorialBreak2
    }

    void Start()
    {
        if (manager == null)
        {
            // Walks three parents up to the UIDecisionSkill that holds the main manager, unless a
            // manager is already set.
            manager = transform.parent.parent.parent.GetComponent<UIDecisionSkill>().mMainManager;
        }
    }

    void OnClick()
    {
        switch (function)
        {
            case Function.tutorialBreak2:
                manager.gameManager.Globals.SetVariable("tutorial", "break2");
                break;
        }
    }
}
