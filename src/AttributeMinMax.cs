/*
 * Attribute whose value is drawn fresh on each read as a random integer between minValue and
 * maxValue inclusive.
 */
using UnityEngine;

[System.Serializable]
public class AttributeMinMax : BaseAttribute {

    public int minValue;
    public int maxValue;

    public AttributeMinMax()
        : base()
    {

    }

    public AttributeMinMax(GuiList.Attribute att, int minV, int maxV)
        : base()
    {
        attrib = att;

        minValue = minV;
        maxValue = maxV;
    }

    public override int value
    {
        // Unity's int Random.Range excludes its upper bound, so the +1 makes maxValue reachable:
        // min 3, max 5 yields 3, 4 or 5.
        get { return Random.Range(minValue, maxValue + 1); }
    }
}
