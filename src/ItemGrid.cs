/*
 * Orders grid children by the Item on each child's ItemShowcase, using an in-place bubble sort
 * instead of the grid's default sort.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ItemGrid : UIGrid
{
	#region Methods
	protected override void Sort(List<Transform> list)
    {
        for (int i = 0; i < list.Count - 1; i++)
        {
            for (int j = 0; j < list.Count - (1 + i); j++)
            {
                // A swap happens only when Item.Compare returns exactly 1, so neighbours that
                // compare equal keep their order.
                if (Comparer(list[j], list[j + 1]) == 1)
                {
                    Transform tmp = list[j];
                    list[j] = list[j + 1];
                    list[j + 1] = tmp;
                }
            }
        }
    }

    int Comparer(Transform a, Transform b)
    {
        return Item.Compare(a.GetComponent<ItemShowcase>().Item, b.GetComponent<ItemShowcase>().Item);
    }
	#endregion
}
