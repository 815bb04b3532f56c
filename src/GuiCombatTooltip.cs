/*
 * A combat variant of the tooltip, created from the "CombatTooltip" resource under the scene's
 * UIRoot on first access of its own Instance. ActivateTooltip fills headline, text and level,
 * shows either the player damage panel or the plain text, writes one label per column, then keeps
 * the tooltip inside the panel and fades it in with the base class animation.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiCombatTooltip : GuiTooltip {
    public UILabel[] columns;
    public UILabel levelLabel;
    public GameObject playerDisplay;
    public UILabel dmgValue;
    public UILabel rangeddmagValue;

    private static GuiCombatTooltip instance;
    /// <summary>
    /// new hides the base Instance, so GuiTooltip.Instance and this property keep separate objects.
    /// </summary>
    public static new GuiCombatTooltip Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = (GameObject)Instantiate(Resources.Load("CombatTooltip"));
                obj.transform.parent = FindObjectOfType<UIRoot>().transform;
                obj.transform.localScale = Vector3.one;
                instance = obj.GetComponent<GuiCombatTooltip>();
                instance.myPanel.SetAnchor(obj.transform.parent.gameObject, 0, 0, 0, 0);
            }
            return instance;
        }
    }

    public void ActivateTooltip(string headlineKey, string locatext, string leveltext, Vector3 pos, List<string[]> args, string dmg, string ranged)
    {
        AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.guiTooltip));

        // Both damage values must be non-empty for the player panel; a single empty string shows
        // the text instead.
        if(!string.IsNullOrEmpty(dmg) && !string.IsNullOrEmpty(ranged))
        {
            playerDisplay.SetActive(true);
            text.gameObject.SetActive(false);
            dmgValue.text = dmg;
            rangeddmagValue.text = ranged;
        }
        else
        {
            playerDisplay.SetActive(false);
            text.gameObject.SetActive(true);
        }

        // These texts are used as given, not localized as in the base class.
        headline.text = headlineKey;
        text.text = locatext;
        levelLabel.text = leveltext;


        steps = 0.2f;
        target = 1;

        // args needs a string array for each column, or indexing throws; each array becomes one
        // line per entry.
        for (int i = 0; i < columns.Length; ++i )
        {
            string colLine = string.Empty;
            foreach (string s in args[i])
            {
                colLine += (s + "\n");
            }
            columns[i].text = colLine;
        }

        widget.transform.position = pos;

        gameObject.SetActive(true);
        if (PlatformSimulator.Instance.SimulateAndroid())
        {
            GetComponent<BoxCollider>().enabled = true;
        }
        KeepWithin();
        StartCoroutine(TooltipAnimation());
    }

    void OnDisable()
    {
        
    }

    void QuickDisable()
    {
        UIPanel thing = myPanel;
        thing.alpha = 0f;
        this.gameObject.SetActive(false);
    }

    void OnClick()
    {
        if (PlatformSimulator.Instance.SimulateAndroid())
        {
            DeactivateTooltip();
        }
    }
}
