/*
 * Checks one event of the inherited array per physics tick, advancing i each time. It activates an
 * event when its int matches the PlayerPrefs value of its condition key, and deactivates finished
 * events that ask for it.
 */
using UnityEngine;

public class ConditionalEventManager : SequentialEventManager
{
	public string[] condition;

	public int[] cValue;

	public ConditionalEventManager()
	{
	}

	private void FixedUpdate()
	{
		// Once i passes the last event, every later tick returns here; this method never resets i.
		if (base.i >= this.sEvent.Length)
		{
			return;
		}
		else
		{
			// Events beyond the end of cValue are never activated here. GetInt returns 0 for a
			// missing key, so a cValue of 0 matches an unset condition.
			if (this.cValue.Length > base.i && this.cValue[base.i] == PlayerPrefs.GetInt(this.condition[base.i]))
			{
				if (!this.sEvent[base.i].gameObject.activeSelf)
				{
					this.sEvent[base.i].gameObject.SetActive(true);
				}
			}
			if (this.sEvent[base.i].Finished)
			{
				if (this.sEvent[base.i].disableWhenFinished)
				{
					this.sEvent[base.i].gameObject.SetActive(false);
				}
			}
			base.i = base.i + 1;
			return;
		}
	}
}
