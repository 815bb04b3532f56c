/*
 * Runs the "Cave" event: a numeric choice has party slot 0 to 2 try a Body talent roll, and the
 * done key makes ResolveEnd act on states["Result"]. A failure ("0") wounds that member and ends
 * the event, while the two success results show a loot popup that OnPopupClosed finishes.
 */
using UnityEngine;

[System.Serializable]
public class CaveProcess : EventProcess
{
	public CaveProcess()
	{
		
	}
	
	public override string GetId()
	{
		return "Cave";
	}
	
	public override void Start()
	{
		base.Start();
		states.Add("Result", "0");
		GuiPopup.ShowPopup(PopupType.Icon, "explore_cave", string.Empty);
		DialogueQueue.GetInstance().AddDialogue("Cave");
	}
	
	protected override void OnDataChanged(string key, string value)
	{
		if (key.Contains("Cave_Choice"))
		{
			if (value == "yes")
				;
			else if (value == "no")
				Destroy(true, true);
			else if(int.Parse(value) == 1)
				TryDisarm(0);
			else if(int.Parse(value) == 2)
				TryDisarm(1);
			else if(int.Parse(value) == 3)
				TryDisarm(2);
		}
		if (key.Contains("Cave_Done"))
		{
			this.ResolveEnd();
		}
	}
	
	void TryDisarm(int who)
	{
		DialogueQueue.GetInstance().SpecString = ZombieManager.GetInstance().partyManager.GetMemberName(who);
		// Stored so that ResolveEnd, which runs on a later key, can find the same member.
		states["Who"] = who.ToString();
		// Passes when the 0–99 roll is below the talent chance; a pass splits evenly between "1"
		// and "2".
		if (UnityEngine.Random.Range(0, 100) < GetTalentChance(ZombieManager.GetInstance().partyManager.GetParty()[who], PassiveTalentID.Body))
		{
			int rnd = UnityEngine.Random.Range(0, 100);
			
			if (rnd < 50)
				states["Result"] = "1";
			else
				states["Result"] = "2";
		}
		else
			states["Result"] = "0";
	}
	
	void ResolveEnd()
	{
		if (states["Result"] == "0")
		{
			int index = int.Parse(states["Who"]);
			DialogueQueue.GetInstance().SpecString = ZombieManager.GetInstance().partyManager.GetMemberName(index);
			Combatant tar = ZombieManager.GetInstance().partyManager.GetParty()[index];
			// Damage is 10 percent of max HP, so a member with 50 max HP loses 5.
			tar.DealDmgToCurrentHP(new Damage(tar.CalculateMaxHP(true) * 0.1f, 0, null));
			// SDFX[1] plays if the member survived, and SDFX[0] plays if HP reached zero.
			if (tar.GetCurrentHP() > 0)
				tar.SDFX[1].FireInTheHole(false, 5);
			else
				tar.SDFX[0].FireInTheHole(false, 5);
			this.Destroy(true, true);
			base.Finish(false);
		}
		else if (states["Result"] == "1")
		{
			Item item = new TrapMun(1, -1);
			GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
		}
		else if (states["Result"] == "2")
		{
			Item item = new AmmoPiece(UnityEngine.Random.Range(0, 3), UnityEngine.Random.Range(2, 5));
			GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
		}
	}
	
	protected override void OnPopupClosed()
	{
		base.Destroy(false, true);
		base.Finish(true);
	}
}
