/*
 * On click, writes conditionValue into the manager's global variable named by condition. The first
 * click creates it and later clicks overwrite it, and a log line names the path taken.
 */
using UnityEngine;

public class VariablesButton : MonoBehaviour
{
	public GameManager manager;

	public string condition;

	public string conditionValue;

	public VariablesButton()
	{
	}

	private void Start()
	{
		// Precondition: the scene needs an object named GameManager with a GameManager component,
		// or this line throws.
		if (this.manager == null)
		{
			this.manager = GameObject.Find("GameManager").GetComponent<GameManager>();
		}
	}

	private void OnClick()
	{
		if (!this.manager.Globals.HasVariable(this.condition))
		{
			this.manager.Globals.CreateNewVariable(this.condition, this.conditionValue);
			Debug.Log(string.Concat(this.condition, " noexistant. Creating new global"));
		}
		else
		{
			this.manager.Globals.SetVariable(this.condition, this.conditionValue);
			Debug.Log(string.Concat(this.condition, " exists. Setting value"));
		}
	}
}
