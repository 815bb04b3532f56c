/*
 * Runs a screen-based menu UI. Code that wants a different screen sets one of the public boolean
 * flags. Update clears each set flag once per frame and calls GoTo, which hides every widget
 * through GuiClear and then turns on and sets up only the widgets that screen uses. Button presses
 * come back through ButtonActivated and CharButtonActivated; these set a flag for the next frame,
 * call GoTo at once, or refresh the current screen in place. The characters shown come from the
 * party manager, and the first party member becomes the active player on every screen change.
 */
using UnityEngine;
using System;

/// <summary>
/// Every widget field that GuiClear touches is dereferenced without a null check, so each one must
/// be assigned in the inspector or every screen change throws.
/// </summary>
public class GUIHandler : MonoBehaviour {

	/// <summary>
	/// GoTo's switch has a case for every named value here. An integer cast to this enum outside
	/// the named range reaches the default branch, which just clears the screen a second time.
	/// </summary>
	public enum GUIType {
		MainMenu,
        Prefight,
        Postfight,
        Tavern,
        Adventure,
        Quest,
        Talents,
		ExAngel,
		ExMerchant,
		ExChest,
		Inventory
	};
    /// <summary>
    /// The values are explicit, starting at 1. Any other value, such as 0, reaches DisplayExplore's
    /// default branch, which shows the chest sprite with an empty description.
    /// </summary>
    public enum ExploreType { 
        Merchant = 1,
        Chest = 2,
        Angel = 3
    };
    /// <summary>
    /// Update checks these in a fixed order: Prefight, MainMenu, Tavern, Inventory, Adventure,
    /// Quest, Talents, Postfight, then the three explore flags. If several are set in one frame,
    /// GoTo runs for each in that order and the screen ends up as the last one. For example, Tavern
    /// and Quest set together leave the Quest screen showing.
    /// </summary>
    public bool mGoToPrefight, mGoToPostfight, mGoToMainMenu, mGoToTavern, mGoToAdventure, mGoToQuest, mGoToTalents, mGoToExploreAngel, mGoToExploreMerchant, mGoToExploreChest, mGoToInventory;

	/// <summary>
	/// Group 0
	/// </summary>
	/// 

	public UISprite mBgTransparent, mLogo, mLeftSidePicture, mRightSidePicture, mPaperDoll;

	public string mTrenn0;

	/// <summary>
	/// Group 1
	/// </summary>
	public UICharQuickInfo mInfoChar1, mInfoChar2;
	/// <summary>
	/// Header labels for the dungeon name and level. Only the Prefight and explore screens turn
	/// them on.
	/// </summary>
	public UILabel mAreaName, mAreaDepth;
	
	/// <summary>
	/// Filled by DisplayCharInfo, DisplayTalents and DisplayInventory from the party list.
	/// DisplayCharInfo changes mPlayer2 only when the party has a second member.
	/// </summary>
	public Combatant mPlayer1, mPlayer2;

	public string mTrenn1;

	/// <summary>
	/// Group 2
	/// </summary>
	/// 
	public GUITalentsInfo mTalentDescription;
	public GUIItemInfo mItemDescription;
	public GUIInventoryOrganizer mInvOrganizer;
	public GUIAttributeGroup mAttributes;
	public GUIEquipment mEquipment;

	public string mTrenn2;

	/// <summary>
	/// Group3: Quests, PostFight
	/// </summary>
	public GUIQuestDisplay mQuestDisplayT, mQuestDisplayM, mQuestDisplayB;	
	/// <summary>
	/// Turned on only by the Postfight screen.
	/// </summary>
	public GUILootBottom mLootBottom;
	public GUIShowcaseItem mShowcaseItem;

	/// <summary>
	/// Group 3.5 Quests, Angel, Potion, 
	/// </summary>
	public GUIQuestClient mQuestClient1, mQuestClient2, mQuestClient3;
	public UISprite mQuestClient1IP, mQuestClient2IP, mQuestClient3IP;

	/// <summary>
	/// Group 4: Level
	/// </summary>
	/// 
	public UISprite mAdvMapHouse, mAdvMapHospital;
	/// <summary>
	/// The quest picked on the Adventure screen, set by AdventureDisplayLocation. The DungeonStart
	/// button reads its dungeon when pressed.
	/// </summary>
	public QuestBase1 mAdvQuest;
	public UILabel mExploreDesc;

	/// <summary>
	/// Group 5
	/// </summary>
	public GUIButton mButtonll, mButtonlr, mButtonrl, mButtonrr;
	/// <summary>
	/// Group 5b
	/// </summary>
	public GUIButton mButtonMMlo, mButtonMMro, mButtonMMlu, mButtonMMru;
	/// <summary>
	/// Group 5c
	/// </summary>
	public GUIButton mButtonBottomL, mButtonBottomM, mButtonBottomR;
	
	/// <summary>
	/// Group 6:
	/// </summary>
	public GUITalentKnods mTalentKnods;
	/// <summary>
	/// The talent icon widget. It is pointed at a character together with mTalentKnods in
	/// DisplayTalents and CharButtonActivated.
	/// </summary>
	public GUITalentIcons mTalentImages;

	public string mTrenn55;

	/// <summary>
	/// Managers and data instances
	/// </summary>
	public ManagerSama mMainManager;

	/// <summary>
	/// Die Backgrounds und Panels und Sprites ;)
	/// </summary>
	/// 
	public UIAtlas mTavernBG, mPrefightBG, mDungeonBook, mMidGrounds, mQuestAdventBook, mAdventureMap, mTalentsBook, mExploreBook;

	// Here for now for combat GUI
	Combatant mActivePlayer;

	/// <summary>
	/// The inspector value takes priority. The lookup by scene object name is only a fallback, and
	/// if no object has that name, Find returns null and the GetComponent call throws.
	/// </summary>
	void Start () {
		if(mMainManager == null)
		{
			mMainManager = GameObject.Find("ManagerSama").GetComponent<ManagerSama>();
		}
	}

	// Update is called once per frame
	public void	Update()
	{
		// Each flag is cleared before GoTo runs. A screen change that throws is therefore not
		// retried on every following frame.
		if(mGoToPrefight)
		{
			mGoToPrefight= false;
			GoTo(GUIType.Prefight);
		}
		if(mGoToMainMenu)
		{
			mGoToMainMenu = false;
			GoTo(GUIType.MainMenu);
            // Base music restarts only when the main menu is reached through this flag. Calling
            // GoTo(GUIType.MainMenu) directly does not play it.
            mMainManager.gameManager.PlayBaseMusic();
		}
		if(mGoToTavern)
		{
			mGoToTavern = false;
			GoTo(GUIType.Tavern);
		}
        if (mGoToInventory)
        {
            mGoToInventory = false;
            GoTo(GUIType.Inventory);
        }
		if(mGoToAdventure)
		{
			mGoToAdventure = false;
			GoTo(GUIType.Adventure);
		}
		if(mGoToQuest)
		{
			mGoToQuest = false;
			GoTo(GUIType.Quest);
		}
		if(mGoToTalents)
		{
			mGoToTalents = false;
			GoTo(GUIType.Talents);
		}
		if(mGoToPostfight)
		{
			mGoToPostfight = false;
			GoTo(GUIType.Postfight);
		}
		
		if(mGoToExploreAngel)
		{
			mGoToExploreAngel = false;
			GoTo(GUIType.ExAngel);
		}
		if(mGoToExploreMerchant)
		{
			mGoToExploreMerchant = false;
			GoTo(GUIType.ExMerchant);
		}
		if(mGoToExploreChest)
		{
			mGoToExploreChest = false;
			GoTo(GUIType.ExChest);
		}

	}


	/// <summary>
	/// Every screen starts from a blank state: GuiClear hides everything, then the case below turns
	/// on only what that screen needs. Widgets a case does not turn on stay hidden even if their
	/// function or sprite is set.
	/// </summary>
	public void GoTo (GUIType pGUIType)
	{
        GuiClear();
		
		// An empty party makes index 0 throw here. Every screen change resets the active player to
		// the first member, so UpdateInventory targets that member until CharButtonActivated picks
		// another.
		Combatant[] partyArray = mMainManager.partyManager.GetParty().ToArray(); //Familie: Array braucht man nie, hat aber auch kein Update Feature...
        mActivePlayer = partyArray[0];
		
        switch (pGUIType)
        {
            case GUIType.MainMenu:
                {
                    // The main menu shows the logo, the four centre buttons and all three bottom
                    // buttons. Each button gets its function and its sprite.
                    mLogo.gameObject.SetActive(true);
                    DisplayCharInfo();
                    mButtonMMlo.gameObject.SetActive(true);
                    mButtonMMlo.SetFunction(GUIButton.eButtonFunction.Tavern,this);
                    mButtonMMlo.SetSprite("ButtonTavernMain");
                    mButtonMMro.gameObject.SetActive(true);
                    mButtonMMro.SetFunction(GUIButton.eButtonFunction.Adventure,this);
                    mButtonMMro.SetSprite("ButtonMapMain");
                    mButtonMMlu.gameObject.SetActive(true);
                    mButtonMMlu.SetFunction(GUIButton.eButtonFunction.Inventory, this);
                    mButtonMMlu.SetSprite("ButtonInventoryMain");
                    mButtonMMru.gameObject.SetActive(true);
                    mButtonMMru.SetFunction(GUIButton.eButtonFunction.Skills, this);
                    mButtonMMru.SetSprite("ButtonSkillsMain");
                    mButtonBottomL.gameObject.SetActive(true);
                    mButtonBottomL.SetFunction(GUIButton.eButtonFunction.Options, this);
                    mButtonBottomL.SetSprite("ButtonBottomOptions");
                    mButtonBottomM.gameObject.SetActive(true);
                    mButtonBottomM.SetFunction(GUIButton.eButtonFunction.MoreGames, this);
                    mButtonBottomM.SetSprite("ButtonBottomGames");
                    mButtonBottomR.gameObject.SetActive(true);
                    mButtonBottomR.SetFunction(GUIButton.eButtonFunction.Facebook, this);
                    mButtonBottomR.SetSprite("ButtonBottomFacebook");
                    break;
                }
            case GUIType.Adventure:
                {
                    // Both map building sprites start dimmed to 0.4 grey. AdventureDisplayLocation
                    // brightens one of them once a quest is picked.
                    mBgTransparent.gameObject.SetActive(true);
                    mBgTransparent.atlas = mQuestAdventBook;
                    mBgTransparent.spriteName = "BackgroundQuestAdv";
                    mLeftSidePicture.gameObject.SetActive(true);
                    mLeftSidePicture.atlas = mAdventureMap;
                    mLeftSidePicture.spriteName = "MapStreets";
                    mAdvMapHouse.gameObject.SetActive(true);
                    mAdvMapHospital.gameObject.SetActive(true);
                    mAdvMapHouse.color = new Color(0.4f, 0.4f, 0.4f);
                    mAdvMapHospital.color = new Color(0.4f, 0.4f, 0.4f);
                    DisplayCharInfo();
                    DisplayAdventure();
                    // The bottom-left button gets DungeonStart but stays hidden from GuiClear.
                    // AdventureDisplayLocation checks for this function value and shows the button
                    // only once a quest is chosen.
                    mButtonBottomL.SetFunction(GUIButton.eButtonFunction.DungeonStart, this);
                    mButtonBottomL.SetSprite("ButtonTravel");
                    mButtonBottomR.gameObject.SetActive(true);
                    mButtonBottomR.SetFunction(GUIButton.eButtonFunction.MainMenu,this);
                    mButtonBottomR.SetSprite("ButtonBottomBack");
                    break;
                }
            case GUIType.Quest:
                {
                    mBgTransparent.gameObject.SetActive(true);
                    mBgTransparent.atlas = mQuestAdventBook;
                    mBgTransparent.spriteName = "BackgroundQuestAdv";
                    mLeftSidePicture.gameObject.SetActive(true);
                    mLeftSidePicture.atlas = mMidGrounds;
                    mLeftSidePicture.spriteName = "TavernFull";
                    DisplayCharInfo();
                    // A null quest leaves the bottom quest display empty. The Accept button's
                    // function is set but it stays hidden until QuestClientIsChosen finds a quest
                    // to show.
                    DisplayQuest(mQuestDisplayB, null);
                    DisplayQuestClients(true);
                    mButtonBottomL.SetFunction(GUIButton.eButtonFunction.AcceptQuest, this);
                    mButtonBottomL.SetSprite("ButtonBottomTalk");
                    mButtonBottomR.gameObject.SetActive(true);
                    mButtonBottomR.SetFunction(GUIButton.eButtonFunction.Tavern, this);
                    mButtonBottomR.SetSprite("ButtonBottomBack");
                    break;
                }
            case GUIType.Tavern:
                {
                    // The tavern uses its own background atlas and an empty-tavern midground. The
                    // Quest screen reuses the same midground atlas with a full-tavern sprite.
                    mBgTransparent.gameObject.SetActive(true);
                    mBgTransparent.atlas = mTavernBG;
                    mBgTransparent.spriteName = "BackgroundLeftTrans";
                    mLeftSidePicture.gameObject.SetActive(true);
                    mLeftSidePicture.atlas = mMidGrounds;
                    mLeftSidePicture.spriteName = "TavernEmpty";
                    DisplayCharInfo();
                    mButtonMMlo.gameObject.SetActive(true);
                    mButtonMMlo.SetFunction(GUIButton.eButtonFunction.Quest, this);
                    mButtonMMlo.SetSprite("ButtonQuestMain");
                    mButtonMMro.gameObject.SetActive(true);
                    mButtonMMro.SetFunction(GUIButton.eButtonFunction.Adventure, this);
                    mButtonMMro.SetSprite("ButtonMapMain");
                    mButtonMMlu.gameObject.SetActive(true);
                    mButtonMMlu.SetFunction(GUIButton.eButtonFunction.Shop, this); //Haendler als Verkaeufer
                    mButtonMMlu.SetSprite("ButtonMerchantMain");
                    mButtonMMru.gameObject.SetActive(true);
                    mButtonMMru.SetFunction(GUIButton.eButtonFunction.Achievements, this);
                    mButtonMMru.SetSprite("ButtonAchievementsMain");
                    mButtonBottomR.gameObject.SetActive(true);
                    mButtonBottomR.SetFunction(GUIButton.eButtonFunction.MainMenu, this);
                    mButtonBottomR.SetSprite("ButtonBottomBack");
                    break;
                }
            case GUIType.Talents:
                {
                    // Talents does not call DisplayCharInfo, because DisplayTalents sets up both
                    // character panels itself with talent-specific button functions.
                    mBgTransparent.gameObject.SetActive(true);
                    mBgTransparent.atlas = mTalentsBook;
                    mBgTransparent.spriteName = "BackgroundTalente";
                    DisplayTalents();
                    mButtonBottomR.gameObject.SetActive(true);
                    mButtonBottomR.SetFunction(GUIButton.eButtonFunction.TalentsBack, this);
                    mButtonBottomR.SetSprite("ButtonBottomBack");
                    break;
                }
            case GUIType.Postfight:
                {
                    DisplayPostfight();
                    break;
                }
            case GUIType.Inventory:
                {
                    DisplayInventory();
                    break;
                }
            case GUIType.Prefight:
                {
                    // The atlas falls back to mDungeonBook when there is no active dungeon or it
                    // has no atlas of its own. The sprite name is the same in both cases, so each
                    // atlas must contain it.
                    ShowBackground(mBgTransparent, mPrefightBG, "ui_background_preafter");
                    mLeftSidePicture.gameObject.SetActive(true);
                    if (mMainManager.gameManager.GetActiveDungeon() != null && mMainManager.gameManager.GetActiveDungeon().mAtlas != null)
                    {
                        mLeftSidePicture.atlas = mMainManager.gameManager.GetActiveDungeon().mAtlas;
                    }
                    else
                    {
                        mLeftSidePicture.atlas = mDungeonBook;
                    }
                    mLeftSidePicture.spriteName = "DungeonPsychMain";
                    mRightSidePicture.gameObject.SetActive(true);
                    DisplayCharInfo();
                    mAreaName.gameObject.SetActive(true);
                    if (mMainManager.gameManager.GetActiveDungeon() != null)
                    {
                        // The dungeon ID itself is the localization key for the displayed area
                        // name.
                        mAreaName.text = Localization.Get(mMainManager.gameManager.GetActiveDungeon().mDungeonID);
                    }
                    else
                    {
                        mAreaName.text = "No Dungeon";
                    }
                    mAreaDepth.gameObject.SetActive(true);
                    if (mMainManager.gameManager.GetActiveDungeon() != null)
                    {
                        // For a dungeon at level 3, this shows the localized level label, a space,
                        // then 3.
                        mAreaDepth.text = Localization.Get("Label_Level") + " " + mMainManager.gameManager.GetActiveDungeon().GetDungeonLevel(); ;
                    }
                    else
                    {
                        mAreaDepth.text = "No DungeonDepth";
                    }
                    // These four buttons are labelled with localized text through SetText rather
                    // than given sprites.
                    mButtonll.gameObject.SetActive(true);
                    mButtonll.SetFunction(GUIButton.eButtonFunction.Inventory, this);
                    mButtonll.SetText(Localization.Get("Button_Inventar"));
                    mButtonlr.gameObject.SetActive(true);
                    mButtonlr.SetFunction(GUIButton.eButtonFunction.Skills, this);
                    mButtonlr.SetText(Localization.Get("Button_Faehigkeiten"));
                    mButtonrl.gameObject.SetActive(true);
                    mButtonrl.SetFunction(GUIButton.eButtonFunction.Attack, this);
                    mButtonrl.SetText(Localization.Get("Button_Angriff"));
                    mButtonrr.gameObject.SetActive(true);
                    mButtonrr.SetFunction(GUIButton.eButtonFunction.Retreat, this);
                    mButtonrr.SetText(Localization.Get("Button_Flucht"));
                    break;
                }
            case GUIType.ExAngel:
                {
                    DisplayExplore(ExploreType.Angel);
                    break;
                }
            case GUIType.ExMerchant:
                {
                    DisplayExplore(ExploreType.Merchant);
                    break;
                }
            case GUIType.ExChest:
                {
                    DisplayExplore(ExploreType.Chest);
                    break;
                }
            default:
                {
                    GuiClear();
                    break;
                }
        }
    }

	/// <summary>
	/// Requires at least one party member. With a one-member party, mPlayer2 keeps whatever it held
	/// before (null if never set), and that value is still handed to the second panel, which is
	/// turned on regardless.
	/// </summary>
	public void DisplayCharInfo ()
	{
			Combatant[] partyArray = mMainManager.partyManager.GetParty().ToArray(); 
            mPlayer1 = partyArray[0];
            if (partyArray.Length > 1)
            {
                mPlayer2 = partyArray[1];
            }
			mInfoChar1.gameObject.SetActive(true);
			mInfoChar2.gameObject.SetActive(true);
			mInfoChar1.SetPlayer(mPlayer1);
			mInfoChar2.SetPlayer(mPlayer2);
	}

	public void DisplayPostfight()
	{    
        // Uses the same dungeon-atlas fallback as Prefight, but sets both sprites through
        // ShowBackground.
        ShowBackground(mBgTransparent, mQuestAdventBook, "BackgroundQuestAdv");
        UIAtlas tmpAtlas = mDungeonBook;
        string tmpName = string.Empty;
        if (mMainManager.gameManager.GetActiveDungeon() != null && mMainManager.gameManager.GetActiveDungeon().mAtlas != null)
        {
            tmpAtlas = mMainManager.gameManager.GetActiveDungeon().mAtlas;
        }
        tmpName = "DungeonPsychMain";
        ShowBackground(mLeftSidePicture, tmpAtlas, tmpName);
        DisplayCharInfo();
        // The item description and the showcase each get their item from a separate GetLoot(false)
        // call.
        mItemDescription.SetItem(mMainManager.lootManager.GetLoot(false));
        mItemDescription.gameObject.SetActive(true);
        mShowcaseItem.SetItem(mMainManager.lootManager.GetLoot(false));
        mShowcaseItem.gameObject.SetActive(true);
        mLootBottom.gameObject.SetActive(true);
        // A null sprite leaves each button's current sprite unchanged, because these buttons are
        // labelled by SetText on the following line.
        ShowButton(mButtonll, GUIButton.eButtonFunction.Inventory, null);
        mButtonll.SetText(Localization.Get("Button_Inventar"));
        ShowButton(mButtonlr, GUIButton.eButtonFunction.Skills, null);
        mButtonlr.SetText(Localization.Get("Button_Faehigkeiten"));
        ShowButton(mButtonrl, GUIButton.eButtonFunction.Attack, null);
        // The Attack function is reused here, labelled with the localized continue text.
        mButtonrl.SetText(Localization.Get("Button_Fortsetzen"));
        ShowButton(mButtonrr, GUIButton.eButtonFunction.Retreat,null);
        mButtonrr.SetText(Localization.Get("Button_Flucht"));
	}

    public void DisplayAdventure ()
	{
	}

    /// <summary>
    /// Shares the Prefight header logic (background, dungeon atlas fallback, area name and level).
    /// It then picks a right-side picture from mExploreBook and a description by explore type.
    /// </summary>
    public void DisplayExplore(ExploreType pType)
    { 
        ShowBackground(mBgTransparent, mPrefightBG, "ui_background_preafter");
        mLeftSidePicture.gameObject.SetActive(true);
        if (mMainManager.gameManager.GetActiveDungeon() != null && mMainManager.gameManager.GetActiveDungeon().mAtlas != null)
        {
            mLeftSidePicture.atlas = mMainManager.gameManager.GetActiveDungeon().mAtlas;
        }
        else
        {
            mLeftSidePicture.atlas = mDungeonBook;
        }
        mLeftSidePicture.spriteName = "DungeonPsychMain";
        DisplayCharInfo();
        mAreaName.gameObject.SetActive(true);
        if (mMainManager.gameManager.GetActiveDungeon() != null)
        {
            mAreaName.text = Localization.Get(mMainManager.gameManager.GetActiveDungeon().mDungeonID);
        }
        else
        {
            mAreaName.text = "No Dungeon";
        }
        mAreaDepth.gameObject.SetActive(true);
        if (mMainManager.gameManager.GetActiveDungeon() != null)
        {
            mAreaDepth.text = Localization.Get("Label_Level") + " " + mMainManager.gameManager.GetActiveDungeon().GetDungeonLevel(); ;
        }
        else
        {
            mAreaDepth.text = "No DungeonDepth";
        }
        string tmpSpriteName = string.Empty;
        string tmpDescName = string.Empty;
        switch (pType)
        {
            // The angel encounter shows the healed text. Its only button is bottom-right, which
            // returns to the Adventure screen with the travel sprite.
            case ExploreType.Angel:
                {
                    tmpSpriteName = "Angel";
                    tmpDescName = Localization.Get("Text_Geheilt");
                    ShowButton(mButtonBottomR, GUIButton.eButtonFunction.Adventure, "ButtonTravel");
                    break;
                }
            case  ExploreType.Chest:
                {
                    tmpSpriteName = "Chest";
                    tmpDescName = Localization.Get("Text_Truhe");
                    // The chest's bottom-right button still leads to the Adventure screen; only
                    // its sprite differs from the angel's.
                    ShowButton(mButtonBottomR, GUIButton.eButtonFunction.Adventure, "ButtonBottomBuy");
                    break;
                }
            case  ExploreType.Merchant:
                {
                    tmpSpriteName = "Merchant";
                    tmpDescName = Localization.Get("Text_Haendler");
                    ShowButton(mButtonBottomR, GUIButton.eButtonFunction.Adventure, "ButtonTravel");
                    // Only the merchant shows a second button, bottom-left, with the Shop
                    // function.
                    ShowButton(mButtonBottomL, GUIButton.eButtonFunction.Shop, "ButtonBottomEquip");
                    break;
                }
            default:
                {
                    tmpSpriteName = "Chest";
                    tmpDescName = string.Empty;
                    break;
                }
        }
        mRightSidePicture.gameObject.SetActive(true);
        ShowBackground(mRightSidePicture, mExploreBook, tmpSpriteName);
        
        mExploreDesc.gameObject.SetActive(true);
        mExploreDesc.text = tmpDescName;
    }

    /// <summary>
    /// Sets the atlas before the sprite name so the name refers to a sprite in the newly assigned
    /// atlas.
    /// </summary>
    private void ShowBackground(UISprite pSprite, UIAtlas pAtlas, string pSpritename)
    {
        pSprite.gameObject.SetActive(true);
        pSprite.atlas = pAtlas;
        pSprite.spriteName = pSpritename;
    }

    /// <summary>
    /// Pass null for pSpritename to keep the button's current sprite, as DisplayPostfight does
    /// before setting a text label.
    /// </summary>
    private void ShowButton(GUIButton pButton, GUIButton.eButtonFunction pFunction, string pSpritename)
    {
        pButton.gameObject.SetActive(true);
        pButton.SetFunction(pFunction, this);
        if (pSpritename != null)
        {
            pButton.SetSprite(pSpritename);
        }
    }

	public void DisplayQuestClients(bool mNewQuests)
	{
        QuestBase1[] tmpQuestArray = null;
        for (int i = 0; tmpQuestArray != null && tmpQuestArray.Length > i; i++)
        {
            // Each quest's giver ID is matched against the three fixed client slots. A match marks
            // that client pending and hides its indicator sprite.
            if (tmpQuestArray[i].mQuestGiver.Equals("Lola"))
            {
                mQuestClient3.QuestPending();
                mQuestClient3IP.gameObject.SetActive(false);
            }
            if (tmpQuestArray[i].mQuestGiver.Equals("Jericho"))
            {
                mQuestClient2.QuestPending();
                mQuestClient2IP.gameObject.SetActive(false);
            }
            
            if (tmpQuestArray[i].mQuestGiver.Equals("Jessica"))
            {
                mQuestClient1.QuestPending();
                mQuestClient1IP.gameObject.SetActive(false);
            }
        }
		// All three quest clients are turned on at the end, whatever state the loop left them in.
		mQuestClient1.gameObject.SetActive(true);
		mQuestClient2.gameObject.SetActive(true);
		mQuestClient3.gameObject.SetActive(true);
	}

	/// <summary>
	/// Turns on the bottom quest display and gives it the quest, or null for an empty letter, along
	/// with this handler for callbacks.
	/// </summary>
	public void DisplayQuest(GUIQuestDisplay pDisplay, QuestBase1 pQuest)
	{

        mQuestDisplayB.gameObject.SetActive(true);
        mQuestDisplayB.SetQuest(pQuest,this);
	}

	public void DisplayTalents()
	{
		mTalentKnods.gameObject.SetActive(true);
        // Indexes the party list directly, so this screen needs at least two party members or it
        // throws.
        mPlayer1 = mMainManager.partyManager.party[0];
        mPlayer2 = mMainManager.partyManager.party[1];
		mTalentKnods.SetPlayer(mPlayer1, this);
		mTalentImages.SetPlayer(mPlayer1, this);
		mTalentDescription.gameObject.SetActive(true);
		mInfoChar1.SetPlayer(mPlayer1);
		mInfoChar1.gameObject.SetActive(true);
		mInfoChar1.SetButtonFunction(GUIButton.eButtonFunction.CharacterTalent,this);
		// Both panels are greyed relative to the first player, since that is the character whose
		// talents are shown at first.
		mInfoChar1.GreyFor(mPlayer1);
		mInfoChar2.SetPlayer(mPlayer2);
		mInfoChar2.gameObject.SetActive(true);
		mInfoChar2.SetButtonFunction(GUIButton.eButtonFunction.CharacterTalent,this);
		mInfoChar2.GreyFor(mPlayer1);
		mTalentImages.gameObject.SetActive(true);
		// The plus and minus buttons get their functions and sprites but stay hidden.
		// TalentsButtonFor decides their visibility once a talent is selected.
		mButtonBottomL.SetFunction(GUIButton.eButtonFunction.SkillPlus, this);
		mButtonBottomL.SetSprite("ButtonSkillPlus");
		mButtonBottomM.SetFunction(GUIButton.eButtonFunction.SkillMinus, this);
		mButtonBottomM.SetSprite("ButtonSkillMinus");
	}

	public void DisplayInventory()
	{
        // Like DisplayTalents, this needs at least two party members.
        mPlayer1 = mMainManager.partyManager.party[0];
        mPlayer2 = mMainManager.partyManager.party[1];
		mInfoChar1.SetPlayer(mPlayer1);
		mInfoChar1.gameObject.SetActive(true);
		mInfoChar1.SetButtonFunction(GUIButton.eButtonFunction.CharacterInventory,this);
		mInfoChar1.GreyFor(mPlayer1);
		mInfoChar2.SetPlayer(mPlayer2);
		mInfoChar2.gameObject.SetActive(true);
		mInfoChar2.SetButtonFunction(GUIButton.eButtonFunction.CharacterInventory,this);
		mInfoChar2.GreyFor(mPlayer1);
		mAttributes.gameObject.SetActive(true);
		mAttributes.SetPlayer(mPlayer1);
		mAttributes.DisplayAttributes(null);
		mEquipment.gameObject.SetActive(true);
		mEquipment.SetPlayer(mPlayer1);
		mPaperDoll.gameObject.SetActive(true);
		// The paper doll sprite is found by name: the prefix followed by the combatant's ID. The
		// atlas must hold one such sprite for each character.
		mPaperDoll.spriteName = "paperdoll_" + mPlayer1.mCombatantID;
		mInvOrganizer.gameObject.SetActive(true);
		mInvOrganizer.mPlayerToShow = mPlayer1;
        Debug.Log ("Showing items for party: NOW");
		// ItemType.none with a null third argument asks the organizer for the unfiltered list of
		// the player set just above.
		mInvOrganizer.ShowItemsFor(mMainManager.partyManager, GuiList.ItemType.none,null);
		mItemDescription.gameObject.SetActive(true);
		// A null item leaves the description empty until an item is picked.
		mItemDescription.SetItem(null);
        ShowButton(mButtonBottomL, GUIButton.eButtonFunction.Equip, "ButtonBottomEquip");
        ShowButton(mButtonBottomM, GUIButton.eButtonFunction.Sell, "ButtonSell");
        ShowButton(mButtonBottomR, GUIButton.eButtonFunction.MainMenu, "ButtonBottomBack");
	}

	/// <summary>
	/// The common reset that GoTo runs before building any screen. Besides hiding every widget, it
	/// restores state that other methods change in place.
	/// </summary>
	public void GuiClear ()
	{
		mBgTransparent.gameObject.SetActive(false);
		mLogo.gameObject.SetActive(false);

		mLeftSidePicture.gameObject.SetActive(false);
		mRightSidePicture.gameObject.SetActive(false);

		mInfoChar1.gameObject.SetActive(false);
		mInfoChar2.gameObject.SetActive(false);
		mAreaName.gameObject.SetActive(false);
		mAreaDepth.gameObject.SetActive(false);


		mQuestDisplayT.gameObject.SetActive(false);
		mQuestDisplayM.gameObject.SetActive(false);
		mQuestDisplayB.gameObject.SetActive(false);
		// Undoes the 0.4 grey that AdventureDisplayLocation puts on the quest displays, so each
		// screen starts with full-white backgrounds.
		mQuestDisplayT.mBackground.color = new Color(1,1,1);
		mQuestDisplayM.mBackground.color = new Color(1,1,1);
		mQuestDisplayB.mBackground.color = new Color(1,1,1);
		
		mButtonll.gameObject.SetActive(false);
		mButtonlr.gameObject.SetActive(false);
		mButtonrl.gameObject.SetActive(false);
		mButtonrr.gameObject.SetActive(false);
		mButtonMMlo.gameObject.SetActive(false);
		mButtonMMro.gameObject.SetActive(false);
		mButtonMMlu.gameObject.SetActive(false);
		mButtonMMru.gameObject.SetActive(false);
		mButtonBottomL.gameObject.SetActive(false);
		mButtonBottomM.gameObject.SetActive(false);
		mButtonBottomR.gameObject.SetActive(false);
		mQuestClient1.gameObject.SetActive(false);
		mQuestClient2.gameObject.SetActive(false);
		mQuestClient3.gameObject.SetActive(false);
		mQuestClient1IP.gameObject.SetActive(false);
		mQuestClient2IP.gameObject.SetActive(false);
		mQuestClient3IP.gameObject.SetActive(false);
		mInvOrganizer.gameObject.SetActive(false);
		mAttributes.gameObject.SetActive(false);
		
		mTalentDescription.gameObject.SetActive(false);
		mTalentImages.gameObject.SetActive(false);
		mEquipment.gameObject.SetActive(false);
		mPaperDoll.gameObject.SetActive(false);
		mExploreDesc.gameObject.SetActive(false);
		mShowcaseItem.gameObject.SetActive(false);
		
		mAdvMapHouse.gameObject.SetActive(false);
		mAdvMapHospital.gameObject.SetActive(false);
		
		mItemDescription.gameObject.SetActive(false);
		mLootBottom.gameObject.SetActive(false);

		// The talent knods are cleared before being hidden, so the next DisplayTalents starts from
		// an empty knod layout.
		mTalentKnods.ClearKnods();
		mTalentKnods.gameObject.SetActive(false);
	}
	

	/// <summary>
	/// Called when a quest client is picked on the Quest screen. It resets all three clients, marks
	/// the matching one active and shows its quest in the bottom display.
	/// </summary>
	public void QuestClientIsChosen(string pQuestClientID)
	{
		if(mQuestClient1.mQuest != null) //QuestClientObjekte setzen sich, bei Quest lesen und Annehmen selbst runter - Verhindere doppelte Klienten
		{
			mQuestClient1.SetQuest(mQuestClient1.mQuest,this);
		}
		if(mQuestClient2.mQuest != null)
		{
			mQuestClient2.SetQuest(mQuestClient2.mQuest,this);
		}
		if(mQuestClient3.mQuest != null)
		{
			mQuestClient3.SetQuest(mQuestClient3.mQuest,this);
		}
		//Suche richtigen Button
		if(pQuestClientID.Equals("Lola"))
		{
			mQuestClient3.QuestActive();    
			mQuestDisplayB.SetQuest(mQuestClient3.mQuest,this);
            
		}
		if(pQuestClientID.Equals("Jericho"))
		{
			mQuestClient2.QuestActive();
			mQuestDisplayB.SetQuest(mQuestClient2.mQuest,this);
		}
		if(pQuestClientID.Equals("Jessica"))
		{
			mQuestClient1.QuestActive();
			mQuestDisplayB.SetQuest(mQuestClient1.mQuest,this);
		}
        // The Accept button's visibility follows the bottom display. A matching client with no
        // quest passes null, which hides the button.
        if (mQuestDisplayB.mQuest != null)
        {
            mButtonBottomL.gameObject.SetActive(true); // Annehmen
        }
        else
        {
            mButtonBottomL.gameObject.SetActive(false);
        }
        
    }

	/// <summary>
	/// Shows the plus button only with free points left and the talent below its maximum. For
	/// example, with 0 free points it stays hidden whatever the talent's level. The minus button
	/// depends only on TalentUpped for that talent.
	/// </summary>
	public void TalentsButtonFor(CombatantTalentAB pTalent)
	{
		if(mTalentKnods.mFreeTalentPoints>0 && ! mTalentKnods.TalentIsAtMax(pTalent))
		{
			mButtonBottomL.gameObject.SetActive(true);	
		}
		else
		{
			mButtonBottomL.gameObject.SetActive(false);	
		}
		if(mTalentKnods.TalentUpped(pTalent))
		{
			mButtonBottomM.gameObject.SetActive(true);	
		}
		else
		{
			mButtonBottomM.gameObject.SetActive(false);	
		}
	}



	/// <summary>
	/// Reacts only while the bottom-left button's function is DungeonStart, which the Adventure
	/// case of GoTo sets.
	/// </summary>
	public void AdventureDisplayLocation (QuestBase1 pQuest, GUIQuestDisplay pDisplay)
	{
		if(mButtonBottomL.mButtonFunction == GUIButton.eButtonFunction.DungeonStart)
		{
			Debug.Log("OnClick !");
            mAdvQuest = pQuest;
            if (mAdvQuest != null)
            {
                // The travel button appears only once a non-null quest is chosen. A null quest
                // leaves the button and the map colours as they were.
                mButtonBottomL.gameObject.SetActive(true);
            }
            // Every display that holds a quest is dimmed first, then the clicked display is set
            // back to white, so only the selection stands out.
            if (mQuestDisplayT.mQuest != null)
            {
			    mQuestDisplayT.mBackground.color = new Color(0.4f,0.4f,0.4f);
            }
            if (mQuestDisplayM.mQuest != null)
            {
			    mQuestDisplayM.mBackground.color = new Color(0.4f,0.4f,0.4f);
            }
            if (mQuestDisplayB.mQuest != null)
            {
			    mQuestDisplayB.mBackground.color = new Color(0.4f,0.4f,0.4f);
            }
            pDisplay.mBackground.color = new Color(1,1,1);
            // One fixed giver ID lights the house on the map. Any other quest lights the hospital,
            // and the other building is dimmed to 0.4 in both cases.
            if (mAdvQuest != null && mAdvQuest.mQuestGiver.Equals("Jessica"))
            {
                mAdvMapHouse.color = new Color(1,1,1);
                mAdvMapHospital.color = new Color(0.4f,0.4f,0.4f);
            }
            else if (mAdvQuest != null)
            {
                mAdvMapHouse.color = new Color(0.4f,0.4f,0.4f);
                mAdvMapHospital.color = new Color(1,1,1);
            }
		}
	}

	/// <summary>
	/// Dispatch for the general-purpose buttons. Most screen changes go through the flags and apply
	/// on the next Update; Inventory calls GoTo immediately.
	/// </summary>
	public void ButtonActivated(GUIButton.eButtonFunction pButtonFunction)
	{
		switch(pButtonFunction)
		{
		case GUIButton.eButtonFunction.AcceptQuest:
			{
				// After accepting, the clients are shown again, the letter is emptied and the
				// Accept button is hidden until another client is chosen.
				DisplayQuestClients(false);
				mQuestDisplayB.SetQuest(null, this); // Brief wird entfernt, Button wird entfernt ... alles wie vorher wenn man draufklickt und man ueber eine neue Quest strolcht
				mButtonBottomL.gameObject.SetActive(false);
				break;
			}
		case GUIButton.eButtonFunction.Attack:
			{
				break;
			}
		case GUIButton.eButtonFunction.Inventory:
			{
				GoTo(GUIType.Inventory);
				break;
			}
		case GUIButton.eButtonFunction.Sell:
			{
				// Sell, Drop and Equip all end the same way, by rebuilding the inventory widgets
				// for the active player.
				UpdateInventory();
				break;
			}

		case GUIButton.eButtonFunction.Drop:
			{
				UpdateInventory();
				break;
			}
		case GUIButton.eButtonFunction.Equip:
			{	
				UpdateInventory();
				break;
			}
		case GUIButton.eButtonFunction.Shop:
			{
				Debug.Log("Shop");
				break;
			}
		case GUIButton.eButtonFunction.Achievements:
			{
				Debug.Log("Achievements");
				break;
			}
		case GUIButton.eButtonFunction.Quest:
			{
				mGoToQuest = true;
				break;
			}
		case GUIButton.eButtonFunction.Retreat:
			{
				// Retreat goes through the main-menu flag, so it also restarts the base music.
				mGoToMainMenu = true;
				break;
			}
		case GUIButton.eButtonFunction.Skills:
			{
				mGoToTalents = true;
				break;
			}
		case GUIButton.eButtonFunction.Tavern:
			{
				mGoToTavern = true;
				break;
			}
		case GUIButton.eButtonFunction.MainMenu:
			{
				mGoToMainMenu = true;
				break;
			}
		case GUIButton.eButtonFunction.Adventure:
			{
				mGoToAdventure = true;
				break;
			}
		case GUIButton.eButtonFunction.Facebook:
			{
				Debug.Log("Facebook");
				break;
			}
		case GUIButton.eButtonFunction.DungeonStart:
		{	
			Debug.Log("Dungeonstart");
			// Starts the dungeon of the quest stored by AdventureDisplayLocation.
			mMainManager.adventureManager.StartDungeon(mAdvQuest.mDungeon, false);
			break;
		}
		case GUIButton.eButtonFunction.Options:
			{
				Debug.Log("Options");
				break;
			}
		case GUIButton.eButtonFunction.MoreGames:
			{
				Debug.Log("moreGames");
				break;
			}
		case GUIButton.eButtonFunction.SkillPlus:
			{
				
				// Acts on the talent currently shown in the description widget; true raises it,
				// false lowers it.
				mTalentKnods.LevelUp(mTalentDescription.mTalent, true);
				break;
			}
		case GUIButton.eButtonFunction.SkillMinus:
			{
				mTalentKnods.LevelUp(mTalentDescription.mTalent, false);
				break;
			}
		case GUIButton.eButtonFunction.TalentsBack:
			{
				// The talents are saved before the flag is set, because leaving the screen clears
				// the knods on the next Update's GoTo.
				mTalentKnods.SaveTalents();
				mGoToMainMenu = true;
				break;
			}
		default:break;
		}
	}

	/// <summary>
	/// Refreshes equipment, attributes and the item list for mActivePlayer. That is the first party
	/// member after any GoTo, or the character last picked through CharButtonActivated.
	/// </summary>
	public void UpdateInventory()
	{
			mEquipment.SetPlayer(mActivePlayer);
			mAttributes.SetPlayer(mActivePlayer);
			mInvOrganizer.ShowItemsFor(mMainManager.partyManager, GuiList.ItemType.none, null);
	}

	public void CharButtonActivated(GUIButton.eButtonFunction pButtonFunction, Combatant pChar)
	{
		// Stored first so that later Sell, Drop or Equip refreshes through UpdateInventory target
		// the character just picked.
		mActivePlayer = pChar;
		switch(pButtonFunction)
		{
		case GUIButton.eButtonFunction.CharacterTalent:
			{
				// SaveTalents runs before the knods are pointed at the new character, so it acts
				// on the character shown until now.
				mTalentKnods.SaveTalents ();
				mTalentKnods.SetPlayer(pChar, this);
				mTalentImages.SetPlayer(pChar, this);
				mInfoChar1.GreyFor(pChar);
				mInfoChar2.GreyFor(pChar);
				break;
			}
		case GUIButton.eButtonFunction.CharacterInventory:
			{
				mEquipment.SetPlayer(pChar);
				// Same paper doll naming as DisplayInventory: the prefix followed by the picked
				// character's combatant ID.
				mPaperDoll.spriteName = "paperdoll_" + pChar.mCombatantID;
                mAttributes.SetPlayer(pChar);
				mInfoChar1.GreyFor(pChar);
				mInfoChar2.GreyFor(pChar);
				mInvOrganizer.mPlayerToShow = pChar;
				mInvOrganizer.ShowItemsFor (mMainManager.partyManager, GuiList.ItemType.none, null);
				break;
			}
		default:break;
		}
	}

	public void DisplayItemValues(Item pItem)
	{
		// Forwards to the item description widget, so callers holding only this handler can change
		// the shown item.
		mItemDescription.SetItem(pItem);
	}
	
	public void DisplayAttributeValues(Item pItem)
	{
		// Forwards the item to the attribute group. DisplayInventory passes null here when the
		// screen opens.
		mAttributes.DisplayAttributes(pItem);
	}
}
