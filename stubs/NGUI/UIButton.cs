// Stand-in for NGUI's UIButton: a clickable object that, while enabled, runs its onClick list on
// OnClick, and shows its state (normal, hover, pressed, disabled) by the colour and sprite it gives
// the widget on tweenTarget. Disabling it turns off its collider, so the pointer no longer finds it.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public GameObject tweenTarget;
	public Color hover = Color.white;
	public Color pressed = Color.gray;
	public Color disabledColor = Color.gray;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] Color mDefaultColor = Color.white;
	[SerializeField] string mNormalSprite;
	State mState = State.Normal;
	bool mInit;

	/// <summary>The colour of the normal state; taken from the target widget when first needed.</summary>
	public Color defaultColor { get { Init(); return mDefaultColor; } set { Init(); mDefaultColor = value; UpdateColor(true); } }

	/// <summary>The sprite of the normal state; taken from the target sprite when first needed.</summary>
	public string normalSprite
	{
		get { Init(); return mNormalSprite; }
		set { Init(); mNormalSprite = value; if (mState == State.Normal) UpdateColor(true); }
	}

	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
			SetState(value ? State.Normal : State.Disabled);
		}
	}

	void Awake() { Init(); }

	void Init()
	{
		if (mInit) return;
		mInit = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget w = tweenTarget.GetComponent<UIWidget>();
		if (w != null) mDefaultColor = w.color;
		UISprite sp = tweenTarget.GetComponent<UISprite>();
		if (sp != null && string.IsNullOrEmpty(mNormalSprite)) mNormalSprite = sp.spriteName;
	}

	void OnHover(bool isOver) { if (isEnabled) SetState(isOver ? State.Hover : State.Normal); }

	void OnPress(bool isDown)
	{
		if (isEnabled) SetState(isDown ? State.Pressed : UICamera.hoveredObject == gameObject ? State.Hover : State.Normal);
	}

	void OnClick() { if (isEnabled) EventDelegate.Execute(onClick); }

	/// <summary>Shows the button hovered (true) or normal (false) while it is enabled.</summary>
	public void Highlight(bool on) { if (isEnabled) SetState(on ? State.Hover : State.Normal); }

	void SetState(State state)
	{
		mState = state;
		UpdateColor(true);
	}

	/// <summary>Gives the target widget the colour, and the target sprite the sprite, of the current state.</summary>
	public void UpdateColor(bool instant)
	{
		Init();
		if (tweenTarget == null) return;
		UIWidget w = tweenTarget.GetComponent<UIWidget>();
		if (w != null)
			w.color = mState == State.Hover ? hover : mState == State.Pressed ? pressed : mState == State.Disabled ? disabledColor : mDefaultColor;
		UISprite sp = w as UISprite;
		if (sp != null)
		{
			string name = mState == State.Hover ? hoverSprite : mState == State.Pressed ? pressedSprite : mState == State.Disabled ? disabledSprite : null;
			sp.spriteName = string.IsNullOrEmpty(name) ? mNormalSprite : name;
		}
	}
}
