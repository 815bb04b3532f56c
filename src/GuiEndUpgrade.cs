/*
 * One node in an upgrade chain. SetUpgrade binds an Upgrade and its chain, sets the icon, tints
 * class upgrades blue and shows the checkmark from saved progress. Hovering shows the help text
 * with the medal cost. On simulated Android, a click does the same and asks the chain to select
 * and highlight this node, which then scales with the tween set up in Start.
 */
using UnityEngine;

public class GuiEndUpgrade : MonoBehaviour 
{
    Upgrade upgrade;

    public UISprite icon;
    public UISprite background;

    UIButton button;

    GuiEndUpgradeChain parent;

    TweenScale tweener;

	// Use this for initialization
	void Awake ()
    {
        // Replaces any inspector-assigned background with the sprite on this GameObject.
        background = GetComponent<UISprite>();
        button = GetComponent<UIButton>();
    }

    void Start()
    {
        // The scale tween is only configured on simulated Android: a single 0.125 second play up
        // to 1.175 times size.
        if (PlatformSimulator.Instance.SimulateAndroid())
        {
            tweener = gameObject.GetComponent<TweenScale>();
            tweener.style = UITweener.Style.Once;
            tweener.to = new Vector3(1.175f, 1.175f, 1.175f);
            tweener.duration = 0.125f;
            tweener.enabled = false;
        }
    }

    public void SetUpgrade(Upgrade u, GuiEndUpgradeChain par)
    {
        parent = par;
        upgrade = u;

        if (icon != null)
        {
            icon.spriteName = u.name;
        }

        if (background != null && u is ClassUpgrade)
        {
            background.color = Color.blue;
            button.hover = new Color(0.125f, 0.125f, 1f);
        }

        SetCheckmark(Progress.HasUpgrade(u.name));
    }

    public void SetColor(Color c)
    {
        GetComponent<UIWidget>().color = c;
    }

    public void SetCheckmark(bool value)
    {
        // The checkmark is expected as the UISprite on the first child.
        UISprite check = transform.GetChild(0).GetComponent<UISprite>();
        check.enabled = value;
    }

    public bool TryUnlock()
    {
        const int MAX_MEDALS = 25252525;
        // Unlocks when the cost fits in what remains below MAX_MEDALS after the medals already
        // invested; a cost of 5 needs investedMedals of at most MAX_MEDALS - 5.
        if (MAX_MEDALS - UpgradeScreen.Instance.investedMedals >= upgrade.medalCosts)
        {
            UpgradeScreen.Instance.SaveUpgrade(upgrade);

            //refresh GUI
            SetCheckmark(true);
            return true;
        }
        NotificationManager.DisplayNotification("NoMedals","NoMedals_desc",1f);
        return false;//can't afford the upgrade
    }

    public void OnHover(bool active)
    {
        if (active)
        {
            UpgradeScreen.ShowHelpText(Localization.Get(upgrade.name), Localization.Get(upgrade.name + "_desc"), upgrade.medalCosts);
        }
        else
        {
            UpgradeScreen.ShowDefaultTooltip();
        }
    }

    void OnClick()
    {
        if(PlatformSimulator.Instance.SimulateAndroid())
        {
            UpgradeScreen.ShowHelpText(Localization.Get(upgrade.name), Localization.Get(upgrade.name + "_desc"), upgrade.medalCosts);
            parent.SetSelected(true);
            parent.HighlightBit(this);
        }
    }

    /// <summary>
    /// Plays the tween configured in Start, which exists only on simulated Android.
    /// </summary>
    public void Highlight(bool value)
    {
        if (value)
        {
            tweener.PlayForward();
        }
        else
        {
            tweener.PlayReverse();
        }
    }
}
