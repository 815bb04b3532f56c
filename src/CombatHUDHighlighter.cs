/*
 * Highlights button index button of bar on the combat HUD when enabled, if onEnable is set, or
 * when Run is called; -1 means no button.
 */
using UnityEngine;

public class CombatHUDHighlighter : MonoBehaviour {

	public HUDBar bar;
	public int button = -1;
	public bool onEnable = true;

	void OnEnable () {
		if(onEnable) Run ();
	}
	
	public void Run () {
		if(button != -1){
			DeadAgeCombatHUD.Instance.GetHUDBar().HighlightButton(bar, button);
		}
	}


}
