using UnityEngine;

/// <summary>
/// Lets a buff bring extra fighters into the combat (BuffOnActionBegin.spawn), through the
/// SpawnCombatant set up for it.
/// </summary>
public class BuffSpawn : MonoBehaviour
{
	public SpawnCombatant spawner;

	public void Spawn()
	{
		if (spawner == null)
			spawner = GetComponent<SpawnCombatant>();
		if (spawner != null)
			spawner.Spawn();
	}
}
