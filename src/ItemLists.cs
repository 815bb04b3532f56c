/*
 * Holds only the ConsumableKind enum, whose single value is heal.
 */
using UnityEngine;

public class ItemLists : MonoBehaviour
{
	public enum ConsumableKind
	{
		heal
	}
}
