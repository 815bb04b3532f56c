/*
 * On click, stores conditionValue under the condition key in PlayerPrefs, which
 * ConditionalEventManager compares against.
 */
using UnityEngine;

public class SEMCondition : MonoBehaviour
{
	public string condition;

	public int conditionValue;

	public SEMCondition()
	{
	}

	private void OnClick()
	{
		PlayerPrefs.SetInt(this.condition, this.conditionValue);
	}
}
