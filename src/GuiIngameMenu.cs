/*
 * An in-game menu singleton that switches between a main menu screen and a travel screen, plays
 * its music on open and routes buttons to book pages, settings, achievements and scene loads. The
 * Instance getter creates the menu from a Resources prefab on first use and parents it to the
 * UIRoot. The static open methods go through Instance, so they work even when no menu exists in
 * the scene yet. Closing only deactivates the object, so the same instance is reused next time.
 */
using UnityEngine;

public class GuiIngameMenu : MonoBehaviour
{
	public GameObject mainMenu;
	public GameObject travelScreen;
	public AudioClip music;
	public GuiDayCounter dayCounter;
	
	private static GuiIngameMenu instance;
	public static GuiIngameMenu Instance 
	{
		get
		{
			// Instantiating runs Awake on the new object, which already assigns instance; the
			// assignment below sets it to the same component.
			if( instance == null )
			{
				GameObject menu = (GameObject)(GameObject.Instantiate( Resources.Load("GuiIngameMenu") ));			
				GameObject superRoot = GameObject.FindObjectOfType<UIRoot>().gameObject;
				
				// Move menu below superRoot so that i becomes a child and stretches
				menu.transform.parent = superRoot.transform;
				// Reparenting keeps the world scale, so the local scale is reset to one to take
				// the UI root's scaling.
				menu.transform.localScale = Vector3.one;
				instance = menu.GetComponent<GuiIngameMenu>();
			}
			
			return instance;
		}
	}
	
	/// <summary>
	/// Whichever menu awakes last becomes the instance, so a menu already placed in the scene is
	/// used instead of a new one from Resources.
	/// </summary>
	void Awake()
	{
		instance = this;
	}
	
	public static bool OpenMainMenu()
	{
		if (Instance != null && Instance.gameObject != null)
		{
			Instance.gameObject.SetActive(true);
			Instance.OpenMainMenuScreen();
			if (Instance.music != null)
			{
				AudioSystem.Instance.PlayMusic(Instance.music, false);
			}
			return true;
		}
		return false;
	}
	
	public static bool OpenTravelMenu()
	{
		if (Instance != null && Instance.gameObject != null)
		{
			Instance.gameObject.SetActive(true);
			Instance.OpenTravelScreen();
			if (Instance.music != null)
			{
				AudioSystem.Instance.PlayMusic(Instance.music, false);
			}
			return true;
		}
		return false;
	}
	
	public static void CloseMainMenu()
	{
		// The click sound runs as a coroutine on the audio system because this object is
		// deactivated on the next line and could not keep running it.
		AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.guiClick));
		Instance.gameObject.SetActive(false);
	}
	
	public void OpenNotebook()
	{
		CloseMainMenu();
		Book.OpenBook(BookStates.Overview, BookStates.Quests);
	}
	
	public void OpenTrader()
	{
		CloseMainMenu();
		Book.OpenBook(BookStates.Shop, BookStates.CampInventory);
		// Force enter into first item screen
		Book.Instance.Left.EnterFirstBereich();
	}
	
	public void OpenSettings()
	{
		GuiSettings.ToogleSettings(false); // Never pause in menu
	}
	
	public void OpenAchievements()
	{
		// When Android is only being simulated on another platform, the platform achievements UI
		// is shown and the menu stays open.
		if (PlatformSimulator.Instance.SimulateAndroid() && !PlatformSimulator.Instance.IsAndroid())
		{
			GameCenterManager.Instance.ShowAchievemntsUI();
			return;
		}

		CloseMainMenu();
		Book.OpenBook(BookStates.Statistics, BookStates.Achievements);
		// Force enter into first item screen
		Book.Instance.Right.EnterFirstBereich();
	}
	
	public void OpenGameCenter()
	{
		if (PlatformSimulator.Instance.SimulateAndroid() && !PlatformSimulator.Instance.IsAndroid())
		{
			GameCenterManager.Instance.ShowAchievemntsUI();
			return;
		}
	}
	
	public void OpenCamp()
	{
		CloseMainMenu();
		Book.OpenBook(BookStates.Inventory, BookStates.Jobs);
		// Force enter into first item screen
		Book.Instance.Right.EnterFirstBereich();
	}
	
	public void OpenTravelScreen()
	{
		AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.guiClick));
		mainMenu.SetActive(false);
		travelScreen.SetActive(true);
		ZombieManager.GetInstance().questManager.CheckQuestTrigger(SDQuestTrigger.TriggerEvent.MapOpened, null, false);
		travelScreen.GetComponent<TravelScreen>().UpdateData();
	}
	
	public void OpenTravelScene()
	{
		AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.guiClick));
		
		// Load travelmode!
		Application.LoadLevel("DeadAgeTravel");
	}
	
	void DestroySuperRoot()
	{
		// Destroys the topmost object above the menu, which after the Instance getter is the
		// UIRoot object and all UI under it.
		GameObject.Destroy(transform.root.gameObject);
	}
	
	void DestroyManager()
	{
		GameObject.Destroy(ZombieManager.GetInstance().gameObject);
	}

	public void OpenMainMenuScreen()
	{
		AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.guiClick));
		travelScreen.SetActive(false);
		mainMenu.SetActive(true);
		dayCounter.ChangeDay(ZombieManager.GetInstance().Day);
	}
}
