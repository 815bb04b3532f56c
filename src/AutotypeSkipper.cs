/*
 * A click finishes a label that is still typing at once; otherwise it advances the dialogue.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem.NGUI;

public class AutotypeSkipper : MonoBehaviour
{
	public AutotypedLabel label;
	public NGUIDialogueUI dialogue;

	private void OnClick()
	{
		if(!label.IsCompleted())
		{
			label.Skip();
		}
		else
		{
			dialogue.OnContinue();
		}
	}
}
