/*
 * Serializable data for what a trade gives: an exchange type, an item, a price flag, an amount
 * range (1 to 1 by default) and a dialogue node.
 */
using System;

[Serializable]
public class TradeGive
{
    public ExchangeType giveType;    
    public ItemContainer item = new ItemContainer();
    public bool takeItemPrice;
    public int giveMin = 1;
    public int giveMax = 1;
    public string dialogueNode = String.Empty;
}
