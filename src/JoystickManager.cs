/*
 * Switches the menu interface between gamepad and mouse control and routes gamepad buttons to menu
 * actions. Each frame Update either watches for pad input to leave mouse mode, or, in pad mode,
 * watches for a mouse click to leave it and sends the face buttons, bumpers and triggers to the
 * back, Button3, tooltip and button-cycling handlers. A periodic coroutine polls the connected
 * joysticks again and raises controllerMode and controllerActive when the result changes. Layers
 * opened and closed through OpenLayer and CloseLayer decide which UIKeyNavigation components stay
 * enabled and which one gets hover. SelektierungsBereich objects and a tutorial object can take
 * that hover first.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using InControl;

using UnityEngine;

public class JoystickManager : MonoBehaviour
{

    /// <summary>
    /// Gate for the joystick poll: it is false while a DoCheckForControlerInSeconds wait is
    /// pending, so Update starts only one poll at a time.
    /// </summary>
    bool checkController = true;
    public bool showDebugLog;
    public bool controller;
    public bool mouseActive;
    public bool deactivate;
    public bool disableBackButton;
    /// <summary>
    /// While true, Update turns controller input off on the UI camera every frame and skips all pad
    /// handling, and CheckForController returns at once.
    /// </summary>
    public bool DisableForEA = true;
    /// <summary>
    /// Seconds between joystick polls.
    /// </summary>
    public int refreshTime = 1;
    /// <summary>
    /// While set, the back and Button3 handlers act on SelektierungsBereich.letzerBereich, and
    /// TryEnableKeyNav only enables navs inside it.
    /// </summary>
    public static bool bereichAktiv = false;
    [HideInInspector]
    public static bool tutorialHighlight = false;

    /// <summary>
    /// Objects cycled by the matching bumper or trigger through SelectButton; each needs a
    /// Collider, since SelectButton reads it.
    /// </summary>
    public List<GameObject> leftBumper = new List<GameObject>();
    public List<GameObject> rightBumper = new List<GameObject>();
    public List<GameObject> leftTrigger = new List<GameObject>();
    public List<GameObject> rightTrigger = new List<GameObject>();

    Coroutine coroutine;

    UICamera cam;

    /// <summary>
    /// Open layers, kept in ascending order; the last entry is the layer CloseLayer falls back to.
    /// </summary>
    List<int> layerStack = new List<int>();

    bool oldControllerState;

    private Coroutine blockRoutine;

    public delegate void OnControllerActive();
    /// <summary>
    /// Raised after a mouse click switches to mouse mode and after a joystick connects or
    /// disconnects.
    /// </summary>
    public static event OnControllerActive controllerActive;

    public delegate void OnControllerMode();
    /// <summary>
    /// Raised on every switch between mouse and pad mode, including from the callback of the pad
    /// notice.
    /// </summary>
    public static event OnControllerMode controllerMode;

    /// <summary>
    /// Only UIKeyNavigation components on this layer stay enabled; -1 means no filter, so every
    /// layer passes CheckLayer.
    /// </summary>
    private int activeLayer = -1;
    public int ActiveLayer { get { return activeLayer; } }

    private bool enterLastBereich = false;
    /// <summary>
    /// One-shot flag: CloseLayer enters selection mode on letzerBereich once and then clears it.
    /// </summary>
    public bool EnterLastBereich { get { return enterLastBereich; } set { enterLastBereich = value; } }

    private UIKeyNavigation tutorialObject;

    /// <summary>
    /// Static so the mouse or pad choice survives scene reloads; -1 means not yet set, 1 means
    /// mouse and 0 means pad.
    /// </summary>
    private static int mouseActiveSave = -1;

    /// <summary>
    /// Unscaled seconds since an Action1 press last restarted the interval; used to catch presses
    /// that come within 0.25 s.
    /// </summary>
    private float clickTime = 0.0f;

    private static JoystickManager instance;
    public static JoystickManager Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        // Static Instance points to the object that ran Awake last; the static helpers below read
        // it directly, so they need a JoystickManager that has already run Awake.
        instance = this;

        // The first instance seeds the saved choice from its inspector value; later instances take
        // the saved choice instead.
        if (mouseActiveSave == -1)
        {
            mouseActiveSave = mouseActive ? 1 : 0;
        }
        else
        {
            mouseActive = (mouseActiveSave == 1) ? true : false;
        }
    }

    void Start()
    {

        cam = FindObjectOfType<UICamera>();
        CheckForController();

        // Turns off NGUI mouse input when a pad is present and mouse mode is off.
        if (controller && !mouseActive)
            cam.useMouse = false;
    }

    /// <summary>
    /// Removes every subscriber of the three static events; static events otherwise keep handlers
    /// alive across scenes.
    /// </summary>
    public static void CleanEvents()
    {
        controllerActive = null;
        toolTippButtonPressed = null;
        controllerMode = null;
    }

    void Update()
    {
        if(DisableForEA)
        {
            cam.useController = false;
            cam.submitKey1 = KeyCode.None;
            return;
        }
        
        // The coroutine clears checkController before its first yield, so this starts one poll per
        // refresh period rather than one per frame.
        if(checkController)
            coroutine = StartCoroutine(DoCheckForControlerInSeconds(refreshTime));

        if (mouseActive)
        {
            // In mouse mode, any pad button or stick direction switches to pad mode and shows a
            // notice whose callback restarts the joystick poll.
            if (InControl.InputManager.ActiveDevice.AnyButton.IsPressed || InputManager.ActiveDevice.Direction.IsPressed)
            {
                ActivateMouse(false);
                GuiQuestion.Instance.SetQuestion("Control_Info", "Control_Info_Gamepad", "Ok", null, StartCouroutineHelperClass);
                if (controllerMode != null) controllerMode.Invoke();
            }
        }
        else
        {

            // In pad mode, a held left mouse button switches back to mouse and calls
            // ExitSelectionMode on every SelektierungsBereich.
            if (Input.GetMouseButton(0))
            {
                ActivateMouse(true);

                if (controllerActive != null) controllerActive.Invoke();

                SelektierungsBereich[] bereiche = FindObjectsOfType<SelektierungsBereich>();
                for(int i = 0 ; i < bereiche.Length ; i++)
                {
                    bereiche[i].ExitSelectionMode(true);
                }

                GuiQuestion.Instance.SetQuestion("Control_Info", "Control_Info_Mouse", "Ok", null, null);
                if (controllerMode != null) controllerMode.Invoke();
            }

            // An Action1 press less than 0.25 s after the interval started disables NGUI
            // controller input; a later press restarts the interval at 0.
            if (InputManager.ActiveDevice.Action1.WasPressed)
            {
                if (clickTime < 0.25f)
                {
                    UICamera.disableController = true;
                }
                else
                {
                    clickTime = 0;
                }
            }

            if (clickTime > 0.25f)
            {
                UICamera.disableController = false;
            }

            if (InputManager.ActiveDevice.Action2.WasPressed)
            {
                BackButton();
            }

            if (InputManager.ActiveDevice.Action3.WasPressed)
            {
                Button3();
            }
            if (InputManager.ActiveDevice.Action4.WasPressed)
            {
                ToolTipButton();
            }

            if (InputManager.ActiveDevice.LeftBumper.WasPressed)
            {
                SelectButton(leftBumper.ToArray(), ButtonCodes.LeftBumber);
            }

            if (InputManager.ActiveDevice.RightBumper.WasPressed)
            {
                SelectButton(rightBumper.ToArray(), ButtonCodes.RightBumper);
            }

            if (InputManager.ActiveDevice.LeftTrigger.WasPressed)
            {
                SelectButton(leftTrigger.ToArray(), ButtonCodes.LeftTrigger);
            }

            if (InputManager.ActiveDevice.RightTrigger.WasPressed)
            {
                SelectButton(rightTrigger.ToArray(), ButtonCodes.RightTrigger);
            }

            // A screen fade in progress disables controller input. Without a fade, the flag is
            // only cleared once the Action1 interval has passed 0.25 s.
            if (FadeScreenBlocker.GetInstance() != null && FadeScreenBlocker.GetInstance().fade != FadeState.None)
            {
                UICamera.disableController = true;
            }
            else if (clickTime > 0.25f)
            {
                UICamera.disableController = false;
            } 

            clickTime += Time.unscaledDeltaTime;
            // Caps the timer: past 1000 s it drops to 10, which is still above the 0.25 s
            // threshold, so the float never grows without bound.
            if (clickTime > 1000.0f)
            {
                clickTime = 10.0f;
            }

        }

    }

    /// <summary>
    /// Callback for the pad notice: raises controllerMode and restarts the joystick poll.
    /// </summary>
    private void StartCouroutineHelperClass(bool b)
    {
        if (controllerMode != null) controllerMode.Invoke();
        coroutine = StartCoroutine(DoCheckForControlerInSeconds(refreshTime));
    }

    /// <summary>
    /// Passing true shows and unlocks the cursor and turns on NGUI mouse input; passing false hides
    /// and locks it. The choice is also written to the static copy.
    /// </summary>
    private void ActivateMouse(bool b)
    {
        Screen.lockCursor = !b;
        Screen.showCursor = b;
        cam.useMouse = b;
        mouseActive = b;
        mouseActiveSave = mouseActive ? 1 : 0;
    }


    private enum ButtonCodes
    {
        None, Action1, Action2, Action3, Action4, LeftBumber, RightBumper, LeftTrigger, RightTrigger
    }

    /// <summary>
    /// Enables or disables every UIKeyNavigation in the scene and, in pad mode, hovers one of them.
    /// A nav stays disabled when its own Collider is disabled or its layer differs from
    /// activeLayer. The hover target is the first enabled nav, replaced by any later one marked
    /// startsSelected, so the last startsSelected in find order wins. An open Book or upgrade
    /// screen prefers letzerBereich when it sits on the active layer, and a running tutorial hovers
    /// its object after a delay instead.
    /// </summary>
    public void EnableNavElements(bool enabled, bool changeBereiche = false)
    {
        // When deactivate is set this call does nothing, and nav states stay as they are.
        if (deactivate) return;

        if (showDebugLog) Debug.Log("JoyMan - Nav: " + enabled);

        UIKeyNavigation[] navs = FindObjectsOfType<UIKeyNavigation>();
        UIKeyNavigation n = null;

        for (int i = 0; i < navs.Length; i++)
        {
            bool parentEnabled = true;
            if (navs[i].GetComponent<Collider>() != null && !navs[i].GetComponent<Collider>().enabled)
            {
                parentEnabled = false;
            }

            bool setEnabled = enabled && parentEnabled && (activeLayer == -1 || navs[i].layer == activeLayer);
            navs[i].enabled = setEnabled;
            if ((n == null && setEnabled) || (navs[i].startsSelected && setEnabled))
            {
                n = navs[i];
            }

        }

        // Without a pad, the enable pass above still applies, but nothing is hovered or refreshed.
        if (!controller) return;

        if (enabled)
        {
            if (Book.bookOpen || UpgradeScreen.IsActive())
            {

                if (SelektierungsBereich.letzerBereich != null && CheckLayer(SelektierungsBereich.letzerBereich.GetComponent<UIKeyNavigation>().layer))
                {
                    n = SelektierungsBereich.letzerBereich.GetComponent<UIKeyNavigation>();
                }

                if (showDebugLog) Debug.Log("JoyMan - Update Bereiche");

                SelektierungsBereich[] bereiche = FindObjectsOfType<SelektierungsBereich>();
                for (int i = 0; i < bereiche.Length; i++)
                {
                    bereiche[i].UpdateSelektierunsgbereiche();
                }
            }
        }

        // Clearing n stops the immediate hover below from competing with the delayed tutorial
        // hover.
        if (ZombieManager.GetInstance() != null && ZombieManager.GetInstance().tutorial && tutorialObject != null && CheckLayer(tutorialObject.layer))
        {
            HoverOnLater(tutorialObject.gameObject, true);
            n = null;
        }

        if (n != null && CheckLayer(n.layer))
        {
            HoverOn(n.gameObject);
        }


    }

    /// <summary>
    /// Makes layer the active one (-1 means all) and enables the navs for it without taking an
    /// enabled argument. Unlike EnableNavElements it also resets SelektierungsBereich selection on
    /// Book or upgrade screens, and it does not check for a pad, leaving that to HoverOn.
    /// </summary>
    public void EnableNavLayer (int layer)
    {
        if (deactivate) return;
        if (showDebugLog) Debug.Log("JoyMan - NavLayer: " + layer);
        activeLayer = layer;


        UIKeyNavigation[] navs = FindObjectsOfType<UIKeyNavigation>();
        UIKeyNavigation n = null;

        for (int i = 0; i < navs.Length; i++)
        {
            bool parentEnabled = true;
            if (navs[i].GetComponent<Collider>() != null && !navs[i].GetComponent<Collider>().enabled)
            {
                parentEnabled = false;
            }

            bool setEnabled = parentEnabled && (activeLayer == -1 || navs[i].layer == activeLayer);
            navs[i].enabled = setEnabled;
            if ((n == null && setEnabled) || (navs[i].startsSelected && setEnabled))
            {
                n = navs[i];
            }
        }

        if (Book.bookOpen || UpgradeScreen.IsActive())
        {

               SelektierungsBereich.ResetSelection(false, true);

            if (SelektierungsBereich.letzerBereich != null && CheckLayer(SelektierungsBereich.letzerBereich.GetComponent<UIKeyNavigation>().layer))
            {
                n = SelektierungsBereich.letzerBereich.GetComponent<UIKeyNavigation>();
            }

            if (showDebugLog) Debug.Log("JoyMan - Update Bereiche");

            SelektierungsBereich[] bereiche = FindObjectsOfType<SelektierungsBereich>();
            for (int i = 0; i < bereiche.Length; i++)
            {
                bereiche[i].UpdateSelektierunsgbereiche();
            }
        }

        if (ZombieManager.GetInstance() != null && ZombieManager.GetInstance().tutorial && tutorialObject != null && CheckLayer(tutorialObject.layer))
        {
            HoverOnLater(tutorialObject.gameObject, true);
            n = null;
        }

        if (n != null && CheckLayer(n.layer))
        {
            HoverOn(n.gameObject);
        }
    }

    /// <summary>
    /// A layer that is already present is removed first, so each layer appears once. After Sort the
    /// list is ascending, so CloseLayer falls back to the highest layer number, not the last one
    /// opened: opening 5 then 2 activates 2, and closing 2 returns to 5.
    /// </summary>
    public void OpenLayer(int layer)
    {
        if (showDebugLog) Debug.Log("JoyMan - OpenNavLayer: " + layer);
        if (layerStack.Contains(layer))
        {
            layerStack.Remove(layer);
        }
        layerStack.Add(layer);
        layerStack.Sort();
        EnableNavLayer(layer);
    }
    /// <summary>
    /// With no argument this removes the last, highest layer; with an argument it removes that
    /// layer if present. It then activates the new last layer, or -1 when the list is empty so that
    /// all layers pass.
    /// </summary>
    public void CloseLayer(int layer = -1)
    {
        if (showDebugLog) Debug.Log("JoyMan - CloseNavLayer: " + layer);
        if (layer < 0)
        {
            if (layerStack.Count > 0) layerStack.RemoveAt(layerStack.Count - 1);
        }
        else
        {
            if (layerStack.Contains(layer)) layerStack.Remove(layer);
        }

        if (layerStack.Count > 0)
        {
            EnableNavLayer(layerStack[layerStack.Count - 1]);
        }
        else
        {
            EnableNavLayer(-1);
        }

        // In pad mode on Book or upgrade screens, hovers letzerBereich again and, when
        // enterLastBereich was set, enters its selection mode once.
        if (controller && SelektierungsBereich.letzerBereich != null && CheckLayer(SelektierungsBereich.letzerBereich.GetComponent<UIKeyNavigation>().layer))
        {
            if (Book.bookOpen || UpgradeScreen.IsActive())
            {
                UICamera.hoveredObject = SelektierungsBereich.letzerBereich.gameObject;  
                if(enterLastBereich)
                {
                    SelektierungsBereich.letzerBereich.EnterSelectionMode();
                    enterLastBereich = false;
                }
            }
           
        }

    }

    /// <summary>
    /// Static version of the layer filter for a single nav. While bereichAktiv is set, the nav must
    /// also lie inside letzerBereich. Returns the enabled state it applied.
    /// </summary>
    public static bool TryEnableKeyNav(UIKeyNavigation nav)
    {
        if (nav == null) return false;

        bool parentEnabled = true;
        if (nav.GetComponent<Collider>() != null && !nav.GetComponent<Collider>().enabled)
        {
            parentEnabled = false;
        }

        bool bereichEnabled = true;
        if(JoystickManager.bereichAktiv && !SelektierungsBereich.letzerBereich.Contains(nav))
        {
            bereichEnabled = false;
        }

        bool setEnabled = parentEnabled && (instance.activeLayer == -1 || nav.layer == instance.activeLayer) && bereichEnabled;
        nav.enabled = setEnabled;
        return setEnabled;
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so while Time.timeScale is 0 the poll stalls and
    /// checkController stays false.
    /// </summary>
    private IEnumerator DoCheckForControlerInSeconds(int seconds)
    {
        checkController = false;
        yield return new WaitForSeconds(seconds);
        checkController = true;
        CheckForController();
    }

    private void CheckForController()
    {
        if (DisableForEA) return;

        oldControllerState = controller;
        controller = false;
        // Any non-empty joystick name counts as a connected pad; Unity leaves empty strings in
        // slots whose pad was removed.
        for (int i = 0; i < Input.GetJoystickNames().Length; i++)
        {
            if (Input.GetJoystickNames()[i] != String.Empty)
            {
                controller = true;
                break;
            }
        }

        if (controller != oldControllerState)
        {
            // A connect or disconnect only changes the cursor outside mouse mode: losing the pad
            // turns mouse input on, and gaining one turns it off.
            if(!mouseActive) ActivateMouse(!controller);
          
            if (controllerMode != null) controllerMode.Invoke();
            if (!controller)
            {
                SelektierungsBereich[] bereiche = FindObjectsOfType<SelektierungsBereich>();
                for (int i = 0; i < bereiche.Length; i++)
                {
                    bereiche[i].ExitSelectionMode(true);
                }
            }
            if (controllerActive != null) controllerActive.Invoke();
        }
    }

    /// <summary>
    /// Back presses the tagged back button of the current context. If there is none, it tries the
    /// SubSelektierungsBereich reset and then the SelektierungsBereich reset, or in combat calls
    /// Back on the combat HUD bar.
    /// </summary>
    private void BackButton()
    {
        if (bereichAktiv)
        {
            if (!PressButton(GameObject.FindGameObjectsWithTag("BackButtonInBereich")))
            {
                if (!SubSelektierungsBereich.ResetSelection())
                {
                    SelektierungsBereich.ResetSelection(true, true);
                }
            }
        }
        else
        {
            if (!PressButton(GameObject.FindGameObjectsWithTag("BackButton")))
            {
                if (ZombieManager.GetInstance() != null && ZombieManager.GetInstance().combatManager.FightActive)
                {
                    if(DeadAgeCombatHUD.Instance.isActiveAndEnabled) DeadAgeCombatHUD.Instance.bar.Back();
                }
            }
        }
    }

    /// <summary>
    /// Clicks every tagged object that is active and has an enabled UIKeyNavigation, so each tagged
    /// object must carry that component. More than one match logs an error, but all of them are
    /// still clicked. Returns whether any was clicked.
    /// </summary>
    private bool PressButton(GameObject[] backButton)
    {
        int count = 0;
        foreach (GameObject back in backButton)
        {
            if (back.activeInHierarchy && back.GetComponent<UIKeyNavigation>().enabled)
            {
                count++;
            }
        }

        if (count > 1)
        {
            Debug.LogError("Es darf nur ein aktiver Button in der Szene als \"BackButton\" getaggt sein");
        }

        foreach (GameObject back in backButton)
        {
            if (back.activeInHierarchy && back.GetComponent<UIKeyNavigation>().enabled)
            {
                back.SendMessage("OnClick");
            }
        }

        if (count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Action3 in the Book acts on the panel that holds letzerBereich; panels are checked in this
    /// order and only the first match is used. Outside the Book it opens the combat inventory for
    /// the current turn or reverts upgrade changes.
    /// </summary>
    private void Button3()
    {
        if (Book.bookOpen)
        {
            if (bereichAktiv && SelektierungsBereich.letzerBereich != null)
            {
                if (SelektierungsBereich.letzerBereich.GetComponentInParent<GuiPartyInventory>() != null)
                {
                    SelektierungsBereich.letzerBereich.GetComponentInParent<GuiPartyInventory>().SellButton();
                }

                else if (SelektierungsBereich.letzerBereich.GetComponentInParent<GuiMedInventory>() != null)
                {
                    SelektierungsBereich.letzerBereich.GetComponentInParent<GuiMedInventory>().SellActiveItem();
                }

                else if (SelektierungsBereich.letzerBereich.GetComponentInParent<GuiShop>() != null)
                {
                    SelektierungsBereich.letzerBereich.GetComponentInParent<GuiShop>().OrderNewTrades();
                }

                else if (SelektierungsBereich.letzerBereich.GetComponentInParent<GuiActiveSkills>() != null)
                {
                    SelektierungsBereich.letzerBereich.GetComponentInParent<GuiActiveSkills>().RevertSkills();
                }

                else if (SelektierungsBereich.letzerBereich.GetComponentInParent<GuiPassiveSkills>() != null)
                {
                    SelektierungsBereich.letzerBereich.GetComponentInParent<GuiPassiveSkills>().RevertSkills();
                }

            }
        }
        else
        {
            // Only when the combat HUD is visible and its inventory is enabled: reports the click,
            // hides the HUD and tooltips, and opens the Book's combat inventory for whoever's turn
            // it is.
            if (ZombieManager.GetInstance() != null && ZombieManager.GetInstance().combatManager.FightActive
                && DeadAgeCombatHUD.Instance.IsVisible() && DeadAgeCombatHUD.Instance.bar.inventory.isEnabled)
            {
                ButtonClickNotificator.FireEvent(AllButtons.Combat_Backpack, string.Empty);
                DeadAgeCombatHUD.Instance.Visible(false);
                Book.OpenCombatInventory(DeadAgeCombatHUD.Instance.WhosTurnIsIt);
                GuiTooltip.showTooltip = false;
                GuiTooltip.Instance.DeactivateTooltip();
                GuiCombatTooltip.Instance.DeactivateTooltip();
            }
            else if (UpgradeScreen.IsActive())
            {
                UpgradeScreen.Instance.RevertChanges();
            }
        }
    }

    public delegate void OnToolTippButtonPressed();
    public static event OnToolTippButtonPressed toolTippButtonPressed;

    private void ToolTipButton()
    {
        if (toolTippButtonPressed != null)
        {
            toolTippButtonPressed.Invoke();
        }
    }



    /// <summary>
    /// index and id are shared by all four lists, so switching lists restarts at element 0.
    /// </summary>
    private int index = 0;
    private ButtonCodes id = ButtonCodes.None;
    /// <summary>
    /// Cycles hover through one list on repeated presses of the same button. Example with three
    /// buttons where the second is inactive: the presses hover 0, then 2 (1 is skipped), then index
    /// 3 wraps back to 0. If no element from index onward is active, it falls back to element 0
    /// without checking it. The first press after switching lists also takes element 0 without a
    /// check.
    /// </summary>
    private void SelectButton(GameObject[] buttons, ButtonCodes id)
    {
        bool active = true;

        if (buttons.Length == 0) return;

        if (this.id == id)
        {
            if (index >= buttons.Length)
                index = 0;

            active = false;
            while (index < buttons.Length)
            {
                if (buttons[index].activeInHierarchy && buttons[index].GetComponent<Collider>().enabled)
                {
                    active = true;
                    break;
                }
                index++;
            }



            if (!active)
                index = 0;
        }
        else
        {
            index = 0;
            this.id = id;
        }

        // In pad mode, any open SelektierungsBereich is reset before the new hover.
        if (IsControllerUsed())
        {
            SelektierungsBereich.ResetSelection(true, true);
        }

        UICamera.hoveredObject = buttons[index];
        index++;
    }



    public void ResetIndex()
    {
        index = 0;
    }

    /// <summary>
    /// Shows or hides the BereichGraphics on every registered UIKeyNavigation.
    /// </summary>
    public void SetBereichGrafik(bool value)
    {
        foreach (UIKeyNavigation comp in UIKeyNavigation.list)
        {
            if (comp.GetComponent<BereichGraphics>() != null)
            {
                comp.GetComponent<BereichGraphics>().visible = value;
            }
        }
    }

    public void StopHoverCommands()
    {
    }

    /// <summary>
    /// Hovers go only in pad mode, and only if it has an enabled Collider and a UIKeyNavigation on
    /// the active layer. While a tutorial runs with a recorded object, that object replaces go.
    /// </summary>
    public void HoverOn(GameObject go, bool tutorial = false)
    {
        if (PlatformSimulator.Instance.SimulateAndroid()) return;

        if (!IsControllerUsed()) return;

        if (tutorialObject != null && ZombieManager.GetInstance().tutorial )
        {
            go = tutorialObject.gameObject;
            tutorial = true;
        }

        if (go.GetComponent<Collider>() != null && go.GetComponent<Collider>().enabled && go.GetComponent<UIKeyNavigation>() != null && CheckLayer(go.GetComponent<UIKeyNavigation>().layer))
        {
            UICamera.hoveredObject = go;
            Instance.SetBereichGrafik(true);

            if (tutorial)
            {
                Instance.SetBereichGrafik(true);
                tutorialHighlight = false;
            }
        }
    }

    /// <summary>
    /// Runs HoverOn after a 0.1 s wait in scaled time.
    /// </summary>
    public void HoverOnLater(GameObject go, bool tutorial = false)
    {
        if (PlatformSimulator.Instance.SimulateAndroid()) return;

        StartCoroutine(HoverOnIt(go, tutorial));
    }

    IEnumerator HoverOnIt(GameObject go, bool tutorial = false)
    {
        yield return new WaitForSeconds(.1f);
        HoverOn(go,tutorial);
        yield return null;
    }

    /// <summary>
    /// Hides the BereichGraphics, sets the highlight flag, hovers go, and records its
    /// UIKeyNavigation so that later HoverOn calls during the tutorial go to it.
    /// </summary>
    public static void SetTutorialHover(GameObject go)
    {
        if (PlatformSimulator.Instance.SimulateAndroid()) return;

        instance.StopHoverCommands();
        instance.SetBereichGrafik(false);
        tutorialHighlight = true;
        instance.HoverOn(go, true);
        if(go.GetComponent<UIKeyNavigation>() != null)
        {
            instance.tutorialObject = go.GetComponent<UIKeyNavigation>();
        }
    }

    /// <summary>
    /// Shows the BereichGraphics again and clears the tutorial object, which ends the redirect in
    /// HoverOn.
    /// </summary>
    public static void UnsetTutorialHover()
    {
        if(PlatformSimulator.Instance.SimulateAndroid())  return;

        instance.SetBereichGrafik(true);
        tutorialHighlight = false;
        instance.tutorialObject = null;

       
    }

    /// <summary>
    /// True for any layer while activeLayer is -1, otherwise only for an exact match.
    /// </summary>
    public static bool CheckLayer(int i)
    {
        return instance.activeLayer == -1 || i == instance.activeLayer;
    }

    /// <summary>
    /// Pad mode means a pad is connected and mouse mode is off.
    /// </summary>
    public static bool IsControllerUsed()
    {
        return instance.controller && !instance.mouseActive;
    }

    /// <summary>
    /// Stops a running BlockControllerFor first, so its timed re-enable cannot undo this call.
    /// </summary>
    public void AllowController (bool value)
    {
        if(blockRoutine != null) StopCoroutine(blockRoutine);

        AllowControllerInternal(value);
    }
    /// <summary>
    /// Does nothing until Start has found the UI camera.
    /// </summary>
    private void AllowControllerInternal(bool value)
    {
        if(cam == null) return;
        if (value)
        {
            
            cam.useController = true;
            cam.submitKey0 = KeyCode.JoystickButton3;
        }
        else
        {
            cam.submitKey0 = KeyCode.None;
            cam.useController = false;
        }
    }

    /// <summary>
    /// A new block replaces any running one; when the wait ends, controller input is turned back on
    /// whatever its earlier state was.
    /// </summary>
    public void BlockControllerFor(float sec)
    {
        if(blockRoutine != null) StopCoroutine(blockRoutine);
        blockRoutine = StartCoroutine(BlockControllerRoutine(sec));
    }

    private IEnumerator BlockControllerRoutine(float sec)
    {
        AllowControllerInternal(false);
        yield return new WaitForSeconds(sec);
        AllowControllerInternal(true);
        yield return null;
    }
}
