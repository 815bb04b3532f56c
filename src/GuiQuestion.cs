/*
 * Shared yes/no popup with one callback. Instance creates it from the "Question" prefab under the
 * UIRoot on first access. SetQuestion fills the labels, stores the callback and opens the
 * GuiQuestion joystick layer. SendTrue and SendFalse hide the popup and close that layer before
 * calling back, so the callback can open a new question without it being hidden again.
 */
using UnityEngine;

public class GuiQuestion : MonoBehaviour {

	private static GuiQuestion instance = null;

	public static GuiQuestion Instance{
		get{
			if(instance == null){
				//Fehler: Singleton ist nicht im hirarchy
				GameObject go = (GameObject)Instantiate(Resources.Load("Question"));
				GameObject en = GameObject.FindObjectOfType<UIRoot>().gameObject;
				go.transform.parent = en.transform;
				go.transform.localScale = Vector3.one;
				
				instance = go.GetComponent<GuiQuestion>();
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Gathered once in Awake and switched on again by every SetQuestion, after other navigation
	/// elements are turned off.
	/// </summary>
	private UIKeyNavigation[] buttons;
	
	public delegate void GetAnswer(bool answer);
	
	private GetAnswer callback;
	
	public UILabel headlineLabel;
	public UILabel questionLabel;
	public UILabel buttonfalseLabel;
	public UILabel buttontrueLabel;
	public UIGrid grid;
	
	public UIButton bTrue;
	public UIButton bFalse;
	
	void Awake()
	{
		buttons = gameObject.GetComponentsInChildren<UIKeyNavigation>();
	}

	/// <summary>
	/// costs keeps its default of -1 for plain text; any other value fills {0} of the localized
	/// text, so 50 replaces {0} with 50.
	/// </summary>
	public void SetQuestion(string headline, string text, string buttonTrue, string buttonFalse, GetAnswer function, int costs = -1){
		
		if(JoystickManager.Instance == null)
			Debug.LogError("Kein JoystickManager gefunden");
		else{
			JoystickManager.Instance.EnableNavElements(false, false);
			foreach(UIKeyNavigation ui in buttons)
				ui.enabled = true;
		}
		
		Enable();
		
		callback = function;
		headlineLabel.text = Localization.Get(headline);
		if(costs == -1)
			questionLabel.text = StringTokenReplacer.Replace(Localization.Get(text));
		else
			questionLabel.text = string.Format(StringTokenReplacer.Replace(Localization.Get(text)), costs);

		// A null or empty buttonFalse hides the second button, and the grid is repositioned
		// afterwards so the layout matches.
		if(!string.IsNullOrEmpty(buttonFalse)){
			bFalse.gameObject.SetActive(true);
			buttonfalseLabel.text = Localization.Get(buttonFalse);
		}else{
			bFalse.gameObject.SetActive(false);
		}
		
		grid.Reposition();
		
		buttontrueLabel.text = Localization.Get(buttonTrue);

		if(JoystickManager.Instance != null)
			JoystickManager.Instance.OpenLayer(Layer.GuiQuestion);
	}
	
	
	public void SendFalse(){
        AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.guiClick));
		
		Disable();

		if(callback != null)
			callback(false);
	}
	
	public void SendTrue(){
        AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.guiClick));
		
		Disable();
		
		if(callback != null)
			callback(true);
	}

	public void Enable(){
		gameObject.SetActive(true);
	}
	
	public void Disable(){
		gameObject.SetActive(false);
		if(JoystickManager.Instance != null)
			JoystickManager.Instance.CloseLayer(Layer.GuiQuestion);
	}

	void OnDisable(){
	}
}
