/*
 * Labels a button with a resolution such as 1920x1080 and applies that resolution through Settings
 * when clicked.
 */
using UnityEngine;

public class ResolutionButton : MonoBehaviour
{
    public UILabel label;

    private Resolution nres;
	public void SetButton (Resolution res) {
        this.nres = res;
        this.label.text = res.width + "x" + res.height;
	}

    void OnClick()
    {
        Settings.SetResolution(nres,true);
    }
}
