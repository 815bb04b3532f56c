/*
 * An empty component: its Start and Update methods do nothing.
 */
using UnityEngine;

public class DungeonStats : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
