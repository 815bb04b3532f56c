/*
 * Queues the dialogue named mName on the manager's DialogueQueue when the object is enabled, or
 * when disabled if onDisable is set; onlyOnce limits it to the first firing.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;

public class DialogueActivator : MonoBehaviour {
	public string mName;
	public bool onlyOnce, onDisable;

	private bool triggered;

	void OnEnable() {
		if(!onDisable) FireDialog ();
	}
	void OnDisable() {
		if(onDisable) FireDialog();
	}

	void FireDialog() {
		if(onlyOnce) {
			if(!triggered) {
				DialogueManager.Instance.GetComponent<DialogueQueue>().AddDialogue(mName, false);
				triggered = true;
			}
		} else {
			DialogueManager.Instance.GetComponent<DialogueQueue>().AddDialogue(mName, false);
			// Setting triggered here too means that turning onlyOnce on later blocks any further
			// firing.
			triggered = true;
		}
	}
}
