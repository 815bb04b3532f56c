/*
 * Debug GUI with German and English text fields and an Add button. Each GUI pass also opens
 * debugLoca.json from the working directory and closes it when the using block ends.
 */
using System.IO;
using UnityEngine;

public class JSONCreator : MonoBehaviour
{
	string germanText = string.Empty;
	string englishText = string.Empty;

	private void OnGUI()
	{
		GUILayout.BeginArea( new Rect( 0, Screen.height/2, 200, 200 ) );
		GUILayout.BeginVertical();
		germanText = GUILayout.TextField( germanText );
		englishText = GUILayout.TextField( englishText );

		GUILayout.Button( "Add" );
		GUILayout.EndVertical();
		GUILayout.EndArea();

		using( StreamReader sr  = new StreamReader( "debugLoca.json" ) )
		{
		}
	}
}
