// Stand-in for NGUI's UIToggle: a checkbox or radio button. A click flips its value while it is
// enabled; in a group (group != 0) turning one on turns the others off, and a click does not turn
// the active one off. A change runs onChange. Before Start, setting value sets startsActive.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> all = new List<UIToggle>();

	public int group;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mValue;
	bool mStarted;

	public bool value
	{
		get { return mStarted ? mValue : startsActive; }
		set { if (!mStarted) startsActive = value; else Set(value); }
	}

	void OnEnable() { all.Add(this); }
	void OnDisable() { all.Remove(this); }

	void Start()
	{
		mStarted = true;
		mValue = !startsActive;
		Set(startsActive);
	}

	void OnClick()
	{
		if (!enabled) return;
		if (group != 0 && value) return;
		value = !value;
	}

	void Set(bool state)
	{
		if (mValue == state) return;
		mValue = state;
		if (state && group != 0)
			foreach (UIToggle other in all.ToArray())
				if (other != this && other.group == group && other.mStarted) other.Set(false);
		EventDelegate.Execute(onChange);
	}
}
