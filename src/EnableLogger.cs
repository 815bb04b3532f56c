/*
 * Logs the object's name to the Unity console whenever it is enabled.
 */
using UnityEngine;

public class EnableLogger : MonoBehaviour {

	void OnEnable () 
    {
        Debug.Log(gameObject.name + " has been enabled");
	}
	
	
}
