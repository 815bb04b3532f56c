/*
 * Writes its text to the console each time the object is enabled.
 */
using UnityEngine;

public class DebugLog : MonoBehaviour {
		public string text;
	
		void OnEnable()
		{
			Debug.Log(text);
		}
}
