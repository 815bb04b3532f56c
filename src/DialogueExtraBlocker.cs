/*
 * Keeps one static instance whose collider is switched on while a conversation runs, and turns off
 * JoystickManager navigation at the same time. Turning blocking off reverses both.
 */
using UnityEngine;

public class DialogueExtraBlocker : MonoBehaviour {

    private static DialogueExtraBlocker instance;
	Collider	mCollider;

	void Awake(){
        // The last instance to wake replaces any earlier one.
        instance = this;
		mCollider = GetComponent<Collider>();
		// Starts unblocked, which also re-enables joystick navigation.
		SetBlocking (false);
	}

    public static DialogueExtraBlocker GetInstance()
    {
        // Logs an error but still returns null when no instance has woken.
        if(instance == null) Debug.LogError("DialogueExtraBlocker is not available. Try enabling the DialogueExtraBlocker in the GUI Super Root.");
        return instance;
    }

	public void SetBlocking(bool value){
		mCollider.enabled = value;

        if (value) // we started a conversation, block joystick manager
        {
            JoystickManager.Instance.EnableNavElements(false, false);
            JoystickManager.Instance.deactivate = true;
        }
        else     // opposite case
        {
            JoystickManager.Instance.deactivate = false;
            JoystickManager.Instance.EnableNavElements(true, false);
        }
	}

}
