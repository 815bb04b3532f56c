/*
 * When enabled, logs an error for each of the manager and item references left unassigned; it
 * never assigns anything itself.
 */
using UnityEngine;

public class AssignItems : MonoBehaviour
{
    public ManagerSama manager;
    public Item item;

    void OnEnable()
    {
        if (manager == null)
        {
            Debug.LogError(name + " has no manager reference! Help a brother out!");
        }

        if (item == null)
        {
            Debug.LogError(name + " is trying to put NOTHING in the player inventory! You forgot to assign an item!");
        }
    }
}
