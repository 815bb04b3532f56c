/*
 * Shows one combatant's level, localized name, health text and health bar, and can also act as a
 * clickable button. SetPlayer hides the button and resets its function to Nothing, so
 * SetButtonFunction must be called after it for OnClick to forward the character to
 * GUIHandler.CharButtonActivated.
 */
using UnityEngine;

public class UICharQuickInfo : MonoBehaviour
{
	public UILabel mLevel;
	public UILabel mName;
	public UILabel mLiveLabel;
	public UILabel mLiveAmount;
	public UILabel mManaLabel;
	public UILabel mManaAmount;
	public GUIBarHandler mLivebar;
	public GUIBarHandler mManabar;
	
	public Combatant mCharacter;
	public bool mUpdate; //for debugging to check if the character was properly read

	public UISprite mButton;
	public GUIHandler mGUIHandler;
	private GUIButton.eButtonFunction mButtonFunction;

	public void SetPlayer(Combatant pCombatant)
	{
		if(pCombatant == null)
			Debug.LogError("SetPlayer parameter has a null value. Prefight cannot be filled properly");
		mCharacter = pCombatant;
		mLevel.text = Localization.Get("Label_Level") + pCombatant.Level;
		mName.text = Localization.Get (pCombatant.mCombatantID);
		mLiveLabel.text = Localization.Get("Label_Leben");
		// The amount labels read as current then max, for example "40 /100".
		mLiveAmount.text = pCombatant.GetCurrentHP() + " /" + pCombatant.CalculateMaxHP(true);
		mManaLabel.text = Localization.Get("Label_Mana");
		mManaAmount.text = pCombatant.GetCurrentHP() + " /" + pCombatant.CalculateMaxHP(true);
		mLivebar.sliderValue = pCombatant.GetCurrentHP() / pCombatant.CalculateMaxHP(true);
		mManabar.sliderValue = 0.3f;
		mButton.gameObject.SetActive(false);
		mButtonFunction = GUIButton.eButtonFunction.Nothing;
	}

	public void HideBackground()
	{
		mButton.gameObject.SetActive(false);
	}

	public void ShowBackground()
	{
		mButton.gameObject.SetActive(true);
	}

	public void Update()
	{
		// Setting mUpdate refreshes the display from mCharacter once on the next frame, which also
		// clears any button function set earlier.
		if(mUpdate)
		{
			SetPlayer(mCharacter);
			mUpdate = false;
		}
	}

	public void SetButtonFunction(GUIButton.eButtonFunction pFunction, GUIHandler pHandler)
	{
		mButton.gameObject.SetActive(true);
		mButtonFunction = pFunction;
		mGUIHandler = pHandler;
	}

	public void GreyFor(Combatant pPlayer)
	{
		// Only the info whose character equals pPlayer stays white; all others are tinted to 40%
		// grey.
		if(pPlayer.Equals(mCharacter))
			LightUp();
		else
			GreyOut();
	}

	private void GreyOut()
	{
		mButton.color = new Color(0.4f,0.4f,0.4f);
	}

	private void LightUp()
	{
		mButton.color = new Color(1f,1f,1f);
	}

	public void OnClick()
	{
		// Clicks are ignored until a character, a handler and a function other than Nothing are
		// all set.
		if(mCharacter != null && mGUIHandler != null && mButtonFunction != GUIButton.eButtonFunction.Nothing)
		{
			Debug.Log ("Characterinfo got clicked");
			mGUIHandler.CharButtonActivated(mButtonFunction, mCharacter); 
		}
	}
}
