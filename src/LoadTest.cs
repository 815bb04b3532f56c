/*
 * Logs each newly loaded level's index to the Unity console.
 */
using UnityEngine;

public class LoadTest : MonoBehaviour {
	/// <summary>
	/// Unity calls this by name after a scene loads.
	/// </summary>
	void OnLevelWasLoaded(int level) 
	{
		Debug.Log("Just loaded level with index "+level); 
	}
}
