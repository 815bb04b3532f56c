/*
 * What crafting an item needs: the resources and the crafting pieces of its recipe.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CompoundList
{
    public List<Costs> resources = new List<Costs>();
    public List<Ingredient> pieces = new List<Ingredient>();

    public CompoundList() { }
}
