/*
 * Drifts the object on a smooth sine path per axis, each axis with a random phase fixed at Start
 * and an amplitude set by x, y or z.
 */
using System;
using UnityEngine;

public class RandomPosition : MonoBehaviour
{
	public int fps = 30;

	public float x = 1f;

	public float y = 2f;

	public float z = 3f;

	private float rangeX;

	private float rangeY;

	private float rangeZ;

	public RandomPosition()
	{
	}

	private void Start()
	{
		// Each phase lies in [0, amplitude), so a larger axis amplitude also spreads its phase
		// offsets wider.
		this.rangeX = UnityEngine.Random.Range(0f, this.x);
		this.rangeY = UnityEngine.Random.Range(0f, this.y);
		this.rangeZ = UnityEngine.Random.Range(0f, this.z);
	}

	private void Update()
	{
		Vector3 step = new Vector3(Time.deltaTime * Mathf.Sin(Time.time + this.rangeX) * this.x, Time.deltaTime * Mathf.Sin(Time.time + this.rangeY) * this.y, Time.deltaTime * Mathf.Sin(Time.time + this.rangeZ) * this.z);
		// deltaTime is applied once. At 30 fps (about 0.033) with x = 1, the largest x step is
		// about 0.033 units per frame.
		base.transform.position = base.transform.position + step;
	}
}
