/*
 * Sets a widget's label text or sprite name from a localization key. The key is looked up in Start
 * and on every later enable, and an empty key falls back to the label's current text.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UIWidget))]
[AddComponentMenu("NGUI/UI/Localize")]
public class UILocalize : MonoBehaviour
{
    public string key;

    bool mStarted = false;

    public string value { set {
            if (!string.IsNullOrEmpty(value))
            {
                UIWidget w = GetComponent<UIWidget>();
                UILabel lbl = w as UILabel;
                UISprite sp = w as UISprite;

                if (lbl != null)
                {
                    UIInput input = NGUITools.FindInParents<UIInput>(lbl.gameObject);

                    // A label that serves as a UIInput's label gets the value as the input's
                    // default text instead of its own text.
                    if (input != null && input.label == lbl)
                    {
                        input.defaultText = value;
                    }
                    else
                    {
                        lbl.text = value;
                    }
                }
                else if (sp != null)
                {
                    UIButton btn = NGUITools.FindInParents<UIButton>(sp.gameObject);

                    // When a parent button tweens this sprite, its normal sprite is updated too,
                    // so the button's normal state shows the localized sprite.
                    if (btn != null && btn.tweenTarget == sp.gameObject)
                    {
                        btn.normalSprite = value;
                    }

                    sp.spriteName = value;
                    sp.MakePixelPerfect();
                }
            }
        } }

    void OnEnable()
    {
        // Skipped before Start, so the first lookup happens only once, in Start.
        if (mStarted) OnLocalize();
    }

    void Start()
    {
        mStarted = true;
        OnLocalize();
    }

    void OnLocalize()
    {
        if (string.IsNullOrEmpty(key))
        {
            UILabel lbl = GetComponent<UILabel>();
            if (lbl != null) key = lbl.text;
        }

        if (!string.IsNullOrEmpty(key)) value = Localization.Get(key);
    }
}
