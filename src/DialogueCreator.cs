/*
 * Queues the shared "DummyNarration" conversation after rewriting the line in its "Text" entry and
 * the script in its "End" entry. This happens either when the component is enabled or through the
 * static Create. Every call edits the same conversation in the master database, so it holds
 * whichever values were written last.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;

// including this script to another object will invoke creation of sequence.
public class DialogueCreator : MonoBehaviour {
	public string mDialogueNode;
	public string mScript;
	public bool onlyOnce;
	private bool triggered;

	void OnEnable(){

		Conversation c = DialogueManager.MasterDatabase.GetConversation ("DummyNarration");
		c.GetDialogueEntry ("Text").DialogueText = mDialogueNode;
		c.GetDialogueEntry ("End").userScript = mScript;

		// With onlyOnce, triggered stops later re-enables from queueing again, but the entries are
		// still rewritten each time.
		if (onlyOnce) {
			if(!triggered){
				DialogueManager.Instance.GetComponent<DialogueQueue>().AddDialogue("DummyNarration", false);
				triggered = true;
			}
		} else {
			DialogueManager.Instance.GetComponent<DialogueQueue>().AddDialogue("DummyNarration", false);
			triggered = true;
		}
	}

	/// <summary>
	/// Same as OnEnable without the once-only check, for callers with no scene object.
	/// </summary>
	public static void Create(string dialogueNode, string script){
		Conversation c = DialogueManager.MasterDatabase.GetConversation ("DummyNarration");
		c.GetDialogueEntry ("Text").DialogueText = dialogueNode;
		c.GetDialogueEntry ("End").userScript = script;
		DialogueManager.Instance.GetComponent<DialogueQueue>().AddDialogue("DummyNarration", false);
	}
}
