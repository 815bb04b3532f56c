/*
 * Consumable that counts the units held in one item slot, capped by maxAmount. Adding returns the
 * overflow, taking reports a shortfall, and using it removes the item from the party once it is
 * empty.
 */
using System;
using UnityEngine;

[Serializable]
public class ConsumableStack : Consumable
{
	public int currentAmount = 0;
	public int maxAmount = 10;

	public ConsumableStack():base()
	{}

	public ConsumableStack(Consumable.ConsumableType typeOfConsumable, int qualityOfConsumable, int value = 1, int max = 10, GuiList.ItemType iType = GuiList.ItemType.consumable):base(typeOfConsumable, qualityOfConsumable, iType)
	{
		currentAmount = value;
		maxAmount = max;
	}

	public int AddItem(int amount)
	{
		currentAmount += amount;

		// A maxAmount of zero or less means no cap. For example, with 8 held and a max of 10,
		// adding 5 keeps 10 and returns 3.
		if(maxAmount > 0 && currentAmount > maxAmount)
		{
			//We need to give back extra amount
			amount = currentAmount - maxAmount;
			currentAmount = maxAmount;
			return amount;
		}

		return 0;
	}

	public int GetItem(int amount = 1)
	{
		// When the stack holds no more than requested, it stays unchanged and the shortfall is
		// returned: 0 when the amounts are equal, 2 when taking 5 of 3. A return of -1 means the
		// take succeeded.
		if( currentAmount <= amount)
		{
			return amount - currentAmount;
		}
		else
		{
			currentAmount -= amount;
			return -1;
		}
	}

	public override Item UseItem (Combatant combatant)
	{
		currentAmount--;

		Debug.LogWarning( "Current Amount: " + currentAmount );

		// At zero the whole stack leaves the party's items; returning null means there is no
		// replacement item.
		if(currentAmount <= 0)
		{
			ZombieManager.GetInstance().partyManager.RemoveItem(this);
		}
		
		return null;
	}

	public override string GetSpriteName ()
	{
		return base.GetSpriteName();
	}

	public override string GetName ()
	{
		return base.GetName ();
	}

	public override string GetLocaName ()
	{
		return base.GetLocaName ();
	}
}
