/*
 * On start, empties the Lua table PlayerKnows, then starts the conversation named by text.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;

public class DebugDialogTester : MonoBehaviour
{
	[Tooltip("Der zu spielende Dialog")]
	public string text;
	private void Start()
	{
		Lua.Run("PlayerKnows = {}");
		DialogueManager.StartConversation(text);
	}
}
