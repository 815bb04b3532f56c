/*
 * Shows a death screen for a fallen combatant while game time is frozen. A singleton instance is
 * created under the UI root on first access. ShowDeathOf activates the screen, sets the time scale
 * to zero and fills in the portrait and localized name. RemoveScreen restores the normal time
 * scale and hides the screen. If the death was flagged as end of day, it then hands control to the
 * manager's death handling.
 */
using UnityEngine;

public class DeathScreen : MonoBehaviour {

    public UISprite portrait;
    public UILabel namelabel, text;
    private bool endOfDay;

    private static DeathScreen instance = null;
    public static DeathScreen Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = (GameObject)Instantiate(Resources.Load("DeathScreen"));
                GameObject parent = FindObjectOfType<UIRoot>().gameObject;
                // Parented to the first UIRoot found. The scale is reset so the root's scaling
                // does not distort it.
                obj.transform.parent = parent.transform;
                obj.transform.localScale = Vector3.one;
                instance = obj.GetComponent<DeathScreen>();
            }
            return instance;
        }
    }

    public static void ShowDeathOf(Combatant deadguy, bool endOfTheDay = false)
    {
        Instance.gameObject.SetActive(true);
        Time.timeScale = 0;
        // Casting throws if the combatant is not a ZombieCombatant.
        Instance.SetCombatant((ZombieCombatant)deadguy);
        Instance.endOfDay = endOfTheDay;
    }

    public void SetCombatant(ZombieCombatant deadguy)
    {
        portrait.spriteName = deadguy.Portrait;
        namelabel.text = Localization.Get(deadguy.mCombatantID);
        text.text = "Died because of something somewhere hiding in the bushes!";
    }

    public void RemoveScreen()
    {
        Time.timeScale = ZombieManager.normalTimeScale;
        instance.gameObject.SetActive(false);
        if (endOfDay)
        {
            ZombieManager.GetInstance().FinishDeath(true);
        }
    }
}
