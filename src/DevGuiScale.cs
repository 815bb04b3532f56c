/*
 * Picks a UI scale factor from the screen's width-to-height ratio once, in Awake, and stores it in
 * PlayerPrefs under "AspectRatio", where DevScaleable reads it in its Start. The stored value
 * persists between runs, so a reader always sees the value from the latest Awake.
 */
using UnityEngine;

public class DevGuiScale : MonoBehaviour {
	public	UIRoot[]	scaleables;
	public	bool		expandScaleable;
	public	Platform	platform;


	public	float	unityScale = 1.0f;
	public	float	iPadScale = 0.75f;
	public	float	androidScale = 0.9f;
	public	float	ratio3_2 = 0.85f;
	

	public UIRoot[] Scaleables		{ get { return scaleables; } set{ scaleables = value; } }
	public float UnityScale		{ get { return unityScale; } set{ unityScale = value; } }
	public float IPadScale		{ get { return iPadScale; } set{ iPadScale = value; } }
	public float AndroidScale	{ get { return androidScale; } set{ androidScale = value; } }
	public float Ratio3_2		{ get { return ratio3_2; } set{ ratio3_2 = value; } }
	public bool ExpandScaleable	{ get { return expandScaleable; } set{ expandScaleable = value; } }



	public enum Platform {
		unity,
		iPad,
		androidTablet,
		aspect3_2
	}


	void Awake(){
		Init ();
		float width = Screen.width;
		float height = Screen.height;
		float aspect = width / height;

		// Thresholds are checked in ascending order, so each branch covers a half-open band. For
		// example, 1024x768 gives 1.33 and so 0.75, and portrait screens below 1.0 also land here.
		if (aspect < 1.4f) {	// iPad, 4:3
			PlayerPrefs.SetFloat("AspectRatio", iPadScale);
		} else if (aspect < 1.5f) {	// 3:2
			PlayerPrefs.SetFloat("AspectRatio", ratio3_2);
		} else if (aspect < 1.7f) {
			PlayerPrefs.SetFloat("AspectRatio", androidScale);
		} else {	// default scale in unity (mac)
			PlayerPrefs.SetFloat("AspectRatio", unityScale);
		}
	}

	/// <summary>
	/// Init runs first in Awake, so these four defaults replace any values set in the inspector
	/// before a scale is chosen.
	/// </summary>
	void Init(){
		UnityScale = 1.0f;
		IPadScale = 0.75f;
		AndroidScale = 0.9f;
		Ratio3_2 = 0.85f;
	}
}
