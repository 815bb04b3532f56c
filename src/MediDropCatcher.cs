/*
 * Accepts items dropped from a GuiMedInventory onto a member entry: it clicks that entry first,
 * then equips the item.
 */
using UnityEngine;

public class MediDropCatcher : MonoBehaviour {
    public MemberOverview parent;
	void OnDrop(GameObject obj){
        ItemShowcase item = obj.GetComponent<ItemShowcase>();

        if (item != null && item.Parent is GuiMedInventory) {
            if (parent != null)
                parent.OnClick();

            item.Equip();
        }
	}
}
