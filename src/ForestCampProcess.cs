/*
 * Runs the "ForestCamp" event: a "no" choice destroys it, and the done key rolls one of four loot
 * items and shows it, with OnPopupClosed finishing the event once that popup closes.
 */
using UnityEngine;

[System.Serializable]
public class ForestCampProcess : EventProcess
{
	public ForestCampProcess()
	{
		
	}
	
	public override string GetId()
	{
		return "ForestCamp";
	}
	
	public override void  Start()
	{
		base.Start();
		states.Add("Result", "0");
		GuiPopup.ShowPopup(PopupType.Icon, "explore_forest_camp", string.Empty);
		DialogueQueue.GetInstance().AddDialogue("Forest_Camp");
	}
	
	protected override void OnDataChanged(string key, string value)
	{
		if (key.Contains("ForestCamp_Choice"))
		{
			// A "yes" changes nothing here; loot comes only when the done key arrives.
			if (value == "yes")
				;
			else if (value == "no")
				Destroy(true, true);
		}
		if (key.Contains("ForestCamp_Done"))
		{
			int rnd = UnityEngine.Random.Range(0, 100);
			// Four bands of 25 rolls: trap ammo, ammo pieces, a snack, or tools.
			if (rnd < 25)
			{
				// Range(2, 4) gives an amount of 2 or 3.
				Item item = new TrapAmmoPiece( 1, UnityEngine.Random.Range(2, 4));
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
			}
			else if (rnd < 50)
			{
				Item item = new AmmoPiece(UnityEngine.Random.Range(0, 3), UnityEngine.Random.Range(2, 4));
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
			}
			else if (rnd < 75)
			{
				// The first argument is 5, 10 or 15.
				Item item = new Snack(UnityEngine.Random.Range(1, 4) * 5, 1);
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
			}
			else
			{
				Item item = new ZombieResource(Ressource.Tools, UnityEngine.Random.Range(1, 3));
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
			}
		}
	}
	
	protected override void OnPopupClosed()
	{
		base.Destroy(false, true);
		base.Finish(true);
	}
}
