/*
 * Debug button that reloads the current level and finishes this object's SequentialEvent to end
 * combat.
 */
using UnityEngine;

public class DAPostfightDebug : MonoBehaviour {
	void OnGUI()
	{
		GUILayout.BeginArea( new Rect( Screen.width/2 , Screen.height/2, 200, 100));
		if( GUILayout.Button("End Combat") )
		{
			Application.LoadLevel(Application.loadedLevel);
			GetComponent<SequentialEvent>().FinishHim();
		}
		GUILayout.EndArea();
	}
}
