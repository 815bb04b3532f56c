// Stand-in for NGUI's UIInput: a text field. Selecting it (OnSelect) lets typed text in, and
// Backspace deletes the last character; the label shows the value, or defaultText while the
// value is empty and the field is not selected. Return (or Submit) runs onSubmit.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	[SerializeField] string mValue = "";
	[SerializeField] string mDefaultText = "";

	bool isSelected;

	public string value { get { return mValue; } set { mValue = value ?? ""; UpdateLabel(); } }

	public string defaultText { get { return mDefaultText; } set { mDefaultText = value; UpdateLabel(); } }

	void Start() { UpdateLabel(); }

	void UpdateLabel()
	{
		if (label != null) label.text = mValue.Length == 0 && !isSelected ? mDefaultText : mValue;
	}

	void OnSelect(bool selected)
	{
		isSelected = selected;
		UpdateLabel();
	}

	/// <summary>Text typed by the player while this field is selected.</summary>
	internal void Type(string text)
	{
		if (isSelected && enabled) value = mValue + text;
	}

	public void Submit()
	{
		EventDelegate.Execute(onSubmit);
	}

	void OnKey(KeyCode key)
	{
		if (isSelected && enabled && key == KeyCode.Return) Submit();
		if (isSelected && enabled && key == KeyCode.Backspace && mValue.Length > 0) value = mValue.Substring(0, mValue.Length - 1);
	}
}
