/*
 * Draws a prefight debug menu with three buttons across most of the screen. Only the first
 * button's click is checked, and it finishes this object's SequentialEvent so the fight can begin.
 */
using UnityEngine;

public class DebugPrefightGUI : MonoBehaviour {

		public ManagerSama manager;
	
		private CombatManager cManager;
	
		// Use this for initialization
		void Start () {
			cManager = manager.combatManager;
		}
		
		void OnGUI()
		{
			GUILayout.BeginArea( new Rect( 20, 20, Screen.width-20, Screen.height-20));
			GUILayout.BeginHorizontal("box");
				GUILayout.BeginVertical();
					GUILayout.Label("Mach Mal Watt!");
					GUILayout.BeginHorizontal();
					if(GUILayout.Button("Kampf"))
					{
						GetComponent<SequentialEvent>().FinishHim();
					}
					GUILayout.Button("Inventar");
					GUILayout.Button("Weglaufen");
				GUILayout.EndHorizontal();
			GUILayout.EndVertical();
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
		}
}
