/*
 * Use hands this button's language to the parent popup. Setup marks the starting selection on
 * whichever of the three components exist.
 */
using UnityEngine;

public class LanguageButton : MonoBehaviour {

	public Settings.Language language;
	public LanguagePopup parent;

	public void Use()
	{
		parent.ChangeLanguage (language);
	}
	public void Setup(bool selected){
		if(GetComponent<UIKeyNavigation>() != null)
			GetComponent<UIKeyNavigation> ().startsSelected = selected;
		if(GetComponent<UIToggle>() != null)
			GetComponent<UIToggle>().startsActive = selected;
		if(GetComponent<CustomToggle>() != null)
			GetComponent<CustomToggle>().DoToggle(selected);
	}
}
