/*
 * Runs one camp trade offer: Prepare picks an entry from gives and forges the items involved, and
 * Start makes this the current event on ZombieManager and hands the amounts and item name to the
 * DialogueQueue. The dialogue's index callback reaches SetChoice, which picks the party member.
 * Execute or Decline then settles the trade and records a statistic, and both end in Destroy,
 * which clears the popup, the current-event reference and the callback. Prepare must run before
 * the other methods, since tradeChoice and both forged items come from it.
 */
using PixelCrushers.DialogueSystem;
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class CampEvent
{
	public bool dummy;

	public int chance;

	public string popupImage = string.Empty;

	public string dialogue = string.Empty;

	public ExchangeType takeType;

	public int takeMin = 1;

	public int takeMax = 1;

	[HideInInspector]
	public int tradeChoice;

	[HideInInspector]
	public int partyChoice;

	public TradeGive[] gives = new TradeGive[0];

	public Parameter statOnAccept = Parameter.CampEvent_Dummy;

	public Parameter statOnDecline = Parameter.CampEvent_Dummy;

	[HideInInspector]
	public Item mTakeItem = new Item();

	[HideInInspector]
	public bool mTakeItemNull = true;

	[HideInInspector]
	public Item mGiveItem = new Item();

	[HideInInspector]
	public bool mGiveItemNull = true;

	[HideInInspector]
	public int mTakingAmount = 1;

	[HideInInspector]
	public int mGivingAmount = 1;

	/// <summary>
	/// Unity's integer Random.Range excludes its maximum, so Clothes kinds fall in 1..5, weapon
	/// kinds in 1..4 and given ammo kinds in 2..4.
	/// </summary>
	public void Prepare()
	{
		// gives needs at least one entry, because the next lines index it.
		this.tradeChoice = UnityEngine.Random.Range(0, this.gives.Length);
		int takeKind = 1;
		int giveKind = 1;
		if (this.takeType == ExchangeType.Clothes)
		{
			takeKind = UnityEngine.Random.Range(1, 6);
		}
		if (this.gives[this.tradeChoice].giveType == ExchangeType.Clothes)
		{
			giveKind = UnityEngine.Random.Range(1, 6);
		}
		if (this.takeType == ExchangeType.Weapon || this.takeType == ExchangeType.Ammo)
		{
			takeKind = UnityEngine.Random.Range(1, 5);
		}
		if (this.gives[this.tradeChoice].giveType == ExchangeType.Weapon)
		{
			giveKind = UnityEngine.Random.Range(1, 5);
		}
		if (this.gives[this.tradeChoice].giveType == ExchangeType.Ammo)
		{
			giveKind = UnityEngine.Random.Range(2, 5);
		}

		if (this.takeType == ExchangeType.Weapon)
		{
			this.mTakeItem = LootManager.ForgeItem(GuiList.ItemType.weapon, 0, null, (GuiList.WeaponType)takeKind, GuiList.AmmunitionType.none, this.mTakingAmount);
			this.mTakeItemNull = false;
		}
		else if (this.takeType == ExchangeType.Clothes)
		{
			this.mTakeItem = LootManager.ForgeItem((GuiList.ItemType)takeKind, 0, null, GuiList.WeaponType.none, GuiList.AmmunitionType.none, this.mTakingAmount);
			this.mTakeItemNull = false;
		}
		else if (this.takeType == ExchangeType.Ammo)
		{
			// Ammo gets a random weapon kind and AmmunitionType 1..4, and passes 0 instead of an
			// amount.
			this.mTakeItem = LootManager.ForgeItem(GuiList.ItemType.ammunition, 0, null, (GuiList.WeaponType)takeKind, (GuiList.AmmunitionType)UnityEngine.Random.Range(1, 5), 0);
			this.mTakeItemNull = false;
		}

		if (this.gives[this.tradeChoice].giveType == ExchangeType.Weapon)
		{
			this.mGiveItem = LootManager.ForgeItem(GuiList.ItemType.weapon, 0, null, (GuiList.WeaponType)giveKind, GuiList.AmmunitionType.none, this.mGivingAmount);
			this.mGiveItemNull = false;
		}
		else if (this.gives[this.tradeChoice].giveType == ExchangeType.Clothes)
		{
			this.mGiveItem = LootManager.ForgeItem((GuiList.ItemType)giveKind, 0, null, GuiList.WeaponType.none, GuiList.AmmunitionType.none, this.mGivingAmount);
			this.mGiveItemNull = false;
		}
		else if (this.gives[this.tradeChoice].giveType == ExchangeType.Ammo)
		{
			this.mGiveItem = LootManager.ForgeItem(GuiList.ItemType.ammunition, 0, null, (GuiList.WeaponType)giveKind, (GuiList.AmmunitionType)UnityEngine.Random.Range(1, 5), 0);
			this.mGiveItemNull = false;
		}
		else if (this.gives[this.tradeChoice].giveType == ExchangeType.GeneralItem)
		{
			// GeneralItem copies the configured item's type, level, attributes, weapon and ammo
			// type and quality, with no randomness.
			this.mGiveItem = LootManager.ForgeItem(this.gives[this.tradeChoice].item.type, this.gives[this.tradeChoice].item.level, this.gives[this.tradeChoice].item.attrib.ToArray(), this.gives[this.tradeChoice].item.wtype, this.gives[this.tradeChoice].item.ammoType, this.gives[this.tradeChoice].item.quality);
			this.mGiveItemNull = false;
		}
		// The +1 makes the upper bound inclusive: giveMin 2 and giveMax 4 give 2, 3 or 4. Both
		// amounts are rolled after the items are forged.
		this.mGivingAmount = UnityEngine.Random.Range(this.gives[this.tradeChoice].giveMin, this.gives[this.tradeChoice].giveMax + 1);
		this.mTakingAmount = UnityEngine.Random.Range(this.takeMin, this.takeMax + 1);
	}

	/// <summary>
	/// Recomputes the amounts from item costs before publishing them. With takeItemPrice and a give
	/// item costing 15, the party is asked for 30. A forged take item sets the giving amount to its
	/// own cost.
	/// </summary>
	public void Start()
	{
		ZombieManager.GetInstance().currentCampEvent = this;
		if (!this.mGiveItemNull)
		{
			if (this.gives[this.tradeChoice].takeItemPrice)
			{
				this.mTakingAmount = this.mGiveItem.GetCost().value * 2;
			}
			DialogueManager.Instance.GetComponent<DialogueQueue>().SpecString = this.mGiveItem.GetShortName();
		}
		if (!this.mTakeItemNull)
		{
			this.mGivingAmount = this.mTakeItem.GetCost().value;
		}
		// The dialogue reads these by position: taking amount, give item level, giving amount.
		DialogueManager.Instance.GetComponent<DialogueQueue>().Numbers = new int[]
		{
			this.mTakingAmount,
			(this.mGiveItem == null) ? 0 : this.mGiveItem.mItemLevel,
			this.mGivingAmount
		};
		if (!string.IsNullOrEmpty(this.popupImage))
		{
			GuiPopup.ShowPopup(PopupType.Icon, this.popupImage, string.Empty, null, false);
		}
		if (!string.IsNullOrEmpty(this.dialogue))
		{
			DialogueManager.Instance.GetComponent<DialogueQueue>().AddDialogue(this.dialogue, false);
			if (!string.IsNullOrEmpty(this.gives[this.tradeChoice].dialogueNode))
			{
				// Sets the text of the conversation's "Offer" entry to the chosen offer's
				// dialogueNode.
				DialogueManager.MasterDatabase.GetConversation(this.dialogue).GetDialogueEntry("Offer").DialogueText = this.gives[this.tradeChoice].dialogueNode;
			}
		}
		else
		{
			UnityEngine.Debug.LogError("No Dialogue set for CampEvent", ZombieManager.GetInstance());
		}
		// Routes the index chosen in the dialogue to SetChoice until Destroy clears it.
		DialogueQueue.GetInstance().callback = new DialogueQueue.SendIndex(this.SetChoice);
	}

	/// <summary>
	/// Reads mTakingAmount, so it reflects Start's recomputation only when called after Start.
	/// Resource kinds are cast straight to Ressource, so their numeric values must match. Stat
	/// checks look at party member 0, and kinds not listed count as affordable.
	/// </summary>
	public bool IsPossible()
	{
		switch (this.takeType)
		{
		case ExchangeType.Materials:
		case ExchangeType.Tools:
		case ExchangeType.Food:
			return ZombieManager.GetInstance().partyManager.GetRessource((Ressource)this.takeType) >= this.mTakingAmount;
		case ExchangeType.Weapon:
		case ExchangeType.Clothes:
		case ExchangeType.Ammo:
		{
			bool result = false;
			foreach (Item item in ZombieManager.GetInstance().partyManager.GetAllItems())
			{
				// An item matches on item type alone, or on type and quality when it is Gear. The
				// take item is then cast to Gear as well.
				if (item.getItemType() == this.mTakeItem.getItemType())
				{
					if (item is Gear)
					{
						if (((Gear)item).GetQuality() == ((Gear)this.mTakeItem).GetQuality())
						{
							result = true;
							break;
						}
					}
					else
					{
						result = true;
						break;
					}
				}
			}
			return result;
		}
		case ExchangeType.ExperienceLevel:
			return ZombieManager.GetInstance().partyManager.GetParty()[0].Level >= this.mTakingAmount;
		case ExchangeType.TalentPoints:
			return ZombieManager.GetInstance().partyManager.GetParty()[0].mFreeTalentPoints >= this.mTakingAmount;
		case ExchangeType.Health:
			return ZombieManager.GetInstance().partyManager.GetParty()[0].healthPoints >= this.mTakingAmount;
		}
		return true;
	}

	public void SetChoice(int i)
	{
		this.partyChoice = i;
		DialogueQueue.GetInstance().SpecString = ZombieManager.GetInstance().partyManager.GetCampMemberName(i);
	}

	/// <summary>
	/// The give happens first. Only the item branch can set given to false, through AddItem; then
	/// nothing is taken and no accept statistic is counted. Destroy runs in every case. Talent
	/// points and health go to partyChoice but are taken from member 0.
	/// </summary>
	public void Execute()
	{
		bool given = true;
		switch (this.gives[this.tradeChoice].giveType)
		{
		case ExchangeType.Materials:
		case ExchangeType.Tools:
		case ExchangeType.Food:
			ZombieManager.GetInstance().partyManager.UpdateRessource((Ressource)this.gives[this.tradeChoice].giveType, this.mGivingAmount, false);
			break;
		case ExchangeType.Weapon:
		case ExchangeType.Clothes:
		case ExchangeType.Ammo:
		case ExchangeType.Consumable:
		case ExchangeType.Syringe:
		case ExchangeType.GeneralItem:
			given = ZombieManager.GetInstance().partyManager.AddItem(this.mGiveItem, false, true);
			break;
		case ExchangeType.ExperienceLevel:
			// Raises the level by the giving amount: level 3 with amount 2 becomes level 5.
			ZombieManager.GetInstance().partyManager.combatants[this.partyChoice].LevelUpTo(ZombieManager.GetInstance().partyManager.combatants[this.partyChoice].Level + this.mGivingAmount);
			break;
		case ExchangeType.TalentPoints:
			ZombieManager.GetInstance().partyManager.GetParty()[this.partyChoice].mFreeTalentPoints += this.mGivingAmount;
			break;
		case ExchangeType.Health:
			ZombieManager.GetInstance().partyManager.GetParty()[this.partyChoice].healthPoints += this.mGivingAmount;
			break;
		}
		if (given)
		{
			switch (this.takeType)
			{
			case ExchangeType.Materials:
			case ExchangeType.Tools:
			case ExchangeType.Food:
				ZombieManager.GetInstance().partyManager.UpdateRessource((Ressource)this.takeType, -this.mTakingAmount, false);
				break;
			case ExchangeType.Weapon:
			case ExchangeType.Clothes:
			case ExchangeType.Ammo:
				UnityEngine.Debug.LogError("Taking an Item is not really implemented", ZombieManager.GetInstance());
				break;
			case ExchangeType.ExperienceLevel:
				UnityEngine.Debug.LogError("Taking XP is not really implemented", ZombieManager.GetInstance());
				break;
			case ExchangeType.TalentPoints:
				ZombieManager.GetInstance().partyManager.GetParty()[0].mFreeTalentPoints -= this.mTakingAmount;
				break;
			case ExchangeType.Health:
				ZombieManager.GetInstance().partyManager.GetParty()[0].healthPoints -= this.mTakingAmount;
				break;
			}
			Stats.IncreaseStat(new Statistic(this.statOnAccept, 1, false), true);
		}
		this.Destroy();
	}

	public void Decline()
	{
		Stats.IncreaseStat(new Statistic(this.statOnDecline, 1, false), true);
		this.Destroy();
	}

	/// <summary>
	/// Clearing these references and the callback stops later dialogue choices or event lookups
	/// from reaching this finished event.
	/// </summary>
	public void Destroy()
	{
		GuiPopup.HidePopup(true);
		ZombieManager.GetInstance().currentCampEvent = null;
		DialogueQueue.GetInstance().callback = null;
	}
}
