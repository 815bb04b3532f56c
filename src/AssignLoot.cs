/*
 * When enabled, takes a missing manager from the SequentialEventManager on the transform root;
 * GetLoot then asks that manager's lootManager for loot, passing false.
 */
using UnityEngine;

public class AssignLoot : MonoBehaviour
{
    public ManagerSama manager;
    public Item loot;
    public ButtonEventCall lootButton;

    void OnEnable()
    {
        if(manager == null)
        {
            //find current manager
            manager = transform.root.GetComponent<SequentialEventManager>().manager;
        }
    }

    public Item GetLoot()
    {
        return manager.lootManager.GetLoot(false);
    }
}
