/*
 * Holds a quest title string on an NGUI game object.
 */
using UnityEngine;

namespace PixelCrushers.DialogueSystem.NGUI {

	public class NGUIQuestTitle : MonoBehaviour {
		
		public string questTitle;
		
	}

}
