using UnityEngine;

/// <summary>
/// Base of the combatants' skills. Holds what the AI needs to know about a skill's role:
/// categories below Support hit the other side, Support and above help one's own side.
/// </summary>
public class Ability : MonoBehaviour
{
	public enum AICategory
	{
		Attack,
		Support
	}

	public AICategory mAICategory;
}
