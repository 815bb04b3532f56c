/*
 * Hands out one loot item at a time: GetLoot returns a staged item or builds one through
 * createItem, then clears the stage so the same item is not handed out twice. createItem first
 * takes items from the current dungeon: the encounter drop table during a defense combat,
 * otherwise the dungeon's fixed loot. It falls back to ForgeItem only when those yield nothing.
 * ForgeItem uses GetLevel, CreateItemType and CreateQuality for any argument left at its sentinel
 * (none or a negative number), then switches on the type to build the concrete item, with
 * CreateAttributes rolling bonus stats for weapons and armor. mLoot and lastLoot are static, so
 * every LootManager instance shares the staged item and the last one returned.
 */
using UnityEngine;
using System.Collections.Generic;
using static GuiList;


public class LootManager{
	public static int mDiamondChance = 0;
	/// <summary>
	/// Item staged by SetLoot for the next GetLoot call; it is cleared each time it is handed out.
	/// </summary>
	private static Item mLoot = null;
	/// <summary>
	/// Item most recently returned by GetLoot; unlike mLoot it is kept after the hand-out.
	/// </summary>
	public static Item lastLoot = null;

	public void SetLoot(Item newLoot) { mLoot = newLoot; }

	/// <summary>
	/// Returns the staged item if there is one, else a freshly created one; passing true discards
	/// any staged item and always creates a new one.
	/// </summary>
	public Item GetLoot(bool pForceNewItem = false) {

		if (pForceNewItem || mLoot == null) {
			
			// Build new item
			mLoot = createItem ();
		}

		Item tmp = mLoot;
		// Clearing the stage means a second call without SetLoot creates a new item instead of
		// repeating this one.
		mLoot = null;
		lastLoot = tmp;
		return tmp;
	}



	// Create
	public Item createItem(ItemType type = ItemType.none, int nLevel = -1, AttributeDefinition[] attrib = null, WeaponType aType = WeaponType.none, AmmunitionType ammoType = AmmunitionType.none, int qualityAmount = -1) {

		// Check: Dungeon Loot?
		if (ZombieManager.GetInstance ().adventureManager.currentDungeon != null) {
			
			// Defense-Combat?
			if (ZombieManager.GetInstance ().adventureManager.defenseCombat != null) {
				// use drops
				Item loot = ZombieManager.GetInstance().adventureManager.currentDungeon.drop.GetLoot(new Encounter() { lootValue = 2 });
				// A null drop falls through to ForgeItem below, so an empty drop table still
				// produces an item.
				if(loot != null) return loot;
			} else {
				// use dungeonLoot
				Item loot = ZombieManager.GetInstance().adventureManager.currentDungeon.dungeonLoot;

				// The dungeon's fixed loot is returned as is and every argument passed in is
				// ignored; only a dungeon without such loot reaches ForgeItem.
				if (loot != null)
					return loot;
			}
		}

		// Build Loot
		return ForgeItem (type, nLevel, attrib, aType, ammoType, qualityAmount);
	}
        
    /// <summary>
    /// ItemType.none, WeaponType.none and AmmunitionType.none mean pick at random, and -1 for
    /// nLevel or qualityAmount means derive. qualityAmount is a quality grade for weapons and
    /// armor, a stack size for ammunition and resources, and a tier for consumables, snacks and
    /// syringes. Returns null when the type has no branch or a weapon or ammunition subtype matches
    /// no case.
    /// </summary>
    public static Item ForgeItem(ItemType type = ItemType.none, int nLevel = -1, AttributeDefinition[] attrib = null, WeaponType aType = WeaponType.none, AmmunitionType ammoType = AmmunitionType.none, int qualityAmount = -1)
    {
        Item newItem = null;

        // Get item-level
        int level = GetLevel(nLevel);

        // Get item-type
        ItemType randItemType = type;
		// CreateItemType only yields the armor slots, weapon, ammunition or resource, so the other
		// branches are reached only when a caller names the type.
		if(randItemType == ItemType.none)
			randItemType = CreateItemType();

        switch (randItemType)
        {
            case ItemType.none:
            {
                newItem = new Item(randItemType, level);
            }
            break;
            case ItemType.weapon:
			case ItemType.weapon_ranged:
			case ItemType.weapon_melee:
            {
				// Unity's integer Random.Range excludes its maximum, so this draws 1 to 4; only
				// values matching the four cases below produce a weapon.
				if(aType == WeaponType.none)
					aType = (WeaponType)Random.Range(1, 5);
                
				// A rolled quality of 1 to 4 becomes 0 to 3 here, and the extra - 1 in each
				// constructor call lowers it again. A roll of 3 gives 3 - 1 - 1 = 1 random
				// attribute, and rolls of 1 or 2 give none, because CreateAttributes runs no
				// iterations for zero or below. A caller-supplied quality is reduced only once.
				if(qualityAmount < 0) {
					qualityAmount = CreateQuality();
					qualityAmount -= 1;
				}
                
                switch (aType)
                {
                    case WeaponType.melee:
                        // randItemType is passed on, so only ItemType.weapon gets the weapon rules
                        // in CreateAttributes; weapon_ranged and weapon_melee are treated like any
                        // other type there.
                        newItem = new MeleeWeapon(level, CreateAttributes(randItemType, level, qualityAmount - 1, attrib));
                        break;
                    case WeaponType.pistol:
                        newItem = new Pistol(level, CreateAttributes(randItemType, level, qualityAmount - 1, attrib));
                        break;
                    case WeaponType.shotgun:
                        newItem = new Shotgun(level, CreateAttributes(randItemType, level, qualityAmount - 1, attrib));
                        break;
                    case WeaponType.machinegun:
                        newItem = new Rifle(level, CreateAttributes(randItemType, level, qualityAmount - 1, attrib));
                        break;
                }
            }
            break;
            case ItemType.clothing:
            {
                // The clothing request is replaced by a random ItemType value from 1 to 5, and
                // that value, not clothing, is handed to Armor and CreateAttributes.
                randItemType = (ItemType)Random.Range(1, 6);

                if (qualityAmount < 0) { 
					qualityAmount = CreateQuality ();
				}

                // Caps quality at 4 so at most three random attributes are rolled; CreateQuality
                // already returns 1 to 4, so only caller-supplied values are affected.
                if (qualityAmount > 4)
                    qualityAmount = Mathf.Clamp(qualityAmount, 1, 4);

                newItem = new Armor(randItemType, level, CreateAttributes(randItemType, level, qualityAmount - 1, attrib));              
            }
            break;
            case ItemType.chest:
            case ItemType.head:
            case ItemType.feet:
            case ItemType.hands:
            case ItemType.legs:
            {
                if (qualityAmount < 0)
                    qualityAmount = CreateQuality();

                // Armor of quality q gets q - 1 random attributes, so a roll of 4 yields three and
                // a roll of 1 yields none, unless predefined attributes are passed.
                List<BaseAttribute> newAttr = CreateAttributes(randItemType, level, qualityAmount - 1, attrib);
                newItem = new Armor(randItemType, level, newAttr);
            }
            break;
            case ItemType.ammunition:
            {
                // Create Random WeaponType Ammo
                if (aType == WeaponType.none)
                    aType = (WeaponType)Random.Range(2, 5);

                // Ammunition weapon types are drawn from 2 to 4, narrower than the weapon branch's
                // 1 to 4; a value matching none of pistol, shotgun and machinegun lands in default
                // and yields null.
                if (ammoType == AmmunitionType.none)
                    ammoType = (AmmunitionType)Random.Range(1, 5);

                // Here qualityAmount is the round count: zero or below gives a stack of 30.
                if (qualityAmount <= 0)
                    qualityAmount = 30;

                switch (aType)
                {
                    case WeaponType.pistol:
                        newItem = new PistolMun(ammoType, qualityAmount);
                        break;
                    case WeaponType.shotgun:
                        newItem = new ShrotMun(ammoType, qualityAmount);
                        break;
                    case WeaponType.machinegun:
                        newItem = new RifleMun(ammoType, qualityAmount);
                        break;
                    default:
                        newItem = null;
                        break;
                }
            }
            break;
            case ItemType.ressource:
            {
                // Create Random Resource
                if (nLevel < 0 || nLevel > 2)
                    nLevel = Random.Range(0, 3);

                if (qualityAmount < 0)
                    qualityAmount = Random.Range(1, 6);

                // nLevel, rerolled into 0 to 2 when out of range, is cast to Ressource to choose
                // the resource kind, and qualityAmount, 1 to 5 when rolled, is the amount.
                newItem = new ZombieResource((Ressource)nLevel, qualityAmount);
            }
            break;

			case ItemType.consumable:
			{
				// Clamping keeps the tier in 1 to 3, so -1 becomes 1 and 7 becomes 3; the
				// consumable is always of type HP.
				if(qualityAmount < 1 || qualityAmount > 3)
					qualityAmount = Mathf.Clamp(qualityAmount, 1,3);

				newItem = new Consumable(Consumable.ConsumableType.HP, qualityAmount, ItemType.consumable);
            }
            break;
			case ItemType.weaponpiece:
			{
				// Each crafting piece treats nLevel as a variant index with its own range, here 0
				// to 4, rerolled at random when out of range, and defaults to a single piece when
				// no amount is given.
				if( nLevel < 0 || nLevel > 4)
					nLevel = Random.Range(0,5);
				
				if(qualityAmount < 0)
					qualityAmount = 1;

				newItem = new WeaponPiece(nLevel, qualityAmount);
			}
			break;
		
			case ItemType.specialpiece:
			{
				// Same pattern as above with variant indices 0 to 2.
				if( nLevel < 0 || nLevel > 2)
					nLevel = Random.Range(0,3);

				if(qualityAmount < 0)
					qualityAmount = 1;

				newItem = new SpecialPiece(nLevel, qualityAmount);
			}
			break;
			case ItemType.gearpiece:
			{
				if( nLevel < 0 || nLevel > 3)
					nLevel = Random.Range(0,4);

				if(qualityAmount < 0)
					qualityAmount = 1;

				newItem = new GearPiece(nLevel, qualityAmount);
			}
			break;
			case ItemType.kitpiece:
			{
				if( nLevel < 0 || nLevel > 1)
					nLevel = Random.Range(0,2);

				if(qualityAmount < 0)
					qualityAmount = 1;

				newItem = new KitPiece(nLevel, qualityAmount);
			}
			break;
			case ItemType.trapammopiece:
			{
				if( nLevel < 0 || nLevel > 2)
					nLevel = Random.Range(0,3);

				if(qualityAmount < 0)
					qualityAmount = 1;

				newItem = new TrapAmmoPiece(nLevel, qualityAmount);
			}
			break;
			case ItemType.ammopiece:
			{
				if( nLevel < 0 || nLevel > 3)
					nLevel = Random.Range(0,4);

				if(qualityAmount < 0)
					qualityAmount = 1;

				newItem = new AmmoPiece(nLevel, qualityAmount);
			}
			break;
			case ItemType.snack:
			{
				// Values from 0 to 2 pass unchanged, a negative tier becomes 1 and anything above
				// 2 becomes 3; Snack receives the tier times 5, so tier 3 gives 15.
				if(qualityAmount < 0 || qualityAmount > 2) {
					qualityAmount = Mathf.Clamp(qualityAmount, 1, 3);
				}

				if(nLevel < 0) {
					nLevel = Random.Range(1, 5);
				}

				newItem = new Snack(qualityAmount * 5, nLevel);
			}
			break;
			case ItemType.specialAmmunition:
			{
				// nLevel of zero or below becomes 1, while qualityAmount is passed on as given,
				// including the -1 default.
				if( nLevel <= 0)
					nLevel = 1;

				newItem = new TrapMun(nLevel, qualityAmount);
			}
			break;
			case ItemType.medicalAmmunition:
			{
				if(nLevel <= 0)
					nLevel = 1;

				newItem = new MedicalMun(nLevel, qualityAmount);
			}
			break;
			case ItemType.syringe:
			{                
				// qualityAmount picks a fixed syringe: 1 and 2 pass 5 and 10, and 3 and 4 pass 25
				// and 50 plus a Block attribute of 50 or 100. Any other value, including -1,
				// passes nLevel and adds Intelligence 50.
				switch(qualityAmount)
				{
				case 1:
					newItem = new Syringe( 5);
					break;
				case 2:
					newItem = new Syringe( 10);
					break;
				case 3:
				{
					List<BaseAttribute> attributes1 = new List<BaseAttribute> ();
					attributes1.Add (new SD_Attribute (Attribute.Attrib_Block, 50));
					newItem = new Syringe( 25, attributes1);
				}
				break;
				case 4:
				{
					List<BaseAttribute> attributes2 = new List<BaseAttribute> ();
					attributes2.Add (new SD_Attribute (Attribute.Attrib_Block, 100));
					newItem = new Syringe( 50, attributes2);
				}
				break;
				default:
				{
					List<BaseAttribute> attributes3 = new List<BaseAttribute> ();
					int heal = nLevel;
					attributes3.Add (new SD_Attribute (Attribute.Attrib_Intelligence, 50));
					newItem = new Syringe( heal, attributes3);
				}
				break;
            } 
            }
            break;
			case ItemType.upgradekit:
            {
				// Both nLevel and qualityAmount are passed on as given, so the -1 defaults are not
				// replaced here.
				newItem = new UpgradeKit(ItemType.upgradekit, nLevel, qualityAmount);
            }
            break;
            default:
            {
                // Logs the type as passed in, not the resolved one, and newItem stays null.
                Debug.Log("Failed to create item! - " + type);
            }
            break;
        }

        return newItem;
    }

    
    // Create Attributes
    private static List<BaseAttribute> CreateAttributes(ItemType type, int level, int amount = 0, AttributeDefinition[] preDefAttrib = null)
    {
        // A non-empty preDefAttrib replaces random rolling entirely: exactly those attributes are
        // returned, whatever amount says.
        List<BaseAttribute> attributes = new List<BaseAttribute>();

        // Use Pre Defined Attributes
        if (preDefAttrib != null && preDefAttrib.Length > 0)         
        {
            foreach (AttributeDefinition def in preDefAttrib)
            {
                attributes.Add(new SD_Attribute(def.attribute, def.value));
            }

            return attributes;
        }

        // Create Random Attributes
        for(int i = 0; i < amount; i++)
        {
            Attribute attrib;
            int attr = 0;
            
            // Rerolls until the draw is neither in the list already nor the item's built-in
            // attribute, so each bonus stat appears at most once.
            do
            {
				// Draws 1 to 7; for ItemType.weapon, draws of 6 and 7 become 8 and 9, so weapons
				// pick from 1 to 5, 8 and 9, and other types from 1 to 7.
				attr = Random.Range(1,8);

				if(type == ItemType.weapon && attr > 5)
					attr = attr + 2;
				attrib = (Attribute)attr;

            } while (GetAttribute(attrib, attributes) || IsBaseAttribute(attrib, type));
            
            switch(attrib)
            {
                case Attribute.Attrib_ArmorPhys:
                case Attribute.Attrib_ArmorRes:
                    // All three cases roll alike: Random.Range(level - 1, level + 2) gives level -
                    // 1 to level + 1, clamped to 1 to 10, so level 1 yields 1 or 2 and level 6
                    // yields 5 to 7.
                    attributes.Add(new SD_Attribute(attrib, Mathf.Clamp(Random.Range(level-1, level+2), 1, 10)));
                    break;
                case Attribute.Attrib_Crit:
                case Attribute.Attrib_Block:
                    attributes.Add(new SD_Attribute(attrib, Mathf.Clamp(Random.Range(level - 1, level + 2), 1, 10)));
                    break;
                default:
                    attributes.Add(new SD_Attribute(attrib, Mathf.Clamp(Random.Range(level - 1, level + 2), 1, 10)));
                    break;

            }                      
        }

        return attributes;
    }

    /// <summary>
    /// True when any entry already carries this attribute.
    /// </summary>
    private static bool GetAttribute(Attribute type, List<BaseAttribute> list)
    {
        for(int i = 0; i < list.Count; i++)
        {
            if (list[i].attrib == type)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Names the attribute each item kind has built in, so the bonus roll skips it: physical armor
    /// for the five armor slots and damage for ItemType.weapon.
    /// </summary>
    private static bool IsBaseAttribute(Attribute attrib, ItemType item)
    {
        switch(item)
        {
            case ItemType.chest:
            case ItemType.head:
            case ItemType.feet:
            case ItemType.hands:
            case ItemType.legs:
                return attrib == Attribute.Attrib_ArmorPhys;
            case ItemType.weapon:
                return attrib == Attribute.Attrib_Damage;
            default:
                return false;
        }
    }

    // Calculate Item Level
    private static int GetLevel(int level)
    {
        // A positive requested level skips the random roll and is only capped at 11; zero or
        // negative means derive.
        if (level > 0)
        {
            level = Mathf.Clamp(level, 1, 11);
            return level;
        }
        // Check: Encounter Level
		float newLevel = 1.0f;
		
		// With a prepared encounter the level is its encounter level plus a float in -2 to 2, so
		// encounter level 4 gives 2 to 6 after rounding up.
		if(ZombieManager.GetInstance() != null && ZombieManager.GetInstance().adventureManager.currentDungeon != null 
		    && ZombieManager.GetInstance().adventureManager.currentDungeon.GetPreparedEncounter() != null)
			newLevel =  ZombieManager.GetInstance().adventureManager.currentDungeon.GetPreparedEncounter().GetEncounterLevel() + UnityEngine.Random.Range(-2.0f,2.0f);
		else{
			
			// Without one, the first party member decides: below level 10 the item level is 1 to
			// 3, from 10 on it is 3 to 6.
			int pl = ZombieManager.GetInstance().partyManager.party[0].Level;
			
			if(pl < 10){
				newLevel = UnityEngine.Random.Range(1, 4);
			}else{
				pl = Mathf.Clamp(pl/3,1,11);
				newLevel =  UnityEngine.Random.Range(3, 7);
			}
		}
        // Derived levels end in 1 to 6, so encounter level 9 still gives at most 6, while explicit
        // levels can reach 11.
        return Mathf.Clamp(Mathf.CeilToInt(newLevel), 1, 6);
    }

    public static int CreateQuality()
    {
        // A draw of 0 to 100 modulo 4, plus 1, gives 1 to 4; the 101 values split 26, 25, 25, 25,
        // so quality 1 is slightly more frequent.
        int random = (Random.Range(0, 100 + 1) % 4) + 1;
        return random;
    }

    public static ItemType CreateItemType()
    {
        ItemType type = ItemType.none;
        // Eight equally likely outcomes: an armor slot five times in eight, and weapon, ammunition
        // or resource one in eight each.
        int rand = Random.Range(0, 8);

        switch (rand)
        {
            case 0:
                type = ItemType.chest;
                break;
            case 1:
                type = ItemType.feet;
                break;
            case 2:
                type = ItemType.hands;
                break;
            case 3:
                type = ItemType.head;
                break;
            case 4:
                type = ItemType.legs;
                break;
            case 5:
                type = ItemType.weapon;
                break;
            case 6:
                type = ItemType.ammunition;
                break;
            case 7:
                type = ItemType.ressource;
                break;
            case 8:
                type = ItemType.consumable;
                break;
        }

        return type;
    }

    /// <summary>
    /// Maps 0 to 10 onto attributes in a fixed order; any other input gives Attrib_None.
    /// </summary>
    private static Attribute CalcAttribute(int pRandom)
    {
        Attribute attr = Attribute.Attrib_None;

        switch (pRandom)
        {
            case 0:
                attr = Attribute.Attrib_None;
                break;
            case 1:
                attr = Attribute.Attrib_Damage;
                break;
            case 2:
                attr = Attribute.Attrib_Strength;
                break;
            case 3:
                attr = Attribute.Attrib_Intelligence;
                break;
            case 4:
                attr = Attribute.Attrib_Wisdom;
                break;
            case 5:
                attr = Attribute.Attrib_Perception;
                break;
            case 6:
                attr = Attribute.Attrib_Endurance;
                break;
            case 7:
                attr = Attribute.Attrib_ArmorPhys;
                break;
            case 8:
                attr = Attribute.Attrib_ArmorRes;
                break;
            case 9:
                attr = Attribute.Attrib_Crit;
                break;
            case 10:
                attr = Attribute.Attrib_Block;
                break;
            default:
                break;
        }

        return attr;
    }

    /// <summary>
    /// True when a draw in 0 to 99 is at most mDiamondChance.
    /// </summary>
    private static bool IsItADiamond()
    {
        bool diamond = false;

        if ( Random.Range(0, 100) <= mDiamondChance )
            diamond = true;
        
        return diamond;
    }
}
