/*
 * Serializable recipe made of one result ID and its ingredient IDs.
 */
using System;

[Serializable]
public class CraftingRecipe
{
	public string resultId;
	public string[] ingredientsIds;
}
