/*
 * A crafting recipe of a job: the resources it costs, the crafting pieces it consumes
 * (Ingrediens) and a description of the item it makes (result).
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Recepie
{
    public List<Costs> costs = new List<Costs>();
    public List<Ingredient> Ingrediens = new List<Ingredient>();
    public ItemContainer result = new ItemContainer();

    public Recepie() { }
}

[Serializable]
public class Ingredient
{
    public CraftingPiece piece;
    public int amount;

    public Ingredient() { }
}
