using System.Collections.Generic;
using System;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using PixelCrushers.DialogueSystem;

[Serializable()]
public class PartyManager
{
	[System.Xml.Serialization.XmlIgnoreAttribute]
	private Item reward;
	[System.Xml.Serialization.XmlIgnoreAttribute]
	public DropChance traderInv;
	[System.Xml.Serialization.XmlIgnoreAttribute]
    public ShopTier[] shopTiers;
	[System.Xml.Serialization.XmlArrayItemAttribute("Item")]
    [System.Xml.Serialization.XmlArrayAttribute("Shop")]
    public List<Item> shop = new List<Item>();
	public int currentTier;
    [System.Xml.Serialization.XmlArrayAttribute("NextShop")]
    [System.Xml.Serialization.XmlArrayItemAttribute("Item")]
    public List<Item> nextShop = new List<Item>();
    [System.Xml.Serialization.XmlIgnoreAttribute]
	public List<Combatant> party = new List<Combatant>();
	[System.Xml.Serialization.XmlIgnoreAttribute]
	public List<Combatant> combatants = new List<Combatant>();
	[System.Xml.Serialization.XmlIgnoreAttribute]
	protected List<Combatant> deadcombatants = new List<Combatant>();
    [System.Xml.Serialization.XmlIgnoreAttribute]
    public List<Combatant> awayCombatants = new List<Combatant>();
    [XmlArray("Camp"), XmlArrayItem("Member")]
    public List<CombatantContainer> saver = new List<CombatantContainer>();
	public Inventory<Item> items = new Inventory<Item>(999, 5, 100);
	public Inventory<Consumable> consumeables = new Inventory<Consumable>(6, 2, 3);
	
    [UnityEngine.HideInInspector]
	public bool shopNull = true;

    [System.Xml.Serialization.XmlIgnoreAttribute]
    public Item RewardItem {
        get { return reward; }
        set { reward = value; }

    }

    [System.Xml.Serialization.XmlIgnoreAttribute]
    public List<Item> shopItems {
        get {
            if (shopNull) {
                shop = new List<Item>();
                nextShop = new List<Item>();
                Item tempItem;
                if (shopTiers.Length > 0 && currentTier < shopTiers.Length) {
                    for (int i = 0; i < shopTiers[currentTier].itemAmount; i++) {
                        tempItem = shopTiers[currentTier].items.GetLoot(shopTiers[currentTier].gearLevelMin, shopTiers[currentTier].gearLevelMax);
                        nextShop.Add(tempItem);
                    }
                }
                shopNull = false;
                GenerateShopIventory();
            }
            return shop;
        }
        set { shop = value; }
    }



	#region Support Methods

    ///<summary>
    ///returns the name of a combatant from the party
    ///</summary>
    public string GetMemberName(int index)
    {
        if (party[index].mainCharacter)
        {
            return DialogueManager.MasterDatabase.GetActor(1).Name; ;
        }
        return party[index].mCombatantID;
    }

    public void HealParty(float percent) {
		foreach( Combatant p in party ) {
			p.HealCurrentHP( percent );
		}
	}

    ///<summary>
    ///returns all combatants in the party
    ///</summary>
	public List<Combatant> GetParty() {
		return party;

	}

    ///<summary>
    ///removes a combatant from the party
    ///</summary>
    public bool RemoveFromParty(Combatant comb, bool looseJob = true)
    {

        bool r = party.Remove(comb);
        ((ZombieCombatant)comb).DestroyModel();
        if (ZombieManager.GetInstance().combatManager.FightActive)
            ZombieManager.GetInstance().combatManager.RemoveFighter(comb);
        if (looseJob)
            comb.job = null;
        if (comb.temp)
            UnityEngine.GameObject.Destroy(comb.gameObject);
        Book.UpdateData();
        return r;
    }

    ///<summary>
    ///Adds a Combatant to the party
    ///</summary>
	public bool AddToParty( Combatant comb ) {
		if( party.Count >= 4 )
			return false;

		if( party.Count >= 3 && Book.state == Book.State.prefight )
			return false;

        party.Add( comb );
        Book.UpdateData();
        return true;
	}

    ///<summary>
    ///checks if a combatant is in the party
    ///</summary>
	public bool IsInParty( Combatant compare ) {

		if(party.Contains( compare ) )
			return true;

		return false;

	}

    ///<summary>
    ///checks if a combatant is in the party
    ///</summary>
	public bool IsInParty( string name ) {

		for( int i = 0; i < party.Count; i++ ) {
			if( party[ i ].mCombatantID == name ) {
				return true;
			}
		}
		return false;

	}

	public void SendAway( Combatant comb )  {
		if( combatants.Contains( comb ) ) {
			combatants.Remove( comb );
            if (party.Contains(comb))
                party.Remove(comb);
            awayCombatants.Add( comb );
            Book.UpdateData();
		}
	}

	public void ReturnBack( Combatant comb ) {
		if( awayCombatants.Contains( comb ) ) {
			combatants.Add( comb );
			awayCombatants.Remove( comb );
            Book.UpdateData();
        }
	}

	public bool IsAway( Combatant compare ) {
		if( awayCombatants.Contains( compare ) ) {
			return true;
		}

		return false;
	}

	public bool IsAway( string name ) {

		for( int i = 0; i < awayCombatants.Count; i++ ) {
			if( awayCombatants[ i ].mCombatantID == name ) {
				return true;
			}
		}
		return false;

	}

    ///<summary>
    ///Gives experience to the party
    ///</summary>
	public void GiveXpToParty( int xp, int level = -1 ) {
		for( int i = 0; i < party.Count; i++ ) {
			party[ i ].AddXP( xp );
		}
	}

    ///<summary>
    ///Gives experience to all combatants
    ///</summary>
    public void GiveXpToAll(int xp, int level = -1)
    {
        for (int i = 0; i < combatants.Count; i++)
        {
            combatants[i].AddXP(xp);
        }
    }

    ///<summary>
    ///Cuts the party to a maximum size of 3 persons
    ///</summary>
	public void ResizeParty() {

		while(party.Count > 3 ) {
			party.RemoveAt( party.Count-1 );
		}
	}

	#endregion
	
	#region Camp Methods

    ///<summary>
    ///Number of Combatants in the Camp
    ///</summary>
	public int CombatantCount {
		get{ return combatants.Count; }
	}

	
    ///<summary>
    ///returns the name of a combatant from the camp
    ///</summary>
	public string GetCampMemberName( int index ) {
		if( combatants[ index ].mainCharacter ) {
            return DialogueManager.MasterDatabase.GetActor(1).Name; 
        }
        return combatants[ index ].mCombatantID;
    }

    ///<summary>
    ///Adds a combatant to the camp
    ///</summary>
    public virtual void AddCombatant( Combatant pComb ) {

		if( !combatants.Contains( pComb ) ) {
            combatants.Add( pComb );
            Stats.IncreaseStat( new Statistic( Parameter.Camp_Survivors, combatants.Count, true ), false );
		}
	}
    ///<summary>
    ///returns all combatants in the camp
    ///</summary>
	public List<Combatant> GetCombatants() {
		return combatants;
	}

    ///<summary>
    ///returns all combatants with the job of Guard in the camp
    ///</summary>
    public List<Combatant> GetCampGuards()
    {
        return GetCombatantsWithJob(Combatant.Job.Waechter);
    }

    ///<summary>
    ///returns all combatants with the specified job in the camp
    ///</summary>
    public List<Combatant> GetCombatantsWithJob(Combatant.Job jobToCheck)
    {
        List<Combatant> comb = new List<Combatant>();
        for (int i = 0; i < combatants.Count; i++)
        {
            if (combatants[i].job != null &&
                    combatants[i].job.ident == jobToCheck)
            {
                comb.Add(combatants[i]);
            }
        }

        return comb;
    }

    ///<summary>
    ///kills a combatant with the corresponding id
    ///</summary>
    public void KillCombatant(string name)
    {

        Combatant c = GetAnyOneWithId(name);
        if (c != null)
        {
            c.DealDmgToCurrentHP(new Damage(99999,99999,null));
        }

    }


    ///<summary>
    ///removes a combatant from the camp
    ///</summary>
    public void RemoveCombatant(string name)
	{

		Combatant c = GetCombatantWithId( name );
		if( c != null ) {
			combatants.Remove( c );
			if( party.Contains( c ))
				party.Remove( c );
		}

	}

    ///<summary>
    ///removes a combatant from the camp
    ///</summary>
    public void RemoveCombatant(Combatant c)
    {
        if (c != null)
        {
            combatants.Remove(c);
            if (party.Contains(c))
                party.Remove(c);
        }
    }


    ///<summary>
    ///Checks if the camp contains a combatant with the corresponding id
    ///</summary>
    public Combatant GetCombatantWithId( string combatantId ) {

		for( int i = 0; i < party.Count; i++ ) {
			if( party[ i ].mCombatantID == combatantId ) {
				return party[ i ];
			}
		}

		for( int i = 0; i < combatants.Count; i++ ) {
			if( combatants[ i ].mCombatantID == combatantId ) {
				return combatants[ i ];
			}
		}

		return null;

	}

    ///<summary>
    ///Checks if the camp contains a combatant with the corresponding id-- will also return away characters (still as away and not as part of the camp)
    ///</summary>
    public Combatant GetAnyOneWithId(string combatantId)
    {

        for (int i = 0; i < party.Count; i++)
        {
            if (party[i].mCombatantID == combatantId)
            {
                return party[i];
            }
        }

        for (int i = 0; i < combatants.Count; i++)
        {
            if (combatants[i].mCombatantID == combatantId)
            {
                return combatants[i];
            }
        }

        for (int i = 0; i < deadcombatants.Count; i++)
        {
            if (deadcombatants[i].mCombatantID == combatantId)
            {
                return deadcombatants[i];
            }
        }


        for (int i = 0; i < awayCombatants.Count; i++)
        {
            if (awayCombatants[i].mCombatantID == combatantId)
            {
                return awayCombatants[i];
            }
        }

        return null;

    }

    ///<summary>
    ///Checks if the camp contains a combatant. If yes this method returns its index within the list. 
    ///</summary>
    public int GetCombatantNumber( Combatant comb, bool partySorted = false ) {
        if( partySorted ) {
            return GetPartySortedCamp().IndexOf( comb );
        }
		return combatants.IndexOf( comb );
    }

    ///<summary>
    ///Checks if the party contains a combatant. If yes this method returns its index within the list. 
    ///</summary>
    public int GetPartyNumber(Combatant comb)
    {
        return party.IndexOf(comb);
    }

    ///<summary>
    ///Checks if the camp guards contain a combatant. If yes this method returns its index within the list. 
    ///</summary>
    public int GetGuardNumber(Combatant comb)
    {
        return GetCampGuards().IndexOf(comb);
    }

    protected List<Combatant> GetPartySortedCamp() {
        List<Combatant> temp = new List<Combatant>();
        temp.AddRange( party );
        temp.AddRange( ( combatants.FindAll( n => !temp.Contains( n ) ) ) );
        return temp;
    }

    ///<summary>
    ///This method will return a combatant at the given index from the camp list. If the index is out of bounds this method will return null.
    ///</summary>
    public Combatant GetCombatantByNumber(int id, bool partySorted = false)
    {
        if( partySorted ) {
            if( id >= 0 & id < combatants.Count ) {
                return GetPartySortedCamp()[ id ];
            }
        }
       else {if (id >= 0 & id < combatants.Count){return combatants[id];}}
        return null;
    }

    ///<summary>
    ///This method will return a combatant at the given index from the party list. If the index is out of bounds this method will return null.
    ///</summary>
    public Combatant GetPartyCombatantByNumber(int id)
    {
        if (id >= 0 & id < party.Count) 
        {
            return party[id];
        }
        return null;
    }

    ///<summary>
    ///This method will return a combatant at the given index from the guard list. If the index is out of bounds this method will return null.
    ///</summary>
    public Combatant GetGuardByNumber(int id)
    {
        if (id >= 0 & id < GetCampGuards().Count)
        {
            return GetCampGuards()[id];
        }
        return null;
    }

    ///<summary>
    ///Checks if the camp contains a combatant with the corresponding id
    ///</summary>

    public bool IsInCamp( string name ) {

		for( int i = 0; i < combatants.Count; i++ ) {
			if( combatants[ i ].mCombatantID == name ) {
				return true;
			}
		}
		return false;

	}

    ///<summary>
    ///returns a list off Combatants that have no job
    ///</summary>
    public List<Combatant> GetIdleCombatant()
    {

        List<Combatant> c = new List<Combatant>();

        for (int i = 0; i < combatants.Count; i++)
        {
            if (combatants[i].state == CombatantState.None || combatants[i].state == CombatantState.Hungry)
            {
                if (combatants[i].job == null && !IsInParty(combatants[i]))
                {
                    c.Add(combatants[i]);
                }
            }
        }

        return c;

    }

    ///<summary>
    ///returns a list of dead combatants
    ///</summary>
    public List<Combatant> GetDeadGuys() {
        return deadcombatants;

    }

    ///<summary>
    ///Checks if a combatant with the corresponding id is dead
    ///</summary>
    public bool IsDead( string name ) {

		for( int i = 0; i < deadcombatants.Count; i++ ) {
			if( deadcombatants[ i ].mCombatantID == name ) {
				return true;
			}
		}

		return false;

	}

    ///<summary>
    ///This method sets a gear slot of a combatant to droppable(false) or non-droppable(true)
    ///</summary>
    public void SetUnequippable( string name, bool value, GuiList.ItemType slot = GuiList.ItemType.none ) {

		for( int i=0; i < combatants.Count; i++ ) {
			if( combatants[ i ].mCombatantID == name ) {
				if( slot != GuiList.ItemType.none ) {
					combatants[ i ].mEquipment.SetUnequippable( slot, value );
					return;
				}
				combatants[ i ].mEquipment.SetUnequippable( GuiList.ItemType.chest, value );
				combatants[ i ].mEquipment.SetUnequippable( GuiList.ItemType.feet, value );
				combatants[ i ].mEquipment.SetUnequippable( GuiList.ItemType.hands, value );
				combatants[ i ].mEquipment.SetUnequippable( GuiList.ItemType.head, value );
				combatants[ i ].mEquipment.SetUnequippable( GuiList.ItemType.legs, value );
				combatants[ i ].mEquipment.SetUnequippable( GuiList.ItemType.specialAmmunition, value );
				combatants[ i ].mEquipment.SetUnequippable( GuiList.ItemType.medicalAmmunition, value );
				combatants[ i ].mEquipment.SetUnequippable( GuiList.ItemType.ammunition, value );
				combatants[ i ].mEquipment.SetUnequippable( GuiList.ItemType.weapon_melee, value );
				combatants[ i ].mEquipment.SetUnequippable( GuiList.ItemType.weapon, value );
				return;
			}
		}

	}

    ///<summary>
    ///This method returns if a gear slot of a combatant is droppable (false) or non-droppable (true)
    ///</summary>
    public bool GetUnequippable( string name, GuiList.ItemType slot = GuiList.ItemType.none ) {

		for( int i = 0; i < combatants.Count; i++ ) {
			if( combatants[ i ].mCombatantID == name ) {
				if( slot != GuiList.ItemType.none )
					return combatants[ i ].mEquipment.IsUnequippable( slot );
				return combatants[ i ].mEquipment.IsUnequippable( GuiList.ItemType.chest );
			}
		}

		return false;

	}

    ///<summary>
    ///Checks and gives, if the Conditions are right, the corresponding achievement for the given combatant
    ///</summary>
    public void CheckSurvivorAchievements( Combatant c ) {
		Achievements.GiveAchievement( "Survivor_" + c.mCombatantID );

	}

    ///<summary>
    ///Checks and gives, if the Conditions are right, the corresponding achievement for all combatants
    ///</summary>
    public void CheckSurvivorAchievements() {
		foreach( Combatant c in combatants ) {
			Achievements.GiveAchievement( "Survivor_" + c.mCombatantID );
		}

	}

	#endregion
	
	#region Inventory Methods

    ///<summary>
    ///Adds a item to the inventory
    ///</summary>
	public virtual bool AddItem( Item item, bool force = false ) {
        if (item is ConsumableStack) {
            int curAmount = ((ConsumableStack)item).currentAmount;
            List<Item> stacks = this.GetConsumableStacks(item.mItemType, item.mItemLevel);
            for (int i = 0; i < stacks.Count; i++) {
                ConsumableStack curStack = (ConsumableStack)stacks[i];
                curAmount = curStack.AddItem(curAmount);
                ((ConsumableStack)item).currentAmount = curAmount;
                if (curAmount == 0) {
                    return true;
                }
            }
            return this.AddConsumable((Consumable)item, force);
        }

        if (item is Consumable) {
            return this.AddConsumable((Consumable)item, force);
        }
        else if (item is ItemStack) {
            int curAmount = ((ItemStack)item).currentAmount;
            List<Item> stacks = this.GetCraftingItems(item.mItemType, item.mItemLevel);
            for (int i = 0; i < stacks.Count; i++) {
                ItemStack curStack = (ItemStack)stacks[i];
                curAmount = curStack.AddItem(curAmount);
                if (curAmount == 0) {
                    return true;
                }
            }
            ((ItemStack)item).currentAmount = curAmount;
        }
        return items.AddItem( item, force );
	}
    
    ///<summary>
    ///Removes a item from the inventory
    ///</summary>
    public bool RemoveItem( Item item ) {

		if( item is Consumable )
			return RemoveConsumable( item as Consumable );

		return items.RemoveItem( item );
	}

    ///<summary>
    ///Returns all Items from the inventory sorted by the first to the last (first sorted by type, finally by quality)
    ///</summary>
    public List<Item> GetAllItems() {
   		List<Item> l = new List<Item>( items.GetItemList() );
		Sort( l );
		return l;
	}

    ///<summary>
    ///Sorts items first by their type and finally by their quality
    ///</summary>
    protected void Sort(List<Item> list) {
        for (int i = 0; i < (list.Count) - 1; i++) {
            for (int j = 0; j < list.Count - (1 + i); j++) {
                if (Comparer(list[j], list[j + 1]) == 1) {
                    Item it = list[j];
                    list[j] = list[j + 1];
                    list[j + 1] = it;
                }
            }
        }
    }

    ///<summary>
    ///Sorts items first by their type and finally by their quality
    ///</summary>
    protected void Sort<T>(List<T> list) where T : Item {
        for (int i = 0; i < (list.Count) - 1; i++) {
			for (int j = 0; j < list.Count - (1 + i); j++) {
				if( Comparer( list[ j ], list[ j + 1 ] ) == 1 ) {
					Item it = list[ j ];
					list[ j ] = list[ j + 1 ];
					list[ j + 1 ] = (T)it;
				}
			}
		}
	}

	protected int Comparer( Item a, Item b ) {
		return Item.Compare( a, b );
	}

	public void GenerateIventory() {

		AddItem( new Rifle( 2, null ) );
		AddItem( new RifleMun( GuiList.AmmunitionType.feuer, 15 ) );
		AddItem( new RifleMun( GuiList.AmmunitionType.gold, 15 ) );
		AddItem( new SpecialPiece( 0, 5 ) );
		AddItem( new AmmoPiece( 0, 5 ) );
		AddItem( new Consumable( Consumable.ConsumableType.HP, 0, GuiList.ItemType.consumable ) );
		AddItem( new Consumable( Consumable.ConsumableType.HP, 1, GuiList.ItemType.consumable ) );
		AddItem( new Consumable( Consumable.ConsumableType.HP, 2, GuiList.ItemType.consumable ) );
		AddItem( new Snack( 5, 5 ) );
	}
	#endregion
	#region Shop Methods
	///<summary>
	///Generates a Shop with total random gear
	///</summary>
  public void UpdateShopDatabase() {
    shopTiers = Resources.Load<GameManagerConstructor>("ManagerConstructor").PartyMan.shopTiers;
  }  

	public void GenerateShopIventory() {
        shop.Clear();
        shop.AddRange(nextShop);
        nextShop.Clear();
		Sort( shop );
        Item nextItem;
        if (shopTiers.Length > 0 && currentTier < shopTiers.Length) {
            for (int i = 0; i < shopTiers[currentTier].itemAmount; i++) {
                nextItem = shopTiers[currentTier].items.GetLoot(shopTiers[currentTier].gearLevelMin, shopTiers[currentTier].gearLevelMax);
                nextShop.Add(nextItem);
            }
        }
	}

    public void UpdateShopTier(int level) {
        if (level != this.currentTier&& level >= 0 && level < this.shopTiers.Length) {
            currentTier = level;
            GenerateShopIventory();
            GenerateShopIventory();
            ZombieManager.GetInstance().shopUpdate = ZombieManager.GetInstance().Day + 3;
        }
    }
	#endregion
	#region Consumable Methods
    ///<summary>
    ///Generates a lot of random consumables
    ///</summary>
	public void GenerateMedIventory() {

		for( int i = 0; i < 100; i++ ) {
			AddConsumable(
				new Consumable(
					Consumable.ConsumableType.HP,
					UnityEngine.Random.Range( 0, 3 ),
					GuiList.ItemType.consumable
				)
			);
		}
	}

    ///<summary>
    ///Adds a consumable to the inventory
    ///</summary>
    public bool AddConsumable( Consumable con, bool force = false ) {return consumeables.AddItem( con, force );}

    ///<summary>
    ///Removes a consumable from the inventory
    ///</summary>
	public bool RemoveConsumable( Consumable con ) {return consumeables.RemoveItem( con );}

    ///<summary>
    ///Returns all consumables from the inventory
    ///</summary>
	public Consumable[] GetAllConsumables() {
		List<Consumable> l = new List<Consumable>( consumeables.GetItems() );
		this.Sort<Consumable>( l );
		return l.ToArray();
	}
	#endregion
	#region Crafting Methods
    ///<summary>
    ///Returns all consumable with the specified itemtype and itemquality
    ///</summary>
	public List<Item> GetConsumableStacks( GuiList.ItemType type, int quality ) {
		List<Item> allItems = new List<Item>(), items = new List<Item>();
		if( type == GuiList.ItemType.snack || type == GuiList.ItemType.consumable )
			allItems.AddRange( consumeables.GetItems() );

		for( int i = 0; i < allItems.Count; i++ ) {
			if( allItems[ i ].mItemType == type && allItems[ i ].mItemLevel == quality ) {
				items.Add( allItems[ i ] );
			}
		}
		return items;
	}

    ///<summary>
    ///Returns all items with the specified itemtype and itemquality
    ///</summary>
    public List<Item> GetCraftingItems(GuiList.ItemType type, int quality)
    {
       

        List<Item> allItems = new List<Item>(), items = new List<Item>();
        if (type == GuiList.ItemType.consumable)
            allItems.AddRange(consumeables.GetItems());
        else
            allItems = this.items.GetItemList();

        for (int i = 0; i < allItems.Count; i++)
        {
            if (allItems[i].mItemType == type && allItems[i].mItemLevel == quality)
            {
                items.Add(allItems[i]);
            }
        }
        return items;
    }

    ///<summary>
    ///Returns the amount of items (including stacks) with the specified itemtype and itemquality
    ///</summary>
    public int CountCraftingItems(GuiList.ItemType type, int quality)
    {
        int count = 0;
        List<Item> allItems = this.items.GetItemList();
        for (int i = 0; i < allItems.Count; i++)
        {
            if (allItems[i].mItemType == type)
            {
                if (allItems[i] is Gear && ((Gear)allItems[i]).GetQuality() != quality)
                    continue;
                if (!(allItems[i] is Gear) && allItems[i].mItemLevel != quality)
                    continue;
                if (allItems[i] is ItemStack)
                {
                    ItemStack stack = (ItemStack)allItems[i];
                    count += stack.currentAmount;
                }
                else if (allItems[i] is SpecialAmmo)
                {
                    SpecialAmmo sp = (SpecialAmmo)allItems[i];
                    count += sp.currentAmount;
                }
                else
                    count++;
            }
        }
        return count;
    }

    ///<summary>
    ///Returns the amount of items (including stacks) with the specified itemtype and itemquality that are held by members of the camp (so only add together in the case of ammo or medical ammo, else ignored)
    ///</summary>
    public int CountEquipedItems(GuiList.ItemType type, int quality)
    {
        
        int count = 0;
        List<Combatant> tempComb = combatants;
        if(ZombieManager.GetInstance().adventureManager.currentDungeon!= null)
         {
            if (
                 ZombieManager.GetInstance().adventureManager.currentDungeon.isDefenseDungeon)
            {
                 tempComb = GetCampGuards();
            }
             else
             {
                 tempComb = party;
             }
         }

        for (int j = 0; j < tempComb.Count; j++)
        {
            List< Item> allItems = tempComb[j].mEquipment.GetAllItems();
            for (int i = 0; i < allItems.Count; i++) {
                if (allItems[i].mItemType == type) {
                    if (allItems[i] is Gear && ((Gear)allItems[i]).GetQuality() != quality)
                        continue;
                    if (!(allItems[i] is Gear) && allItems[i].mItemLevel != quality)
                        continue;
                    if (allItems[i] is ItemStack) {
                        ItemStack stack = (ItemStack)allItems[i];
                        count += stack.currentAmount;
                    }
                    else if (allItems[i] is SpecialAmmo)
                    {
                        SpecialAmmo sp = (SpecialAmmo)allItems[i];
                        count += sp.currentAmount;
                    }
                    else
                        count++;
                }
            }
        }
        return count;
    }

    ///<summary>
    ///Removes a certain amount of items with the spezified itemtype and itemquality from the invntory
    ///</summary>
    public bool ConsumeCraftingItems(GuiList.ItemType type, int quality, int amount = 1)
    {
        List<Item> allItems = this.items.GetItemList();
        int count = 0;
        for (int i = 0; i < allItems.Count && count < amount; i++)
        {
            if (allItems[i].mItemType == type && allItems[i].mItemLevel == quality)
            {
                if (allItems[i] is ItemStack)
                {
                    ItemStack stack = (ItemStack)allItems[i];
                    int missing = amount - count;
                    if (stack.currentAmount > missing)
                    {
                        stack.currentAmount -= missing;
                        count += missing;
                    }
                    else
                    {
                        count += stack.currentAmount;
                        this.RemoveItem(allItems[i]);
                    }
                }
                else if (allItems[i] is SpecialAmmo)
                {
                    SpecialAmmo sp = (SpecialAmmo)allItems[i];
                    int missing = amount - count;
                    if (sp.currentAmount > missing)
                    {
                        sp.currentAmount -= missing;
                        count += missing;
                    }
                    else
                    {
                        count += sp.currentAmount;
                        this.RemoveItem(allItems[i]);
                    }
                }
                else
                {
                    this.RemoveItem(allItems[i]);
                    count++;
                }
            }
            if (count >= amount)
                return true;
        }
        return false;
    }
	#endregion

	public void PrepareSave() {
		saver.Clear();
		// Save for current Party
		for( int i = 0; i < combatants.Count; i++ ) {
			CombatantContainer c = combatants[ i ].Save();
			if( IsInParty( combatants[ i ] ) )
				c.inParty = true;
			saver.Add( c );
		}
		// Save for away and dead Combatants
		for( int i = 0; i < awayCombatants.Count; i++ ) {
			CombatantContainer c = awayCombatants[ i ].Save();
			c.awayFromCamp = true;
			saver.Add( c );
		}
		for( int i = 0; i < deadcombatants.Count; i++ ) {
			CombatantContainer c = deadcombatants[ i ].Save();
			c.isDead = true;
			saver.Add( c );
		}
	}

    ///<summary>
    ///Loads the camp and all it's combatants from a container
    ///</summary>
    public virtual void AfterLoad() {
		for( int i = 0; i < saver.Count; i++ ) {
			Combatant com = ( (GameObject)MonoBehaviour.Instantiate( Resources.Load( saver[ i ].ID ) ) ).GetComponent<Combatant>();
			if( com != null ) {
				com.Load( saver[ i ] );
				if( saver[ i ].isDead ) {
					deadcombatants.Add( com );
				}
				else if( saver[ i ].awayFromCamp ) {
					awayCombatants.Add( com );
				}
				else {
					combatants.Add( com );
					if( saver[ i ].inParty) {
						party.Add( com );
					}
				}
			}
			else
				Debug.Log( "Combatant Error while loading: " + saver[ i ].ID );
		}
	}

    ///<summary>
    ///This method outputs the camp inventory to the console
    ///</summary>
    [ContextMenu("Output Item Inventory")]
	public void OutputItemInventory() {
		foreach( Item i in items.items ) {
			Debug.Log( i.mItemType );
		}
	}

	[ContextMenu("Output MedInventory")]
	///<summary>
	///This method output the inventory including all medical items to the console
	///</summary>
	public void OutputMedInventory() {
		foreach( Item i in consumeables.items ) {
			Debug.Log( i.mItemType );
		}
	}
}
