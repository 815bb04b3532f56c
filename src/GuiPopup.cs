/*
 * Shows a single popup that is created on first use from the "Popup" resource under the scene's
 * UIRoot. ShowPopup sets it up as an image (Icon) or as a text-and-item panel (Text), switches
 * joystick navigation to the popup's own buttons and starts a fade-in that FixedUpdate advances.
 * HidePopup closes it at once or through a fade-out. Take, Decline and Feedback handle an offered
 * item, including a question when the inventory is full.
 */
using System;
using UnityEngine;

public class GuiPopup : MonoBehaviour
{
	/// <summary>
	/// Static and filled in Awake, so it holds the children of the most recently awakened popup.
	/// </summary>
	private static UIKeyNavigation[] buttons;

	private static GuiPopup instance;

	/// <summary>
	/// 0 idle, 1 fading in, 2 fading out.
	/// </summary>
	private int fade;

	/// <summary>
	/// Alpha step per FixedUpdate call: 0.02 takes 50 calls to go from 0 to 1.
	/// </summary>
	private float fadeSpeed = 0.02f;

	public UITexture foreground;

	public GameObject background;

	public ItemShowcase showcase;

	public UIButton buttonDecline;

	private Item item;

	private PopupType lastType;

	private UIPanel panel;

	/// <summary>
	/// Only this getter creates the popup. HidePopup reads the field directly, so hiding never
	/// creates one. With simulated Android, the foreground image is moved up by 110 units.
	/// </summary>
	private static GuiPopup Instance
	{
		get
		{
			if (GuiPopup.instance == null)
			{
				GameObject popup = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Popup"));
				GameObject uiRoot = UnityEngine.Object.FindObjectOfType<UIRoot>().gameObject;
				popup.transform.parent = uiRoot.transform;
				popup.transform.localScale = Vector3.one;
				GuiPopup.instance = popup.GetComponent<GuiPopup>();
				if (PlatformSimulator.Instance.SimulateAndroid())
				{
					GuiPopup.instance.foreground.transform.localPosition += new Vector3(0f, 110f, 0f);
				}
			}
			return GuiPopup.instance;
		}
	}

	/// <summary>
	/// Each activation starts fully transparent, so the fade-in in FixedUpdate always begins from
	/// 0.
	/// </summary>
	private void OnEnable()
	{
		this.panel = base.GetComponent<UIPanel>();
		this.panel.alpha = 0f;
	}

	private void Awake()
	{
		GuiPopup.buttons = base.gameObject.GetComponentsInChildren<UIKeyNavigation>();
	}

	public static void ShowPopup(PopupType type, string headline, string text = "", Item i = null, bool closeOnDialogueEnd = false)
	{
		if (!(GuiPopup.Instance != null))
		{
			return;
		}
		if (JoystickManager.Instance == null)
		{
			UnityEngine.Debug.LogError("Kein JoystickManager gefunden");
		}
		else
		{
			JoystickManager.Instance.EnableNavElements(false, false);
			// The popup's own navigation buttons are enabled after all other navigation elements
			// are turned off.
			UIKeyNavigation[] array = GuiPopup.buttons;
			foreach (UIKeyNavigation uIKeyNavigation in array)
			{
				uIKeyNavigation.enabled = true;
			}
		}
		GuiPopup.instance.lastType = type;
		GuiPopup.instance.gameObject.SetActive(true);
		GuiPopup.instance.fade = 1;
		switch (type)
		{
		case PopupType.Icon:
			GuiPopup.instance.foreground.mainTexture = (Resources.Load(headline) as Texture);
			if (GuiPopup.instance.foreground.mainTexture == null)
			{
				UnityEngine.Debug.LogWarning("Graphic: " + headline + " not found");
			}
			// Icon mode shows only the loaded texture and turns off the collider. Text mode turns
			// the collider on, shows the background and plays a sound.
			GuiPopup.instance.gameObject.collider.enabled = false;
			GuiPopup.instance.foreground.gameObject.SetActive(true);
			GuiPopup.instance.background.gameObject.SetActive(false);
			break;
		case PopupType.Text:
			AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.chest2));
			GuiPopup.instance.gameObject.collider.enabled = true;
			GuiPopup.instance.foreground.gameObject.SetActive(false);
			GuiPopup.instance.background.gameObject.SetActive(true);
			if (i != null)
			{
				TweenPosition component = GuiPopup.instance.showcase.GetComponent<TweenPosition>();
				component.ResetToBeginning();
				component.enabled = true;
				GuiPopup.instance.showcase.gameObject.SetActive(true);
				GuiPopup.instance.item = i;
				GuiPopup.instance.showcase.SetItem(i, null, true, false);
				// Decline is disabled for ZombieResource items.
				GuiPopup.instance.buttonDecline.isEnabled = !(i is ZombieResource);
			}
			else
			{
				GuiPopup.instance.showcase.gameObject.SetActive(false);
			}
			if (JoystickManager.Instance != null)
			{
				// Layer 4 is closed again only where lastType is Text, in Close, HidePopup and the
				// end of the fade-out.
				JoystickManager.Instance.OpenLayer(4);
			}
			break;
		default:
			UnityEngine.Debug.Log("Unknown Type");
			break;
		}
		if (closeOnDialogueEnd)
		{
			// Close2 removes itself from the event, so the popup closes after the next end of all
			// dialogue. Each call with this flag adds one more subscription.
			DialogueQueue.AllConversationEndEvent += new DialogueQueue.OnAllDialogueEnd(GuiPopup.instance.Close2);
		}
	}

	/// <summary>
	/// The fade-out also deactivates the popup and closes joystick layer 4 for Text popups.
	/// </summary>
	private void FixedUpdate()
	{
		if (this.fade == 1)
		{
			if (this.panel.alpha < 1.0)
			{
				this.panel.alpha += this.fadeSpeed;
			}
			else
			{
				this.fade = 0;
			}
		}
		else if (this.fade == 2)
		{
			if (this.panel.alpha > 0f)
			{
				this.panel.alpha -= this.fadeSpeed;
			}
			else
			{
				this.fade = 0;
				GuiPopup.instance.gameObject.SetActive(false);
				if (GuiPopup.instance.lastType == PopupType.Text)
				{
					if (JoystickManager.Instance != null) JoystickManager.Instance.CloseLayer(4);
				}
			}
		}
	}

	public static void HidePopup(bool instant = true)
	{
		// Navigation is restored even when no popup has been created yet.
		if (JoystickManager.Instance != null) JoystickManager.Instance.EnableNavElements(true, false);
		if (GuiPopup.instance != null)
		{
			if (instant)
			{
				GuiPopup.instance.panel.alpha = 0f;
				GuiPopup.instance.gameObject.SetActive(false);
				if (GuiPopup.instance.lastType == PopupType.Text)
				{
					if (JoystickManager.Instance != null) JoystickManager.Instance.CloseLayer(4);
				}
			}
			else
			{
				GuiPopup.instance.fade = 2;
			}
		}
	}

	/// <summary>
	/// If the item does not fit, the popup closes without firing PopupClosed and asks about the
	/// full inventory. With no item, or once it is added, PopupClosed fires.
	/// </summary>
	public void Take()
	{
		if (this.item != null && !ZombieManager.GetInstance().partyManager.AddItem(this.item, false, false))
		{
			this.Question();
			this.Close(false);
		}
		else
		{
			this.Close(true);
		}
	}

	public void Question()
	{
		GuiQuestion.Instance.SetQuestion("Inventory_full", "Inventory_full_question", "Yes", "No", new GuiQuestion.GetAnswer(this.Feedback), -1);
	}

	/// <summary>
	/// Yes opens the inventory book and hands the item over as RewardItem. No fires PopupClosed
	/// through Close(true).
	/// </summary>
	public void Feedback(bool value)
	{
		if (value)
		{
			Book.OpenBook(BookStates.None, BookStates.MedInventory, null, null, false, null, null, null, null);
			ZombieManager.GetInstance().partyManager.RewardItem = this.item;
		}
		else
		{
			this.Close(true);
		}
	}

	public void Decline()
	{
		this.Close(true);
	}

	public void Close2()
	{
		GuiPopup.HidePopup(true);
		DialogueQueue.AllConversationEndEvent -= new DialogueQueue.OnAllDialogueEnd(this.Close2);
	}

	/// <summary>
	/// Deactivates at once with no fade. The alpha is reset by OnEnable on the next show.
	/// </summary>
	public void Close(bool fireEvent = true)
	{
		this.showcase.GetComponent<TweenPosition>().ResetToBeginning();
		base.gameObject.SetActive(false);
		if (fireEvent)
		{
			ButtonClickNotificator.FireEvent(AllButtons.PopupClosed, string.Empty);
		}
		if (this.lastType == PopupType.Text)
		{
			if (JoystickManager.Instance != null) JoystickManager.Instance.CloseLayer(4);
		}
	}
}
