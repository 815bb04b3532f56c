/*
 * Item attribute with a fixed value, e.g. +2 strength on an armor piece.
 */
using System;

[Serializable]
public class SD_Attribute : BaseAttribute
{
    public SD_Attribute() : base() { }

    public SD_Attribute(GuiList.Attribute att, int val) : base()
    {
        attrib = att;
        value = val;
    }
}
