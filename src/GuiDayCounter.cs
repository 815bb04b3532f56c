/*
 * Keeps a day label in the current language. ChangeDay writes a given day number, and Relocalize
 * rebuilds the label from ZombieManager whenever localization changes while this component is
 * enabled.
 */
using UnityEngine;

public class GuiDayCounter : MonoBehaviour
{
    public UILabel label;
    public bool onEnable;
    public void ChangeDay(int d)
    {
        label.text = Localization.Get("Day") + ": " + d;
    }
    private void Relocalize()
    {
        // During the tutorial, the label shows the Day0 text instead of a day number.
        if (ZombieManager.GetInstance().tutorial)
        {
            label.text = Localization.Get("Day0");
        }
        else
        {
            label.text = Localization.Get("Day") + ": " + ZombieManager.GetInstance().Day;
        }
    }
    private void OnEnable()
    {
        Localization.onLocalize += Relocalize;
        // The label is refreshed at once only when onEnable is set; otherwise it waits for the
        // next localization change.
        if (onEnable)
        {
            Relocalize();
        }
    }
    private void OnDisable()
    {
        Localization.onLocalize -= Relocalize;
    }
}
