/*
 * Shows a modal prompt where the player picks a count from 1 up to a maximum, then hands the
 * yes/no choice and the count to a callback. Instance builds the dialog on first use from the
 * "AmountQuestion" resource under the scene's UIRoot. SetQuestion must run before SendTrue or
 * SendFalse, since it stores the callback, resets the count and opens joystick layer 4, which
 * Disable closes again. Increase and Decrease keep the count in range and re-render the question
 * with price times count as format argument {0}.
 */
using UnityEngine;

public class GuiAmountQuestion : MonoBehaviour {

	private UIKeyNavigation[] buttons;

	public delegate void GetAmountAnswer(bool answer, int amount);
	GetAmountAnswer callback = null;
	int amount, max;

	string question = string.Empty;
	int price;

	public UILabel headlineLabel;
	public UILabel questionLabel;
	public UILabel buttonfalseLabel;
	public UILabel buttontrueLabel;
	public UILabel amountLabel;

	private static GuiAmountQuestion instance = null;

	/// <summary>
	/// Lazily created singleton: the prefab is parented to the UIRoot with unit scale so it sits in
	/// the UI hierarchy at its authored size.
	/// </summary>
	public static GuiAmountQuestion Instance
	{
		get
		{
			if(instance == null)
			{
				GameObject obj = Instantiate(Resources.Load("AmountQuestion")) as GameObject;
				GameObject root = FindObjectOfType<UIRoot>().gameObject;
				obj.transform.parent = root.transform;
				obj.transform.localScale = Vector3.one;
				
				instance = obj.GetComponent<GuiAmountQuestion>();
			}
			return instance;
		}
	}

	void Awake(){
		buttons = gameObject.GetComponentsInChildren<UIKeyNavigation>();
	}

	public void SetQuestion(string headline, string text, string buttonTrue, string buttonFalse, GuiAmountQuestion.GetAmountAnswer function, int maxValue, int costs = -1)
	{

		if(JoystickManager.Instance == null)
		{
			Debug.LogError("Kein JoystickManager gefunden");
		} else
		{
			// Other navigation elements are switched off so only this dialog's buttons, enabled
			// next, take joystick input.
			JoystickManager.Instance.EnableNavElements(false, false);
			foreach(UIKeyNavigation but in buttons)
			{
				but.enabled = true;
			}
		}

		amount = 1;

		amountLabel.text = amount.ToString();
		max = maxValue;
		price = costs;

		question = text;
		Debug.Log ("Question goes now", this);

		Enable ();
		callback = function;
		headlineLabel.text = Localization.Get (headline);
		// Example: costs 5 with amount 1 fills {0} with 5; with the default costs of -1 it shows
		// -1.
		questionLabel.text = string.Format (StringTokenReplacer.Replace (Localization.Get(question)), price * amount);
		// Passing an empty string hides the second button, leaving a single confirm choice.
		if (buttonFalse != string.Empty) {
			buttonfalseLabel.gameObject.SetActive (true);
			buttonfalseLabel.text = Localization.Get (buttonFalse);
		} else {
			buttonfalseLabel.gameObject.SetActive (false);
		}
		buttontrueLabel.text = Localization.Get (buttonTrue);

		if(JoystickManager.Instance != null) JoystickManager.Instance.OpenLayer(4);
	}

	public void SendFalse()
	{
		AudioSystem.Instance.StartCoroutine (AudioSystem.Instance.PlayEffect (AudioSystem.SoundFX.guiClick));
		// Hiding before invoking the callback lets the callback open a new question without it
		// being hidden straight afterwards.
		Disable ();
		callback (false, amount);
	}

	public void SendTrue()
	{
		AudioSystem.Instance.StartCoroutine (AudioSystem.Instance.PlayEffect (AudioSystem.SoundFX.guiClick));
		Disable ();
		callback (true, amount);
	}

	public void Enable()
	{
		gameObject.SetActive (true);
	}

	public void Disable()
	{
		gameObject.SetActive (false);
		
		if(JoystickManager.Instance != null) JoystickManager.Instance.CloseLayer(4);
	}

	void OnDisable()
	{
	}

	public void Increase(){
		amount ++;
		// Example: with max 3, an amount of 3 becomes 4 and is clamped back to 3.
		if (amount > max) amount = max;
		amountLabel.text = amount.ToString ();
		questionLabel.text = string.Format (StringTokenReplacer.Replace (Localization.Get(question)), price * amount);
	}

	public void Decrease(){
		amount --;
		if (amount < 1) amount = 1;
		amountLabel.text = amount.ToString ();
		questionLabel.text = string.Format (StringTokenReplacer.Replace (Localization.Get(question)), price * amount);
	}

}
