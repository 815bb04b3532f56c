/*
 * Unity component for one character slot: selecting it passes its class to the selection
 * controller, while enabling or disabling it hides or shows the lock overlay.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CharSelector : MonoBehaviour
{
    public ClassType mCharacter;
    public CharSelectionController selection;
    public bool availableFromStart;
    public GameObject locked;

    public void OnSelect()
    {
        selection.ChooseClass(mCharacter);
    }
    public void EnableChar()
    {
        locked.SetActive(false);
    }
    public void DisableChar()
    {
        locked.SetActive(true);
    }
}
