/*
 * Declares inspector toggles for logging position and rotation; its OnEnable performs no action.
 */
using UnityEngine;

public class EnableNotice : MonoBehaviour 
{
	[SerializeField] private bool logPosition;
	[SerializeField] private bool logRotation;

	void OnEnable()
	{
	}
}
