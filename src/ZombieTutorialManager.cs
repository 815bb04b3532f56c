/*
 * Scene singleton for the tutorial, published in Awake and cleared in OnDestroy. Start may skip
 * the tutorial at once. Its methods enable the tutorial sequence, fade the intro screen, and pass
 * the player's name and equipment steps to dialogue Lua variables.
 */
using UnityEngine;

public class ZombieTutorialManager : MonoBehaviour {

	private static ZombieTutorialManager instance;
	private string playerName = "Jack";
	private ClassType playerCharacter;
	
	private bool tutActive;
	private ZombieCombatant player;
	
	public IntroUI introUI;
	public bool useTutSkipper = false;
	public bool skipTutorialByPlayer;


	private void Awake()
	{
		Debug.Log("I was created", this.gameObject);
		instance = this;
	}

	private void OnDestroy()
	{
		Debug.Log("I was destroyed");
		instance = null;
	}
	
	// Use this for initialization
	void Start () {
		introUI = IntroUI.Instance;

		// The tutorial is skipped only when useTutSkipper is set and a TutorialSkipper is on this
		// object.
		if(useTutSkipper && GetComponent<TutorialSkipper>() != null)
		{
			GetComponent<TutorialSkipper>().SkipTut();
		}

	}
	
	public void StartTutorial()
	{
		GetComponent<SequentialEventManager>().enabled = true;
	}

	public void SkipTutorial()
	{
		if(useTutSkipper && GetComponent<TutorialSkipper>() != null)
		{
			GetComponent<TutorialSkipper>().SkipTut();
		}
	}
	
	public string PlayerName{get{return playerName;}}
	
	public bool TutActive{get{return tutActive;}}
	
	public ZombieCombatant MyPlayer{get{return player;}}

	public static ZombieTutorialManager Instance 
	{
		get{return instance;} 
	}

	public void FadeIntroBlack(string text)
	{
		IntroUI.Instance.blackScreen.FadeToBlack( Localization.Get( text ) );
	}
	
	public void FadeIntroTransparent()
	{
		IntroUI.Instance.blackScreen.FadeToTransparent();
	}
	
	
	public void SubmitNameDebug(string value)
	{
		playerName = value;
		// Backslashes are escaped first so the escapes added afterwards aren't doubled; for
		// example, a"b becomes a\"b in the Lua string. A null name concatenates as empty.
		string luaValue = value == null ? null : value.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r");
		PixelCrushers.DialogueSystem.Lua.Run("Trigger[\"Submit_Name\"] = \"done\"; Variable[\"PlayerName\"] = \"" + luaValue + "\"" );

	}

    public void OnEquip(int i)
    {
        // Only 1 is handled; other values do nothing.
        if(i == 1)
        {
            PixelCrushers.DialogueSystem.Lua.Run("Trigger[\"Equip_1\"] = \"done\"");
        }
    }
}
