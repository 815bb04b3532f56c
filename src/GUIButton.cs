/*
 * Forwards clicks to a GUIHandler as one of the listed button functions, unless a BlockableButton
 * on the same object is blocked, and optionally updates its label text and sprite name.
 */
using UnityEngine;

public class GUIButton : MonoBehaviour {
	public UILabel mLabel;
	public UISprite mSprite;

	public enum eButtonFunction : int{ 
		Inventory,
		Skills,
		Attack,
		Retreat,
		Tavern,
		Adventure,
		Achievements,
		Quest,
		Shop,
		MainMenu,
		AcceptQuest,
		Facebook,
		Options,
		MoreGames,
		SkillPlus,
		SkillMinus,
		CharacterTalent,
		CharacterInventory,
		TalentsBack,
		Nothing,
		DungeonStart,
		Sell,
		Equip,
		Drop};
	public eButtonFunction mButtonFunction;
	private GUIHandler mGUIHandler;

	/// <summary>
	/// Call before any click, since mGUIHandler is only assigned here.
	/// </summary>
	public void SetFunction(eButtonFunction pButtonFunction, GUIHandler pGUIHandler){
		mGUIHandler = pGUIHandler;
		mButtonFunction = pButtonFunction;
	}

	public void OnClick(){
		// With no BlockableButton the click always passes; with one, only while Blocked is false.
		if (!GetComponent<BlockableButton>() || (GetComponent<BlockableButton>() && !GetComponent<BlockableButton>().Blocked))
			mGUIHandler.ButtonActivated(mButtonFunction);
	}

	public void SetText(string pString){
		// Without an assigned label the call does nothing.
		if (null!=mLabel)
			mLabel.text = pString;
	}
	public void SetSprite(string pString){
		if (null!=mSprite)
			mSprite.spriteName = pString;
	}
}
