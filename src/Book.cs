using System.Collections.Generic;
using UnityEngine;

public class Book : MonoBehaviour {

    public static bool bookOpen = false;

    #region Navigation data

    /// <value>
    /// All Navigations connected to the Menu.
    /// </value>
    private Navigation[] navi;

    #endregion

    /// <value>
    /// The right side of the menu
    /// </value>
    private RightSide right;
    public RightSide Right
    {
        get { return right; }
        set { this.right = value; }
    }

    /// <value>
    /// The left side of the menu.
    /// </value>
    private LeftSide left;
    public LeftSide Left
    {
        get { return left; }
        set { this.left = value; }
    }

    /// <value>
    /// The static state.
    /// </value>
    private static State nstate = State.uninitialized;

    /// <value>
    /// The current visible state.
    /// </value>
    public static State state
    {
        get { return nstate; }
        set
        {
            if (value != nstate)
            {
                DisableMenu(value);

                if (value != State.none)
                {
                    UpdateData();
                }
            }
        }
    }


    /// <summary>
    /// The state of the menu.
    /// </summary>
    public enum State
    {
        /// <value>
        /// Specifies that the menu during the normal ingame state.
        /// </value>
        none = 0,
        /// <value>
        /// Specifies that the menu during the prefight state, where the player can select the party for example.
        /// </value>
        prefight = 1,
        /// <value>
        /// Specifies that the menu during the fight state, where the player can control his character.
        /// </value>
        fight = 2,
        /// <value>
        /// Specifies that the menu during the post fight state, where the player can collect loot for example.
        /// </value>
        postfight = 3,
        /// <value>
        /// Non specified state.
        /// </value>
        uninitialized=4,

        /// <value>
        /// The middle fight
        /// </value>
        middleFight=5
    }

    /// <summary>
    /// The combat inventory button clicked.
    /// </summary>
    /// <param name='comb'>
    /// The combatant to watch
    /// </param>
    private bool combatChange;
    public static void OpenCombatInventory(Combatant comb)
    {
        state = State.fight;
        instance.combatChange = false;

        if(ZombieManager.GetInstance().adventureManager.IsCampDefending())
        {
            LeftSide.GetActiveCombatantNumber = ZombieManager.GetInstance().partyManager.GetGuardNumber(comb);
        }
        else
        {
            LeftSide.GetActiveCombatantNumber = ZombieManager.GetInstance().partyManager.GetPartyNumber(comb);
        }
        
        List<BookStates> positiveNavigation = new List<BookStates>()
            { BookStates.Inventory, BookStates.Overview, BookStates.Statistics, BookStates.CampInventory,BookStates.MedInventory,BookStates.ActiveSkills, BookStates.Back,BookStates.PassiveSkills,BookStates.Fight };
        bool reset = false;
        OpenBook(BookStates.Inventory, BookStates.Fight, positiveNavigation,null,reset,new List<PageButtons>(){new PageButtons(BookStates.Inventory)});
		UpdateData ();
		JoystickManager.Instance.EnableNavElements (true, false);
        instance.Right.EnterFirstBereich();

	    Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Opens the book.
    /// </summary>
    /// <param name='leftSide'>
    /// defines which state gets activated on the left side.
    /// </param>
    /// <param name='rightSide'>
    /// defines which state gets activated on the right side.
    /// </param>
    /// <param name='navigationPositive'>
    /// Defines which navigation buttons should be enabled
    /// </param>
    /// <param name='navigationNegative'>
    /// Defines which navigation buttons should not be changed
    /// </param>
    /// <param name='resetNavigation'>
    /// Defines if all other navigation buttons will be disabled
    /// </param>
    public static void OpenBook(BookStates leftSide, BookStates rightSide, List<BookStates> navigationPositive = null, List<BookStates> navigationNegative = null,
        bool resetNavigation = false, List<PageButtons> leftButtonsToActivate = null, List<PageButtons> rightButtonsToActivate = null,
        List<PageButtons> leftButtonBlock=null,List<PageButtons> rightButtonBlock=null)
    {
        bookOpen = true;

        if (Instance != null)
        {
            if (!instance.gameObject.activeSelf) // is in startup mode.
            {
                instance.gameObject.SetActive(true);

                if (leftSide == BookStates.Startup) 
                    instance.left.Activate();

                if (rightSide == BookStates.Startup)
                    instance.right.Activate();
            }

            if (leftButtonsToActivate != null)
            {
                instance.left.SetButtons(leftButtonsToActivate);
            }

            if (leftButtonBlock != null)
            {
                instance.left.BlockButtons(leftButtonBlock);
            }
  
            if (rightButtonsToActivate != null)
            {
                instance.right.SetButtons(rightButtonsToActivate);
            }

            if (rightButtonBlock != null)
            {
                instance.right.BlockButtons(rightButtonBlock);
            }

            ChangeNavigation(navigationPositive,navigationNegative, resetNavigation);

            if (leftSide != BookStates.Startup)
                instance.left.ChangeState(leftSide,false);

            if (rightSide != BookStates.Startup)
                instance.right.ChangeState(rightSide,false);
        }

        Resources.UnloadUnusedAssets();

    }

    /// <summary>
    /// Resets all buttons to inactive.
    /// </summary>
    public void ResetButtons()
    {
        left.ResetButtons();
        right.ResetButtons();
    }

    /// <summary>
    /// Updates all data on the left and right Side.
    /// </summary>
    public static void UpdateData()
    {
        Instance.left.UpdateData();
        Instance.right.UpdateData();

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Disables the menu.
    /// </summary>
    /// <param name='newState'>
    /// New state. (none,prefight,fightpostfight)
    /// </param>
	public static void DisableMenu(State newState)
    {

		switch (newState) {
			case State.none:
				//disable special buttons
				foreach(Navigation nav in Instance.navi)
                {
					nav.DisableNavigation(new List<BookStates>(new BookStates[]{BookStates.Postfight,BookStates.Prefight,BookStates.Fight,BookStates.MiddleFight}));
					nav.ActivateNavigationButton(new List<BookStates>(new BookStates[]{BookStates.Back,BookStates.Jobs, BookStates.Quests, BookStates.Shop}));
                }

				break;

			case State.prefight:

				//disable fightmode buttons
				foreach(Navigation nav in Instance.navi)
                {
					nav.DisableNavigation(new List<BookStates>(new BookStates[]{BookStates.Postfight,BookStates.Back,BookStates.Fight, BookStates.MiddleFight,BookStates.Quests,BookStates.Shop}));
					nav.ActivateNavigationButton(new List<BookStates>(new BookStates[]{BookStates.Prefight,BookStates.Jobs}));
                }
				
				
			break;

			case State.fight:

				//disable all but back button nav buttons
				foreach(Navigation nav in Instance.navi)
                {
					nav.DisableNavigation(new List<BookStates>(new BookStates[]{BookStates.Postfight,BookStates.Prefight,BookStates.MiddleFight,BookStates.Jobs, BookStates.Quests, BookStates.Shop}));
					nav.ActivateNavigationButton(new List<BookStates>(new BookStates[]{BookStates.Back}));
                }
			break;

			case State.postfight:

				//disable all but postfight and jobs button
				foreach(Navigation nav in Instance.navi)
                {
					nav.DisableNavigation(new List<BookStates>(new BookStates[]{BookStates.Fight,BookStates.Prefight,BookStates.MiddleFight,BookStates.Back,BookStates.Quests, BookStates.Shop}));
					nav.ActivateNavigationButton(new List<BookStates>(new BookStates[]{BookStates.Postfight,BookStates.Jobs}));
                }
				break;

            case State.middleFight:

		            //disable all but middle fight button
		            foreach (Navigation nav in Instance.navi)
		            {
			            nav.DisableNavigation(new List<BookStates>(new BookStates[] {BookStates.Fight,BookStates.Prefight,BookStates.Postfight,BookStates.Back,BookStates.Quests, BookStates.Shop, BookStates.Jobs}));
			            nav.ActivateNavigationButton(new List<BookStates>(new BookStates[] {BookStates.MiddleFight}));
		            }
		            break;

        }

		nstate = newState;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Changes the navigation.
    /// </summary>
    /// <param name='navigationPositive'>
    /// Defines which navigation buttons should be enabled
    /// </param>
    /// <param name='navigationNegative'>
    /// Defines which navigation buttons should not be changed
    /// </param>
    /// <param name='reset'>
    /// Defines if all other navigation buttons will be disabled
    /// </param>
	public static void ChangeNavigation(List<BookStates> navigationPositive = null, List<BookStates> navigationNegative = null, bool reset = false)
    {
        if (navigationPositive != null && navigationPositive.Count > 0)
        {
            if (navigationNegative != null && navigationNegative.Count > 0)
            {
                foreach (Navigation nav in Instance.navi)
                {
                    nav.ShowNavigation(navigationPositive, navigationNegative, reset);
                }
            }
            else
            {
                foreach (Navigation nav in Instance.navi)
                {
                    nav.ShowNavigation(navigationPositive, null, reset);
                }
            }
        }
        else
        {
            if (navigationNegative != null && navigationNegative.Count > 0)
            {
                foreach (Navigation nav in Instance.navi)
                {
                    nav.ShowNavigation(null, navigationNegative, reset);
                }
            }
            else
            {
                foreach (Navigation nav in Instance.navi)
                {
                    nav.ShowNavigation(null, null, reset);
                }
            }
        }
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Disables all buttons of the book and remembers them.
    /// </summary>
    public static void DisableMenu()
    {
        instance.tempButtons = instance.gameObject.GetComponentsInChildren<UIButton>();
        for (int i = 0; i < instance.tempButtons.Length; i++)
        {
            instance.tempButtons[i].isEnabled = false;
        }
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Enables the buttons disabled by DisableMenu again.
    /// </summary>
    public static void EnableMenu()
    {
        if (instance.tempButtons != null)
        {
            for (int i = 0; i < instance.tempButtons.Length; i++)
            {
                instance.tempButtons[i].isEnabled = true;
            }
            instance.tempButtons = null;
        }
        Resources.UnloadUnusedAssets();
    }

    /// <value>
    /// The singleton instance.
    /// </value>
    private static Book instance;

    /// <value>
    /// The temporary buttons.
    /// </value>
    private UIButton[] tempButtons;

    public ThreatController threatcontrol;
	public GUIResourceOverview ressoverview;
	public GuiDayCounter daycounter;

    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>
    /// The instance.
    /// </value>
    public static Book Instance
    {
        get
        { 
            if (instance == null && ZombieManager.GetInstance() != null)
            {
                string prefabName = "Book";

                if (PlatformSimulator.Instance.SimulateAndroid())
                    prefabName = "Book_mobile";
  
                GameObject book = (GameObject)Instantiate(Resources.Load(prefabName));
                GameObject uiRoot = FindObjectOfType<UIRoot>().gameObject;
                book.transform.parent = uiRoot.transform;
                book.transform.localScale = Vector3.one;

				instance = book.GetComponent<Book>();

				instance.navi = instance.gameObject.GetComponentsInChildren<Navigation>();
				instance.right = instance.gameObject.GetComponentInChildren<RightSide>();
				instance.left = instance.gameObject.GetComponentInChildren<LeftSide>();

				state = State.none;
				instance.gameObject.SetActive(false);
            }  

            return instance;
        }
    }

    private void Awake()
    {

        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }

    }

    private void OnEnable() 
    {
        Localization.onLocalize += Relocalize;
		JoystickManager.Instance.EnableNavElements (true, false);
		JoystickManager.Instance.ResetIndex ();
    }

    private void OnDisable()
    {
        Localization.onLocalize -= Relocalize;
    }

    //localize all strings
    private void Relocalize()
    {
        UpdateData();
    }

    public static void HighlightButtons(List<PageButtons> highlightleft=null, List<PageButtons> highlightright=null)
    {
        if (highlightleft != null && highlightleft.Count > 0)
        {
            instance.left.Highlight(highlightleft);
        }
        if (highlightright != null && highlightright.Count > 0)
        {
            instance.right.Highlight(highlightright);
        }
    }

    public static void HighlightNavigation(List<BookStates> list = null, bool onOff = false)
    {
        if (list != null && list.Count > 0)
        {
            foreach (Navigation nav in Instance.navi)
            {
                nav.HighlightNavigationButton(list,onOff);
            }
        }
    }

    public static void HighlightItem(ItemContainer ic)
    {
        Instance.right.HighlightItem(ic);
    }

    public static void BanItem(ItemContainer ic)
    {
        Instance.right.BanItem(ic);
    }

    /// <summary>
    /// Closes the book without any changes.
    /// </summary>
    public static void CloseBook()
    {
        GuiTooltip.Instance.DeactivateTooltip();
        bookOpen = false;
        if (instance != null)
        {
            instance.left.Close();
            instance.right.Close();
        }
        if (instance != null && instance.gameObject.activeInHierarchy)
        {
            if (instance.gameObject.activeSelf)
            {
                instance.gameObject.SetActive(false);
            }
        }

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Completely deletes the book
    /// </summary>
    public static void DestroyBook()
    {
        if(instance != null)
        {
            Destroy(instance.gameObject);
            instance = null;
        }

        Resources.UnloadUnusedAssets();
    }
	
    /// <summary>
    /// Returns the player to fight, him being combatant number 0
    /// </summary>
    public static void BackToFight()
    {
        if (Instance.combatChange)
        {
            ZombieManager.GetInstance().combatManager.SkipTurn();
            CloseBook(); 
        }
        else
        {
            CloseBook();  

            DeadAgeCombatHUD.Instance.Visible(true);
            DeadAgeCombatHUD.Instance.bar.StartCombatHud();
        }
    }

    public static void ChangedInCombat()
    {
        if (state == State.fight)
            Instance.combatChange = true;
    }

    /// <summary>
    /// Called when [click exit].
    /// </summary>
    public void OpenMainMenu()
    {
		if (Right.TryLeave(Right.ChangeState, BookStates.CloseBook))
        {
			switch (nstate)
            {
				case State.none:
					if (GuiIngameMenu.OpenMainMenu())
                    {
						CloseBook();
					}
					break;
				default:
                    BackToFight();
					break;
			}
		}
	}
}
