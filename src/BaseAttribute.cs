/*
 * One stat bonus of an item: which attribute it raises and by how much. Subclasses decide how the
 * value is made (SD_Attribute keeps a fixed number, AttributeMinMax rolls one from a range).
 */
using System;

[Serializable]
public class BaseAttribute
{
    public GuiList.Attribute attrib;
    private int mValue;

    public BaseAttribute() { }

    public virtual int value
    {
        get { return mValue; }
        set { mValue = value; }
    }
}
