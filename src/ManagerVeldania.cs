using UnityEngine;

/// <summary>
/// The other title's manager: it serves that title's combat manager.
/// </summary>
public class ManagerVeldania : MonoBehaviour
{
	private static ManagerVeldania instance;

	public CombatManager combatManager;

	public static ManagerVeldania GetInstance()
	{
		if (instance == null)
			instance = FindObjectOfType<ManagerVeldania>();
		return instance;
	}
}
