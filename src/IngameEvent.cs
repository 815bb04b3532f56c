/*
 * MonoBehaviour with a private id and duration that nothing here reads or sets.
 */
using UnityEngine;

public class IngameEvent : MonoBehaviour
{
	private string id;

	private int duration;
}
