/*
 * Every frame, sets the attached camera's aspect to the display resolution's width divided by its
 * height.
 */
using UnityEngine;

public class DynamicCamera : MonoBehaviour {

	// Update is called once per frame
	void Update () {
	
        GetComponent<Camera>().aspect = (float)Screen.currentResolution.width / Screen.currentResolution.height;
	}

    
}
