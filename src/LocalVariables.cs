using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One combatant's blackboard for its combat sequence: the chosen skill, its target(s), the damage
/// dealt, and named string variables for the sequential events.
/// </summary>
public class LocalVariables : MonoBehaviour
{
	private Dictionary<string, string> variables = new Dictionary<string, string>();

	public SkillActive Skill { get; set; }
	public Combatant Target { get; set; }
	public Encounter Targets { get; set; }
	public Damage Damage { get; set; }

	public void SetVariable(string pName, string pValue)
	{
		variables[pName] = pValue;
	}

	public string GetVariable(string pName)
	{
		string value;
		if (pName != null && variables.TryGetValue(pName, out value))
			return value;
		return string.Empty;
	}

	public void ResetVariables()
	{
		variables.Clear();
		Skill = null;
		Target = null;
		Targets = null;
		Damage = null;
	}
}
