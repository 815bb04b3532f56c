/*
 * Holds the label and button references for one quest entry in an NGUI quest window, and can
 * report whether all of them are set.
 */
using UnityEngine;

namespace PixelCrushers.DialogueSystem.NGUI {

	public class NGUIQuestTemplate : MonoBehaviour {

		public UILabel heading;
		public UILabel description;
		public UIButton trackButton;
		public UIButton abandonButton;

		/// <summary>
		/// This is true only when all four references are assigned.
		/// </summary>
		public bool ArePropertiesAssigned {
			get { return (heading != null) && (description != null) && (trackButton != null) && (abandonButton != null); }
		}
		
	}

}
