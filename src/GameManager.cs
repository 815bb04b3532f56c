/*
 * Acts as a scene-level hub: it loads settings on Awake and saves them on destroy, picks up a
 * GlobalVariables component from the same object on Start, and exposes the active dungeon, fight
 * decision, pause flag and last menu to other code. Each frame it collects typed characters to
 * unlock a static debug flag. It closes navigation and settings on Escape or the controller
 * Command button, and once debug is unlocked F1 toggles zombie debugging. Music plays through two
 * looping AudioSources that InitializeMusic adds to this object.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Xml.Serialization;
using PixelCrushers.DialogueSystem; 



public class GameManager : MonoBehaviour {
    public UIRoot[] GUIPrefab;
    private UIRoot[] guiObject;
    private UIRoot previousGUI;

    private DateTime lastAPdateTime;

    private GlobalVariables globals;

    public SequentialEventManager[] dialog;
    [SerializeField] private bool gamePaused;

    #region CB-Defs:
    public Dungeon mDUMMYDungeon;
    public sdFX mFXPrefab;
    public Combatant[] mMainGroup;

    #endregion
    // TEMP MUSIC
    public AudioClip baseMusic;
    private AudioSource mainMenuMusic;
    public AudioClip fightMusic;
    private AudioSource mFight;

    #region Singlinks
    public static bool allowDebug = false;
    private string codeWord = string.Empty;
    [SerializeField]
    private UIDecisionSkill fightDecision;

    #endregion

    private int timer;

    public UIRoot LastMenu
    {
        get { return previousGUI; }
        set { previousGUI = value; }
    }

    public DateTime LastAPDateTime
    {
        get{ return lastAPdateTime; }
        set { lastAPdateTime = value; }
    }

    public bool GamePaused {
        get{ return gamePaused; }
        set { gamePaused = value; }
    }



    public GlobalVariables Globals{
        get{ return globals; }
        set { globals = value; }
    }

    public UIDecisionSkill GetFightDecision()
    {
        return fightDecision;
    }

    public Dungeon GetActiveDungeon()
    {
        return mDUMMYDungeon;
    }

    public void Awake(){
        Settings.Load();
    }

    void Start(){
        InitializeMusic();
        GameManagerLoadStart ();
    }

    /// <summary>
    /// Only looks up GlobalVariables when nothing was assigned yet, so a value set through Globals
    /// before Start is kept; if the component is absent, globals stays null.
    /// </summary>
    public void GameManagerLoadStart(){    
        if (globals == null && GetComponent<GlobalVariables>()) {
            globals = GetComponent<GlobalVariables>();
        }
    }

    /// <summary>
    /// Both sources must exist before StopBaseMusic, PlayBaseMusic or PlayFightMusic run, since
    /// those methods use them directly.
    /// </summary>
    void InitializeMusic()
    {
        mainMenuMusic = gameObject.AddComponent<AudioSource>();
        mainMenuMusic.clip = baseMusic;
        mainMenuMusic.playOnAwake = false;
        mainMenuMusic.loop = true;

        mFight = gameObject.AddComponent<AudioSource>();
        mFight.clip = fightMusic;
        mFight.playOnAwake = false;
        mFight.loop = true;
    }

    public void StopBaseMusic()
    {
        mainMenuMusic.Stop();
    }

    public void PlayBaseMusic()
    {
        mFight.Stop();
        // The guard keeps a repeated call from restarting the track from the beginning.
        if (!mainMenuMusic.isPlaying)
        {
            mainMenuMusic.Play();
        }
    }

    public void PlayFightMusic()
    {
        // Stopping the menu track first keeps the two looping sources from playing at the same
        // time.
        StopBaseMusic();
        mFight.Play();
    }

    void Update(){
        if( !allowDebug ){
            // Caps the buffer so typing that never forms the code does not make it grow without
            // limit.
            if( codeWord.Length > 50 )
                codeWord = string.Empty;

            foreach (char c in Input.inputString)
            {
                // Backspace clears the whole buffer rather than removing one character.
                if (c == "\b"[0])
                {
                    codeWord = string.Empty;
                }
                else
                {
                    codeWord += c;
                    
                    // Contains matches the code anywhere in the buffer, so characters typed before
                    // it, as in "xsddebug", still unlock debug mode; the flag is static, so it is
                    // shared by every GameManager.
                    if (codeWord.Contains("sddebug"))
                    {
                        allowDebug = true;
                        AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.guiLevelup));
                        codeWord = string.Empty;
                    }
                }
            }

        }

        if (Input.GetKeyDown(KeyCode.Escape) || InControl.InputManager.ActiveDevice.Command.WasPressed)
        {
            JoystickManager.Instance.EnableNavElements(false, false);
            GuiSettings.ToogleSettings(false);
        }

        if (allowDebug && Input.GetKeyDown(KeyCode.F1))
            ZombieManager.debug = !ZombieManager.debug;
    }

    #region Nicht auf Deutsch
    /// <summary>
    /// Saving here pairs with the load in Awake, so settings changed during play are written when
    /// this object is destroyed.
    /// </summary>
    public void OnDestroy(){
        Settings.Save();
    }



    #endregion

} // EOF

// EOF //
