/*
 * On click, marks the SequentialEvent assigned through MyEvent as finished. It must be assigned
 * before the first click.
 */
using UnityEngine;

public class SEventButton : MonoBehaviour
{
	private SequentialEvent myEvent;

	public SequentialEvent MyEvent
	{
		get
		{
			return this.myEvent;
		}
		set
		{
			this.myEvent = value;
		}
	}

	public SEventButton()
	{
	}

	private void OnClick()
	{
		this.myEvent.Finished = true;
	}
}
