/*
 * Runs a wall search. Start sets Result to "0", shows the wall icon and queues the Wall dialogue.
 * A chosen party member rolls against their Body talent. Success picks one of three loot results,
 * and failure leaves "0", which ResolveEnd turns into damage to that member. The member's index is
 * stored in the Who state between TryDisarm and ResolveEnd, so the Done key must come after a slot
 * choice.
 */
using System;
using UnityEngine;
using PixelCrushers.DialogueSystem;

[System.Serializable]
public class WallProcess: EventProcess
{
	public WallProcess(): base()
	{
	}

	public override string GetId(){
		return "Wall";
	}
	
	public override void Start(){
		base.Start();
		
		states.Add("Result","0");
		
		GuiPopup.ShowPopup(PopupType.Icon,"explore_wall");
		
		DialogueQueue.GetInstance().AddDialogue("Wall");
	}
	
	protected override void OnDataChanged(string key, string value)
	{
		if(key.Contains("Wall_Choice"))
		{
			if(value == "yes")
			{
			}
			else if(value == "no")
			{
				Destroy(true,true);
			}
			else if(int.Parse (value) == 1)
			{
				TryDisarm(0);
			}
			else if(int.Parse (value) == 2)
			{
				TryDisarm(1);
			}
			else if(int.Parse (value) == 3)
			{
				TryDisarm(2);
			}
		}
		if(key.Contains("Wall_Done"))
		{
			ResolveEnd();
		}
	}
	
	private void TryDisarm(int who)
	{
		DialogueQueue.GetInstance().SpecString = ZombieManager.GetInstance().partyManager.GetMemberName (who);
		// Stored so ResolveEnd can find the same member.
		states["Who"] = who.ToString();
		var talent = GetTalentChance(ZombieManager.GetInstance().partyManager.GetParty()[who],PassiveTalentID.Body);
		if(UnityEngine.Random.Range(0,100) < talent)
		{
			// A second roll splits success 33, 33 and 34 percent among results 1, 2 and 3.
			var rand = UnityEngine.Random.Range(0,100);
			if(rand < 33)
			{
				states["Result"] = "1";
			}
			else if(rand < 66)
			{
				states["Result"] = "2";
			}
			else
			{
				states["Result"] = "3";
			}
		}
		else
		{
			states["Result"] = "0";
		}
	}
	
	private void ResolveEnd()
	{
		if(states["Result"] == "0")
		{
			// Reads back the slot saved by TryDisarm; without an earlier slot choice this entry is
			// not set.
			var who = int.Parse(states["Who"] as string);
			DialogueQueue.GetInstance().SpecString = ZombieManager.GetInstance().partyManager.GetMemberName (who);
			var monster = ZombieManager.GetInstance().partyManager.GetParty()[who];
			// Damage is a tenth of maximum HP, so a member with 50 maximum HP loses 5.
			var dmg = new Damage(monster.CalculateMaxHP() * 0.1f,0);
			monster.DealDmgToCurrentHP(dmg);
			// The effect slot depends on whether the member is still above 0 HP after the hit.
			if(monster.GetCurrentHP() > 0)
				monster.SDFX[1].FireInTheHole(false,5f);
			else
				monster.SDFX[0].FireInTheHole(false,5f);
			// This branch shows no popup, so the event ends here as not successful instead of
			// through OnPopupClosed.
			Destroy(true,true);
			Finish(false);
		}
		else if(states["Result"] == "1")
		{
			var item = new TrapMun(1,-1);
			GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup","Berry_Popup_Text",item);
		}
		else if(states["Result"] == "2")
		{
			// Ammo piece type is 0 to 2 and its second argument 3 or 4.
			var item = new AmmoPiece(UnityEngine.Random.Range(0,3),UnityEngine.Random.Range(3,5));
			GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup","Berry_Popup_Text",item);
		}
		else if(states["Result"] == "3")
		{
			var item = new ZombieResource(Ressource.Tools, 2);
			GuiPopup.ShowPopup(PopupType.Text,"Berry_Popup","Berry_Popup_Text",item);
		}
		
	}
	
		
	protected override void OnPopupClosed()
	{
		Destroy(false,true);
		Finish(true);
	}
}
