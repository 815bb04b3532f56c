using PixelCrushers.DialogueSystem;
using UnityEngine;

/// <summary>
/// The member area of the Book's left side (LeftSide.memberArea), shown with the Inventory page:
/// the active member's name and stats sheet (GuiStats), and the buttons that switch to the next or
/// previous member: of the camp in the camp, of the guards in a camp defense, of the party in a fight.
/// </summary>
public class GuiMemberArea : Page
{
	public UILabel memberName;
	public GuiStats stats;

	public override void UpdateData()
	{
		ZombieCombatant member = LeftSide.GetActiveCombatant;
		if (member.MainCharacter)
			memberName.text = Lua.Run("return Variable[\"PlayerName\"]").AsString;
		else
			memberName.text = Localization.Get(member.mCombatantID);
		stats.UpdateCombatantStats(member);
	}

	public void NextMember()
	{
		if (Book.state == Book.State.none)
			LeftSide.NextCampMember();
		else if (ZombieManager.GetInstance().adventureManager.IsCampDefending())
			LeftSide.NextGuardMember();
		else
			LeftSide.NextPartyMember();
	}

	public void PrevMember()
	{
		if (Book.state == Book.State.none)
			LeftSide.PrevCampMember();
		else if (ZombieManager.GetInstance().adventureManager.IsCampDefending())
			LeftSide.PrevGuardMember();
		else
			LeftSide.PrevPartyMember();
	}
}
