using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's named string variables (on the GameManager object), read and set by the sequential events and buttons.
/// An unknown variable reads as an empty string.
/// </summary>
public class GlobalVariables : MonoBehaviour
{
	private Dictionary<string, string> variables = new Dictionary<string, string>();

	public bool HasVariable(string pName)
	{
		return variables.ContainsKey(pName);
	}

	public void CreateNewVariable(string pName, string pValue)
	{
		variables[pName] = pValue;
	}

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
}
