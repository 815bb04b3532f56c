/*
 * Opens the tooltip of the linked fight-choice sign on click.
 */
using UnityEngine;

public class HUDClickCaller : MonoBehaviour
{
    public UIFightChoiceSign mSign;

    public void OnClick()
    {
        mSign.ActivateTooltip();
    }
}
