/*
 * Drives several NGUI screens for the game: upgrade chains unlocked one step at a time, a
 * checklist whose rows fill in a cross for defeated enemies, gear slots that set inventory filters
 * and the showcase, tooltips shown by hover, click or a controller button, a settings overlay that
 * pauses the game and can return to the main menu, and a travel page that picks a dungeon and
 * starts combat. Several pieces share static state: the selected upgrade chain,
 * GuiTooltip.showTooltip, the settings singleton with its visibility flag, and Time.timeScale.
 * Control enters through NGUI messages such as OnClick, OnHover and OnDrop. It then passes to
 * static helpers and to GuiQuestion, which calls back into a Feedback method.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

#pragma warning disable 1591

/// <summary>
/// Shows one UpgradeChain as a row of GuiEndUpgrade slots; upgrades are unlocked strictly in order
/// through Increase, and IncButton disappears once nothing is left to unlock.
/// </summary>
public class GuiEndUpgradeChain : MonoBehaviour
{
    public UILabel headline;
    public UISprite icon;
    public GameObject IncButton;
    /// <summary>
    /// Fixed UI slots; upgrades beyond the array length get no slot and are not checked for
    /// ownership.
    /// </summary>
    public GuiEndUpgrade[] upgrades;
    private UpgradeChain chain;
    /// <summary>
    /// Shared by all chains, so at most one chain is marked selected at a time.
    /// </summary>
    private static GuiEndUpgradeChain selected;
    /// <summary>
    /// Index of the highest owned upgrade in the chain, or -1 when none is owned; Increase always
    /// targets level+1.
    /// </summary>
    private int level = -1;

    /// <summary>
    /// Example: a chain of 3 upgrades, 5 slots and the first two owned gives level 1; slots 3 and 4
    /// are hidden, and the button stays because 2 &lt; 3.
    /// </summary>
    public void SetChain( UpgradeChain uchain )
    {
        chain = uchain;

        headline.text = Localization.Get(chain.name);
        icon.spriteName = chain.name;
        level = -1;

        // i is declared outside the loop so the hiding loop starts right after the last slot the
        // chain uses; when the chain is longer than the slot array, nothing is hidden.
        int i = 0;
        for (; i < chain.upgrades.Count; ++i)
        {
            if(upgrades.Length>i)
            {
                upgrades[ i ].SetUpgrade(chain.upgrades[ i ], this);
                if( Progress.HasUpgrade(chain.upgrades[ i ].name))
                {
                    level = i;
                    upgrades[ i ].SetColor(Color.green);
                }
            }
        }

        for(int iterator = i; iterator < upgrades.Length; iterator++)
        {
            upgrades[ iterator ].gameObject.SetActive(false);
        }

        // This also hides the button for an empty chain, because level -1 gives 0 >= 0.
        if( level+1 >= chain.upgrades.Count )
        {
            IncButton.SetActive(false);
        }
    }

    /// <summary>
    /// Selecting first deselects the previous holder, which resets its headline and slot
    /// highlights, and then claims the static field; deselecting clears the static field whichever
    /// instance held it.
    /// </summary>
    public void SetSelected( bool value )
    {
        if (value)
        {
            if(selected != null)
            {
                selected.SetSelected(false);
            }
            headline.effectStyle = UILabel.Effect.Shadow;
            selected = this;
        }
        else
        {
            if(selected != null)
            {
                selected = null;
            }
            headline.effectStyle = UILabel.Effect.None;
            // Passing null matches no slot, so every highlight is switched off.
            HighlightBit(null);
        }
    }

    /// <summary>
    /// On failure nothing changes. Example: level 0 in a 3-step chain tries upgrades[1]; on success
    /// level becomes 1, and the button stays because 2 &lt; 3.
    /// </summary>
    public void Increase()
    {
        if(  level+1 < chain.upgrades.Count 
        &&  level+1 < upgrades.Length
        &&  upgrades[ level+1 ].TryUnlock() )
        {
            AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.guiButtonClick));
            level++;
            // Refreshes the shared upgrade screen only after the unlock succeeded.
            UpgradeScreen.UpdateInfo();

            if (level+1 >= chain.upgrades.Count)
            {
                IncButton.SetActive(false);
            }
        }
    }

    public void OnHover( bool active )
    {
        if (active)
        {
            UpgradeScreen.ShowHelpText(Localization.Get(chain.name), Localization.Get(chain.name + "_desc"));
        }
        else
        {
            UpgradeScreen.ShowDefaultTooltip();
        }
    }

    /// <summary>
    /// On simulated Android the chain releases the static selection, so the field no longer points
    /// at a destroyed instance.
    /// </summary>
    void OnDestroy()
    {
        if (PlatformSimulator.Instance.SimulateAndroid())
        {
            SetSelected(false);
        }
    }

    /// <summary>
    /// Highlights only the slot equal to geu; every other slot is switched off.
    /// </summary>
    public void HighlightBit( GuiEndUpgrade geu )
    {
        for(int i = 0; i < upgrades.Length; ++i)
        {
            upgrades[ i ].Highlight(upgrades[i] == geu);
        }
    }
}
/// <summary>
/// One checklist row whose checkbox sprite fills from 0 (empty) to 1 (fully crossed).
/// </summary>
public class GuiEnemieEntry : MonoBehaviour
{
    public UILabel label;
    public UISprite sprite;//checkbox

    /// <summary>
    /// The delay staggers rows; for example, delay 3 starts the cross after 2.4 seconds.
    /// </summary>
    public void SetEnemie( string name, bool dead, int delay = 0 )
    {
        label.text = name;
        sprite.fillAmount = 0;
        if( dead )
        {
            StartCoroutine(CrossAnimation(delay));
        }
        else
        {
            sprite.fillAmount = 0;
        }
    }

    System.Collections.IEnumerator CrossAnimation(int delay)
    {
        yield return new WaitForSeconds(0.8f*delay);
        AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.guiShowcase));
        // There are 20 steps of 0.05 fill, each followed by a 0.01 second wait, so at frame rates
        // under 100 the cross grows by about one step per frame.
        for(int i = 1; i <= 20; ++i)
        {
            sprite.fillAmount = i / 20f;
            yield return new WaitForSeconds(0.01f);
        }
    }
}
/// <summary>
/// An equipment slot that shows the equipped item or a placeholder icon; clicking it filters the
/// party inventory and updates the showcase.
/// </summary>
public class GuiGearButton : MonoBehaviour
{
    public UISprite highlight;
    public GuiList.ItemType slotType;
    public GuiList.ItemType filterType;
    /// <summary>
    /// When above zero, this value is used directly as the sub-filter and picks the icon
    /// "inventory_&lt;filterType&gt;_&lt;extraType&gt;".
    /// </summary>
    public int extraType = 0;
    /// <summary>
    /// Other slots read this field through inv.GetGearSlot to build the ammunition filter.
    /// </summary>
    private Gear equipedItem;
    private GuiInventory inv;

    /// <summary>
    /// Tooltip keys come from the enum name, for example "Slot_weapon" and "Slot_weapon_desc"; the
    /// slot whose type is none starts highlighted.
    /// </summary>
    void Start()
    {
        if( GetComponent<GuiTooltipCaller>() != null)
        {
            GuiTooltipCaller caller = GetComponent<GuiTooltipCaller>();
            caller.headlineLocaKey = "Slot_" + slotType;
            caller.textLocaKey = "Slot_" + slotType + "_desc";
        }
        if( slotType == GuiList.ItemType.none )
        {
            Highlight(true);
        }
    }

    /// <summary>
    /// This must run before OnClick or ReApplyFilter, because both use inv. Quality is clamped to
    /// 1..4, so quality 7 uses frame 4 and an empty slot uses frame 1. With no item and no
    /// filterType, the icon sprite is left as it was.
    /// </summary>
    public void SetItemToShow( Gear equip, GuiInventory nInv )
    {
        inv = nInv;
        UIButton sprite = GetComponent<UIButton>();
        int qal = 1;

        equipedItem = equip;
        if( equip != null && equip.getItemType() != GuiList.ItemType.none )
        {
            qal = Mathf.Clamp(equip.GetQuality(), 1, 4);
            transform.GetChild(0).GetComponent<UISprite>().spriteName = equip.GetSpriteName();
        }
        else if( filterType != GuiList.ItemType.none )
        {
            if( extraType == 0 )
            {
                transform.GetChild(0).GetComponent<UISprite>().spriteName = "inventory_"+filterType;
            }
            else
            {
                transform.GetChild(0).GetComponent<UISprite>().spriteName = "inventory_" + filterType + "_" + extraType;
            }
        }

        sprite.normalSprite = "inv_slot_quali" + qal;
        sprite.hoverSprite = "inv_slot_quali" + qal + "_highlight";
    }

    /// <summary>
    /// The order is showcase, then filter, then highlight, then the inventory event.
    /// </summary>
    void OnClick()
    {
        setShowcase();
        if (extraType > 0)
        {
            GuiPartyInventory.SetAdvancedFilter(filterType, extraType, false);
        }
        else
        {
            int type = 0;
            // For ammunition, the sub-filter is the weaponType of the item in weapon slot 2, or 0
            // when that slot is empty.
            if (filterType == GuiList.ItemType.ammunition)
            {
                Gear g = inv.GetGearSlot(GuiList.ItemType.weapon, 2).equipedItem;
                if (g != null)
                {
                    Weapon w = (Weapon)g;
                    type = (int)w.weaponType;
                }
            }
            GuiPartyInventory.SetAdvancedFilter(filterType, type, false);
        }
        // If the shared filter does not match this slot's filterType afterwards, the highlight
        // goes to the slot of type none at index 0.
        if ( GuiPartyInventory.SetFilter == filterType )
        {
            Highlight(true);
        }
        else
        {
            inv.GetGearSlot(GuiList.ItemType.none, 0).Highlight(true);
        }
        InventoryNotification.FireEvent(InventoryState.Clicked, filterType);
    }

    /// <summary>
    /// Computes the filter exactly as OnClick does, but passes true as the last argument and skips
    /// the showcase, the highlight and the event.
    /// </summary>
    public void ReApplyFilter()
    {
        if (extraType > 0)
        {
            GuiPartyInventory.SetAdvancedFilter(filterType, extraType,true);
        }
        else
        {
            int type = 0;
            if (filterType == GuiList.ItemType.ammunition)
            {
                Gear g = inv.GetGearSlot(GuiList.ItemType.weapon, 2).equipedItem;
                if (g != null)
                {
                    Weapon w = (Weapon)g;
                    type = (int)w.weaponType;
                }
            }
            GuiPartyInventory.SetAdvancedFilter(filterType, type, true);
        }
    }

    /// <summary>
    /// An empty slot resets the showcase to type none.
    /// </summary>
    void setShowcase()
    {
        if( equipedItem == null )
        {
            inv.SetShowcase(GuiList.ItemType.none);
        }
        else
        {
            inv.SetShowcase(equipedItem.getItemType(), equipedItem.GetSubType());
        }
    }

    /// <summary>
    /// One highlight sprite can be shared between buttons: it moves to whichever button turns it
    /// on, and any button can disable it.
    /// </summary>
    public void Highlight(bool active)
    {
        if(highlight != null)
        {
            if(active)
                highlight.transform.position = transform.position;
            highlight.enabled = active;
        }
    }

    /// <summary>
    /// NGUI drop handler; only dragged objects carrying an ItemShowcase are equipped.
    /// </summary>
    public void OnDrop( GameObject obj )
    {
        ItemShowcase drag = obj.GetComponent<ItemShowcase>();
        if(drag != null)
        {
            drag.Equip();
        }
    }
}
/// <summary>
/// Shows a localized tooltip for its object, by delayed hover on desktop, by click in click mode or
/// on simulated Android, and by the controller tooltip button while hovered.
/// </summary>
public class GuiTooltipCaller : MonoBehaviour
{
    public bool onClick;
    public bool blockMobileClick = false;
    public string headlineLocaKey = "Error";
    public string textLocaKey = "Error";
    /// <summary>
    /// The default places the tooltip half a unit below the object.
    /// </summary>
    public Vector3 offset = - Vector3.up*0.5f;
    public float delay;
    private bool hovering;
    /// <summary>
    /// Holds the last Delay coroutine so a click, an unhover or the controller button can cancel
    /// it.
    /// </summary>
    private Coroutine coroutine = null;

    /// <summary>
    /// In click mode, or on simulated Android without blockMobileClick, the tooltip shows at once
    /// with a button animation. On desktop a plain click hides any tooltip. On simulated Android
    /// with the block set, a click does nothing.
    /// </summary>
    private void OnClick()
    {
        if (onClick || (PlatformSimulator.Instance.SimulateAndroid() && !blockMobileClick))
        {
            hovering = false;
            if(coroutine != null)
            {
                StopCoroutine(coroutine);
            }
            StartCoroutine(ButtonAni());
            ActivateTooltip();
        }
        else if(!PlatformSimulator.Instance.SimulateAndroid())
        {
            hovering = false;
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
            GuiTooltip.Instance.DeactivateTooltip();
            GuiTooltip.showTooltip = false;
        }
    }

    /// <summary>
    /// Ignored on simulated Android. Every hover-in subscribes to the controller tooltip button and
    /// every hover-out unsubscribes, so the pair stays balanced.
    /// </summary>
    private void OnHover(bool hover)
    {
        if( PlatformSimulator.Instance.SimulateAndroid() )
        {
            return;
        }
        hovering = hover;
        if(hover)
        {
            JoystickManager.toolTippButtonPressed += OnButton4Active;
            // Delay sets showTooltip when it starts, so the flag means pending or shown, and a
            // second hover does not start another timer.
            if (GuiTooltip.showTooltip == false)
            {
                coroutine = StartCoroutine(Delay(delay));
            }
        }
        else
        {
            JoystickManager.toolTippButtonPressed -= OnButton4Active;
            if (GuiTooltip.showTooltip)
            {
                if (coroutine != null)
                {
                    StopCoroutine(coroutine);
                }
                GuiTooltip.Instance.DeactivateTooltip();
                GuiTooltip.showTooltip = false;
            }
        }
    }

    void OnDestroy()
    {
        JoystickManager.toolTippButtonPressed -= OnButton4Active;
    }

    /// <summary>
    /// Works as a toggle: it shows at once when no tooltip is pending or shown and the object is
    /// active; otherwise it cancels and hides.
    /// </summary>
    public void OnButton4Active()
    {
        if ( !GuiTooltip.showTooltip && gameObject.activeInHierarchy == true)
        {
            coroutine = StartCoroutine(Delay(0));
        }
        else
        {
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
            GuiTooltip.Instance.DeactivateTooltip();
            GuiTooltip.showTooltip = false;
        }
    }

    public virtual void ActivateTooltip()
    {
        GuiTooltip.Instance.ActivateTooltip(headlineLocaKey, textLocaKey, transform.position, offset);

    }

    /// <summary>
    /// The flag is raised before the wait so other callers see a pending tooltip. After the wait,
    /// the tooltip shows only if this object is still hovered or a controller is in use.
    /// </summary>
    IEnumerator Delay(float d)
    {
        GuiTooltip.showTooltip = true;
        yield return new WaitForSeconds(d);
        if(hovering || JoystickManager.Instance.controller == true)
        {
            ActivateTooltip();
            hovering = false;
        }

    }

    /// <summary>
    /// Plays the tween forward, then reverses it 0.2 seconds later; without a UITweener the
    /// coroutine ends at once.
    /// </summary>
    IEnumerator ButtonAni()
    {
        if (GetComponent<UITweener>() != null)
        {
            GetComponent<UITweener>().PlayForward();
            yield return new WaitForSeconds(0.2f);
            GetComponent<UITweener>().PlayReverse();
        }
    }
}
public class GuiHighlighter : MonoBehaviour
{
    public bool onOff;
    public List<PageButtons> left = new List<PageButtons>();
    public List<PageButtons> right = new List<PageButtons>();
    public List<BookStates> navi = new List<BookStates>();

	/// <summary>
	/// Each enable passes this page's button lists to Book; navigation highlighting is sent only
	/// when navi has entries.
	/// </summary>
	public void OnEnable()
    {
        Book.HighlightButtons(left, right);
        if (navi.Count > 0)
        {
            Book.HighlightNavigation(navi, onOff);
        }
    }
}
public class GuiSettings : MonoBehaviour
{
    private static bool active = false;
    /// <summary>
    /// Created on first access from the "Settings" resource prefab, parented under the first UIRoot
    /// found, with its local scale reset to one.
    /// </summary>
    private static GuiSettings instance;

    public GuiSubSettings pc;
    public GuiSubSettings mobile;
    public LanguagePopup languagePopup;

    public static GuiSettings Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = (GameObject)Instantiate(Resources.Load("Settings"));
                go.transform.parent = FindObjectOfType<UIRoot>().transform;
                go.transform.localScale = Vector3.one;

                instance = go.GetComponent< GuiSettings >();
            }

            return instance;
        }
    }

    /// <summary>
    /// The argument is inMain, not the wanted state, so every call flips active; opening pauses the
    /// game with timeScale 0.
    /// </summary>
    public static void ToogleSettings( bool inMain = false )
    {
        if (Instance != null)
        {
            active = !active;

            Instance.gameObject.SetActive(active);
            if (active)
            {
                Time.timeScale = 0;
                if(PlatformSimulator.Instance.SimulateAndroid())
                {
                    instance.mobile.Toggle(active, inMain);
                }
                else
                {
                    instance.pc.Toggle(active, inMain);
                }
                JoystickManager.Instance.OpenLayer(NavigationElement.LayerID.Settings);
            }
            else
            {
                instance.languagePopup.Close();
                // Closing restores ZombieManager.normalTimeScale rather than any earlier time
                // scale.
                Time.timeScale = ZombieManager.normalTimeScale;
                JoystickManager.Instance.CloseLayer(NavigationElement.LayerID.Settings);
            }
        }
    }

    /// <summary>
    /// In game, a confirmation dialog is shown and Feedback receives the answer; otherwise the
    /// return happens at once.
    /// </summary>
    public void BackToMenu()
    {
        if(ZombieManager.GetInstance().ingame == true)
        {
            GuiQuestion.Instance.SetQuestion("QuitGame", "QuitGame_Text", "Yes", "No", Feedback);
        }
        else
        {
            BackToMenuForReal();
        }
    }

    /// <summary>
    /// Resets and destroys the book and closes the main menu. It then destroys every GameObject
    /// without a PersistentObject, or with neverDeestroy false, flips the settings closed to
    /// restore time and close the controller layer, and loads level 0.
    /// </summary>
    public void BackToMenuForReal()
	{
		Book.state = Book.State.none;
		Book.CloseBook();
		Book.DestroyBook();
		GuiIngameMenu.CloseMainMenu ();

        Transform[] objs = FindObjectsOfType<Transform>();
        for (int i = 0; i < objs.Length; i++)
        {
            if( objs[i] != null )
            {
                if (objs[i].gameObject != null)
                {
                    if (objs[i].GetComponent<PersistentObject>() == null || objs[i].GetComponent<PersistentObject>().neverDeestroy == false)
                    {
                        // Unity destroys objects at the end of the frame, so the settings object
                        // can still run the calls that follow.
                        Destroy(objs[i].gameObject);
                    }
                }
            }
        }

        ToogleSettings( false );
        LoadingScreen.ChangeLevel(0, false, false);
    }

    public void PlayTestSound()
    {
        // Plays only when no controller is in use or the mouse is active.
        if (JoystickManager.Instance.controller == false || JoystickManager.Instance.mouseActive == true)
        {
            AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.ammoReload));
        }
    }

    public void SetResolution(Resolution res)
    {
        Settings.SetResolution(res, true);
    }

    public void SetToGerman()
    {
        SetLanguage(Settings.Language.German);
    }

    public void SetToEnglish()
    {
        SetLanguage(Settings.Language.English);
    }

    public void SetToFrench()
    {
        SetLanguage(Settings.Language.French);
    }

    public void SetToPolish()
    {
        SetLanguage(Settings.Language.Polish);
    }

    public void SetToRussian()
    {
        SetLanguage(Settings.Language.Russian);
    }

    public void SetToLanguage(Settings.Language l)
    {
        SetLanguage(l);
    }

    /// <summary>
    /// Only assigns Settings.language; whatever reacts to the change is up to Settings.
    /// </summary>
    void SetLanguage( Settings.Language lang )
    {
        Settings.language = lang;
    }

    public void OpenLanguagePopup()
    {
        languagePopup.Open();
    }

    public void OpenSelrania()
    {
        Application.OpenURL("https://www.northwindstudio.example");
    }

    /// <summary>
    /// The page opened depends on whether SteamManager.Existent is set, and then on the real
    /// platform; on desktop without it nothing opens.
    /// </summary>
    public void OpenGartaRix()
    {
        if( SteamManager.Existent )
        {
            Application.OpenURL("https://store.steampowered.com/search/?publisher=Northwind%20Studio");
        }
        else if( PlatformSimulator.Instance.SimulateAndroid() )
        {
            if( PlatformSimulator.Instance.IsAndroid() )
            {
                Application.OpenURL("https://g.co/play/northwindstudio");
            }
            else
            {
                Application.OpenURL("https://itunes.apple.com/de/developer/northwind-studio/id000000000");
            }
        }
    }

    /// <summary>
    /// Navigation is re-enabled first. Because the toggle flips, calling this while the menu is
    /// closed would open it.
    /// </summary>
    public void Close()
    {
        JoystickManager.Instance.EnableNavElements( true );
        GuiSettings.ToogleSettings(false);
    }

    /// <summary>
    /// Callback for the quit dialog; a "No" answer leaves everything unchanged.
    /// </summary>
    public void Feedback(bool value)
    {
        if(value == true)
        {
            BackToMenuForReal();
        }
    }
}
/// <summary>
/// Book page for choosing a dungeon: it lists the reachable targets and the party, then starts
/// combat at the chosen location.
/// </summary>
public class TravelScreen : Page
{
    public UILabel headline;
    public UIScrollView scroll;
    public UIButton button;

    public UILabel targetLocation;
    public UILabel partyArea;
    public UILabel dungeonDescribtion;
    public UILabel dungeonMaxLvl;
    public UILabel itemsToFind;
    int level = 0;

    public GUISmallQuest smallQuest;
    public GuiSelectLocation[] travelTargets;

    /// <summary>
    /// Empty means no destination is chosen; UpdateData re-applies this value.
    /// </summary>
    private string lastLocation = string.Empty;

    void OnEnable()
    {
        // Listens for language changes only while enabled, so texts are rebuilt after a switch.
        Localization.onLocalize += this.UpdateData;
    }

    void OnDisable()
    {
        Localization.onLocalize -= this.UpdateData;
    }

    /// <summary>
    /// Shows only targets whose dungeonToLoad is in activeDungeons, or every target in debug. The
    /// party list is rebuilt as one " - name" line per combatant; the main character's name comes
    /// from the Dialogue System Lua variable PlayerName.
    /// </summary>
    public override void UpdateData()
    {
        this.SetTargetLocation(lastLocation);

        foreach(GuiSelectLocation l in travelTargets)
        {
            l.gameObject.SetActive(ZombieManager.GetInstance().adventureManager.activeDungeons.Contains(l.dungeonToLoad) || ZombieManager.debug );
        }

        partyArea.text = string.Empty;
        foreach( ZombieCombatant c in ZombieManager.GetInstance().partyManager.GetParty() )
        {
            if(c.MainCharacter)
            {
                partyArea.text += " - " + PixelCrushers.DialogueSystem.Lua.Run("return Variable[\"PlayerName\"]") + "\n";
            }
            else
            {
                partyArea.text += " - " + Localization.Get(c.mCombatantID) + "\n";
            }
        }

        smallQuest.UpdateData();
    }

    /// <summary>
    /// Stores the location first, so UpdateData can re-apply it. With an empty location the texts
    /// are cleared, the button is disabled, and OnClick is sent to travelTargets[5].
    /// </summary>
    public void SetTargetLocation( string location )
    {
        lastLocation = location;
        if(lastLocation != string.Empty)
        {
            targetLocation.text = Localization.Get("GUI_Traveltext") +" " + Localization.Get(lastLocation);
            headline.text = Localization.Get(lastLocation);
            button.isEnabled = true;

            // Only the target whose dungeonToLoad matches fills the description areas.
            foreach( GuiSelectLocation l in travelTargets )
            {
                if(l.dungeonToLoad == location)
                {
                    l.FillTextAreas();
                }
            }

            // With a controller, hover moves to the travel button so it can be confirmed directly.
            if( JoystickManager.IsControllerUsed() )
            {
                UICamera.hoveredObject = button.gameObject;
            }
        }
        else
        {
            targetLocation.text = string.Empty;
            headline.text = string.Empty;
            button.isEnabled = false;
            travelTargets[ 5 ].SendMessage("OnClick");
        }
    }

    /// <summary>
    /// If any combatant is idle, the player is asked first; otherwise combat starts at once.
    /// </summary>
    public void StartCombat()
    {
        if(ZombieManager.GetInstance().partyManager.GetIdleCombatant().Count > 0)
        {
            Question();
        }
        else
        {
            StartCombatScene();
        }
    }

    void StartCombatScene()
    {
        if (lastLocation != string.Empty)
        {
            // The camp needs IsCampAllowed: 0 queues the "Camp_Perimeter" dialogue and stops, -1
            // stops silently, and any other value proceeds.
            if(lastLocation == "CampDungeon")
            {
                int result = ZombieManager.GetInstance().questManager.IsCampAllowed();
                if( result == 0 )
                {
                    DialogueQueue.GetInstance().AddDialogue("Camp_Perimeter");
                    return;
                }
                if( result == -1 )
                {
                    return;
                }
            }
            GuiIngameMenu.CloseMainMenu();
            CombatStarter.Instance.DebugQuickStart(lastLocation);
        }
    }

    public void Setlevel(float i = 1.0f)
    {
    }

    /// <summary>
    /// "Yes" starts combat; the second button, labelled from GUI_Jobs, answers false.
    /// </summary>
    public override void Question()
    {
        GuiQuestion.Instance.SetQuestion(Localization.Get("Idler"), Localization.Get("Idler_text"), Localization.Get("Yes"), Localization.Get("GUI_Jobs"), this.Feedback);
    }

    /// <summary>
    /// False opens the book on the jobs page and closes the main menu instead of starting combat.
    /// </summary>
    public override void Feedback(bool value)
    {
        if (value)
        {
            StartCombatScene();
        }
        else
        {
            Book.OpenBook(BookStates.Overview, BookStates.Jobs);
            GuiIngameMenu.CloseMainMenu();
        }
    }
}
