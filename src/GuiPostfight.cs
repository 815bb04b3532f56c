using UnityEngine;

/// <summary>
/// The Book's postfight page: the fight's loot (one item from the loot manager, through AssignLoot,
/// for each fight won), taken into the camp inventory, and the way on.
/// </summary>
public class GuiPostfight : Page
{
	public AssignLoot assignLoot;
	public GameObject lootAnchor;

	private ItemShowcase showcase;
	private Dungeon lootDungeon;
	private int lootProgress = -1;

	public override void Activate()
	{
		assignLoot.manager = ZombieManager.GetInstance();
		base.Activate();
	}

	public override void UpdateData()
	{
		Dungeon d = ZombieManager.GetInstance().adventureManager.currentDungeon;
		// a fight's loot is handed out once: the page shown again (after the jobs or the inventory)
		// shows what is left of it
		if (d != null && (d != lootDungeon || d.Progress != lootProgress))
		{
			lootDungeon = d;
			lootProgress = d.Progress;
			assignLoot.loot = assignLoot.GetLoot();
		}
		if (showcase == null)
		{
			showcase = NGUITools.AddChild(lootAnchor, (GameObject)Resources.Load("ItemShowcase")).GetComponent<ItemShowcase>();
			Destroy(showcase.GetComponent<UIDragDropItem>());
		}
		showcase.SetItem(assignLoot.loot, null, false);
		GetButton(SD_ButtonState.Accept).isEnabled = assignLoot.loot != null;
	}

	public void TakeLoot()
	{
		if (assignLoot.loot != null && ZombieManager.GetInstance().partyManager.AddItem(assignLoot.loot, false, false))
		{
			assignLoot.loot = null;
			Book.UpdateData();
		}
	}

	public void GoOn()
	{
		assignLoot.loot = null;
		lootDungeon = null;
		ZombieManager.GetInstance().ClosePostFight(false);
	}
}
