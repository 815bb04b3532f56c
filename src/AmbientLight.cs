/*
 * Makes a light flicker by setting its intensity each frame to the mean of the last 20 random
 * samples, each between 0 and 2, so it hovers near 1.
 */
using UnityEngine;

public class AmbientLight : MonoBehaviour 
{
	public Light alight;
	private float[] smoothing = new float[20];
	// Use this for initialization
	void Start () {
		for(int i = 0; i < smoothing.Length; i++)
		{
			smoothing[i] = 0f;
		}
		alight = GetComponent<Light>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		float val = 0f;
		// Shifts the window left one slot while summing the kept samples. On the first frame 19
		// zeros plus a new 1.4 give 0.07, so brightness ramps up over 20 frames.
		for (int i = 1; i < smoothing.Length; i++)
		{
			smoothing[i - 1] = smoothing[i];
			val += smoothing[i - 1];
		}
		smoothing[smoothing.Length - 1] = Random.value * 2f;
		val += smoothing[smoothing.Length - 1];
		alight.intensity = val/smoothing.Length;
	}
}
