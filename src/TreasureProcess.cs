/*
 * Runs the treasure event. A "yes" copies the TreasureType's number into Result, and resolving
 * turns the type into an item shown in a loot popup. When nothing was taken, the event ends with
 * Finish(false) instead.
 */
using UnityEngine;

/// <summary>
/// "Treasure" special event: a cache whose size (the TreasureType) sets how much it holds; the
/// quest treasure always holds gear.
/// </summary>
[System.Serializable]
public class TreasureProcess : EventProcess
{
	public enum TreasureType
	{
		None,
		Small,
		Medium,
		Large,
		Quest
	}

	/// <summary>
	/// Defaults to Small when the parameterless constructor is used.
	/// </summary>
	public TreasureType type = TreasureType.Small;

	public TreasureProcess()
	{
	}

	public TreasureProcess(TreasureType pType)
	{
		type = pType;
	}

	public override string GetId()
	{
		return "Treasure";
	}

	public override void Start()
	{
		base.Start();
		states.Add("Result", "0");
		GuiPopup.ShowPopup(PopupType.Icon, "explore_treasure", string.Empty);
		DialogueQueue.GetInstance().AddDialogue(type == TreasureType.Quest ? "Treasure_Quest" : "Treasure");
	}

	protected override void OnDataChanged(string key, string value)
	{
		if (key.Contains("Treasure_Choice"))
		{
			// None casts to 0, so Result stays "0" and ResolveEnd treats the treasure as empty;
			// Small gives "1", Quest gives "4".
			if (value == "yes")
				states["Result"] = ((int)type).ToString();
			else if (value == "no")
				Destroy(true, true);
		}
		if (key.Contains("Treasure_Done"))
		{
			this.ResolveEnd();
		}
	}

	void ResolveEnd()
	{
		// The item is created for the type before Result is checked, so it is built even when the
		// treasure was not taken, and None leaves it null. Ranges exclude their maximum: Range(2,
		// 5) yields 2 to 4.
		Item item = null;
		if (type == TreasureType.Small)
			item = new ZombieResource(Ressource.Mats, UnityEngine.Random.Range(2, 5));
		else if (type == TreasureType.Medium)
			item = new WeaponPiece(UnityEngine.Random.Range(0, 2), UnityEngine.Random.Range(2, 5));
		else if (type == TreasureType.Large)
			item = LootManager.ForgeItem(GuiList.ItemType.ammunition, -1, null, (GuiList.WeaponType)UnityEngine.Random.Range(2, 5), (GuiList.AmmunitionType)UnityEngine.Random.Range(1, 3), -1);
		else if (type == TreasureType.Quest)
			item = LootManager.ForgeItem(GuiList.ItemType.weapon, UnityEngine.Random.Range(1, 5), null, (GuiList.WeaponType)UnityEngine.Random.Range(1, 5), (GuiList.AmmunitionType)UnityEngine.Random.Range(1, 5), UnityEngine.Random.Range(1, 3));

		// The popup needs both a taken treasure and an item; otherwise the event finishes with
		// false and is destroyed.
		if (states["Result"] != "0" && item != null)
		{
			GuiPopup.ShowPopup(PopupType.Text, "Berry_Popup", "Berry_Popup_Text", item);
		}
		else
		{
			base.Finish(false);
			Destroy(true, true);
		}
	}

	protected override void OnPopupClosed()
	{
		base.Destroy(false, true);
		base.Finish(true);
	}
}
