/*
 * Logs the object's name to the console whenever the component is disabled.
 */
using UnityEngine;

public class DisableNotice : MonoBehaviour {

		void OnDisable()
		{
			Debug.Log(name + " has been disabled");
		}
}
