/*
 * On Start, sets this object's x and y scale to the float stored under "AspectRatio" and keeps z
 * at 1, writing only when x differs.
 */
using UnityEngine;

public class DevScaleable : MonoBehaviour {
	
	void Start () {
		Vector3 scale = new Vector3 (1,1,1);
		scale.z = 1.0f;
        scale.x = PlayerPrefs.GetFloat("AspectRatio");
        scale.y = scale.x;

		if (transform.localScale.x != scale.x) {
			Debug.Log ("Dynamically autoscaling " + transform.root.name + " to " + scale.x);
			transform.localScale = scale;
		}
	}
}
