/*
 * Indexes the recipes by result ID when the scene starts, so IsIngredientOf can test whether an
 * ingredient ID belongs to a result's recipe.
 */
using UnityEngine;
using System.Collections.Generic;

public class CraftingManager : MonoBehaviour {
	public CraftingRecipe[] mRecipes;
	
	//Hashtabelle, die jeden mÃ¶glichen Mix-Up abdeckt
	private Dictionary< string , string[] > mDictianary;
	
		
		void Start() {
		mDictianary = new Dictionary< string, string[] >();
		
		//key: resultId
		//value: ingredientIds
		foreach( CraftingRecipe cRecipe in mRecipes )
		{
			string key = cRecipe.resultId;
			// A later recipe with the same result ID replaces the earlier one's ingredients.
			mDictianary[ key ] = cRecipe.ingredientsIds;
		}	
	}
	
	public bool IsIngredientOf ( string pIngredient, string pResult  )
	{
		// Unknown results give false; the table exists only once Start has run.
		if( ! mDictianary.ContainsKey( pResult ) )
			return false;
		
		string[] ingredients = mDictianary[pResult];
		foreach( string i in ingredients )
		{
			if( i == pIngredient )
				return true;
		}
		return false;
		
		
		
	}
}
