/*
 * Runs the forest deer event. Start records a Result of 0, shows the deer popup and queues its
 * dialogue, and dialogue data changes drive the rest. Any accepted choice sets Result to 1; on
 * Deer_Done a Result of 1 grants food in a popup whose closing finishes the event, while 0
 * finishes it as failed.
 */
using System;

[Serializable]
public class DeerQuestProcess : EventProcess
{
	public override string GetId()
	{
		return "Deer";
	}

	public override void Start()
	{
		base.Start();
		this.states.Add("Result", "0");
		GuiPopup.ShowPopup(PopupType.Icon, "explore_forest_deer", string.Empty, null, false);
		DialogueQueue.GetInstance().AddDialogue("Forest_Deer_Quest", false);
	}

	protected override void OnDataChanged(string key, string value)
	{
		if (key.Contains("Deer_Choice"))
		{
			if (value == "yes")
			{
				this.TryDisarm(0);
			}
			else if (value == "no")
			{
				this.Destroy(true, true);
			}
			else if (int.Parse(value) == 1)
			{
				this.TryDisarm(0);
			}
			else if (int.Parse(value) == 2)
			{
				this.TryDisarm(1);
			}
			else if (int.Parse(value) == 3)
			{
				this.TryDisarm(2);
			}
		}
		if (key.Contains("Deer_Done"))
		{
			if (this.states["Result"] == "1")
			{
				// Integer Random.Range excludes its maximum, so the reward is 3 or 4 food.
				ZombieResource item = new ZombieResource(Ressource.Food, UnityEngine.Random.Range(3, 5));
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item, false);
			}
			else
			{
				base.Finish(false);
				this.Destroy(true, true);
			}
		}
	}

	private void TryDisarm(int who)
	{
		this.states["Result"] = "1";
	}

	protected override void OnPopupClosed()
	{
		this.Destroy(false, true);
		base.Finish(true);
	}
}
