/*
 * Shows the free skill point count through a static instance and hides it at zero or below;
 * UpdateDisplay needs Awake first.
 */
using UnityEngine;

public class SkillPointDisplay : MonoBehaviour {
    static SkillPointDisplay instance;
    public UILabel text;


    void Awake()
    {
        instance = this;

        UpdateDisplay(0);
    }
	
    public static void UpdateDisplay(int amount)
    {
        instance.text.text = amount.ToString();
        instance.gameObject.SetActive(amount > 0);
    }
}
