/*
 * Hides its GameObject 8 seconds after being enabled, counting time from 0 up.
 */
using UnityEngine;

public class LevelOverflow : MonoBehaviour {

	public float time;

	void OnEnable()
	{
		time = 0;
	}

	void OnDisable()
	{
		gameObject.SetActive(false);
		time = 6f;
	}

	void Update()
	{
		time += Time.deltaTime;
		if (time > 8) {
			gameObject.SetActive (false);
		}
	}
}
