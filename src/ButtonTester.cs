/*
 * Logs a fixed test line when NGUI reports a click on this object.
 */
using UnityEngine;

public class ButtonTester : MonoBehaviour {

    void OnClick()
    {
        Debug.Log("TEST!");
    }

}
