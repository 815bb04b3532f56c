/*
 * Runs the "Sea" event: a numeric choice has party slot 0 to 2 try a Body talent roll, and the
 * done key makes ResolveEnd act on states["Result"]. A pass ("1") shows one of five loot items
 * that OnPopupClosed finishes, and a failure ("0") wounds the chosen member and ends the event.
 */
using UnityEngine;

[System.Serializable]
public class SeaProcess : EventProcess
{
	public SeaProcess()
	{
		
	}
	
	public override string GetId()
	{
		return "Sea";
	}
	
	public override void Start()
	{
		base.Start();
		states.Add("Result", "0");
		GuiPopup.ShowPopup(PopupType.Icon, "explore_sea", string.Empty);
		DialogueQueue.GetInstance().AddDialogue("Sea");
	}
	
	protected override void OnDataChanged(string key, string value)
	{
		if (key.Contains("Sea_Choice"))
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
		if (key.Contains("Sea_Done"))
		{
			this.ResolveEnd();
		}
	}
	
	void TryDisarm(int who)
	{
		DialogueQueue.GetInstance().SpecString = ZombieManager.GetInstance().partyManager.GetMemberName(who);
		if (UnityEngine.Random.Range(0, 100) < GetTalentChance(ZombieManager.GetInstance().partyManager.GetParty()[who], PassiveTalentID.Body))
			states["Result"] = "1";
		else
		{
			states["Result"] = "0";
			// Stored only on failure, the one path where ResolveEnd needs the member again.
			states["Who"] = who.ToString();
		}
	}

	void ResolveEnd()
	{
		if (states["Result"] == "1")
		{
			// Five bands of 20 rolls: trap ammo, ammo pieces, 6 to 10 mats, gear pieces, or 1 to 2
			// tools.
			int rnd = UnityEngine.Random.Range(0, 100);
			if (rnd < 20)
			{
				Item item = new TrapMun(1, -1);
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
			}
			else if (rnd < 40)
			{
				Item item = new AmmoPiece(UnityEngine.Random.Range(0, 3), UnityEngine.Random.Range(2, 5));
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
			}
			else if (rnd < 60)
			{
				Item item = new ZombieResource(Ressource.Mats, UnityEngine.Random.Range(6, 11));
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
			}
			else if (rnd < 80)
			{
				Item item = new GearPiece(2, UnityEngine.Random.Range(2, 5));
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
			}
			else
			{
				Item item = new ZombieResource(Ressource.Tools, UnityEngine.Random.Range(1, 3));
				GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
			}
		}
		else if (states["Result"] == "0")
		{
			int index = int.Parse(states["Who"]);
			DialogueQueue.GetInstance().SpecString = ZombieManager.GetInstance().partyManager.GetMemberName(index);
			Combatant tar = ZombieManager.GetInstance().partyManager.GetParty()[index];
			// Damage is 10 percent of max HP, so a member with 80 max HP loses 8.
			tar.DealDmgToCurrentHP(new Damage(tar.CalculateMaxHP(true) * 0.1f, 0, null));
			// SDFX[1] plays if the member still has HP, and SDFX[0] plays if none is left.
			if (tar.GetCurrentHP() > 0)
				tar.SDFX[1].FireInTheHole(false, 5);
			else
				tar.SDFX[0].FireInTheHole(false, 5);
			// Finishes with false before destroying, since there is no loot popup to close.
			this.Finish(false);
			Destroy(true, true);
		}
	}
	
	protected override void OnPopupClosed()
	{
		base.Destroy(false, true);
		base.Finish(true);
	}
}
