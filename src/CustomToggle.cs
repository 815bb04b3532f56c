/*
 * Mirrors a toggle's state either onto a target object's active state or onto a button's colours.
 * OnToggle reads the state from the toggle; DoToggle takes it as an argument and does the same.
 */
using UnityEngine;

public class CustomToggle : MonoBehaviour {
    /// <summary>
    /// When set, hover always uses hoverColor whatever the state, instead of following the active
    /// or normal colour.
    /// </summary>
    public bool overwriteHover = false;
    
	public UIButton button;
	public UIToggle toggle;
	public GameObject toggledTarget;
	public Color normalColor = Color.white;
	public Color activeColor = Color.white;
	public Color hoverColor = Color.white;

	public void OnToggle () {
		// With a target set, the button colours are left unchanged.
		if(toggledTarget != null){
			toggledTarget.SetActive (toggle.value);
		}else if(toggle.value){
			button.hover = activeColor;
			button.defaultColor = activeColor;
            if (overwriteHover)
            {
                button.hover = hoverColor;
            }
		}else{
			button.hover = normalColor;
			button.defaultColor = normalColor;
            if (overwriteHover)
            {
                button.hover = hoverColor;
            }
		}
	}

	public void DoToggle (bool value) {
		if(toggledTarget != null){
			toggledTarget.SetActive (value);
		}else if(value){
			button.hover = activeColor;
			button.defaultColor = activeColor;
            if (overwriteHover)
            {
                button.hover = hoverColor;
            }
		}else{
			button.hover = normalColor;
			button.defaultColor = normalColor;
            if (overwriteHover)
            {
                button.hover = hoverColor;
            }
		}
	}
}
