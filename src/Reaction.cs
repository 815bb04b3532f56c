/*
 * Runs one scripted game effect, picked by its type, for a quest: the type and its string
 * arguments are stored on the object and serialized with it. Execute parses the arguments inside
 * each case and calls into the singleton managers (party, adventure, combat, loot, buffs), the
 * dialogue system or the quest that ran it. Two effects finish later through callbacks.
 * SwitchFightEncounter builds an encounter into a private field and subscribes to the fade's
 * halfway event, whose handler applies that encounter and unsubscribes. CampSelection hands a
 * method to the dialogue queue, which clears the callback itself once it has run.
 */
using UnityEngine;
using System.Globalization;
using PixelCrushers.DialogueSystem;

[System.Serializable]
public class Reaction
{
    /// <summary>
    /// Values are numbered by position, and Unity serializes enums as integers, so putting a new
    /// value anywhere but the end shifts the meaning of reactions that are already saved.
    /// </summary>
    public enum Type
    {
        TriggerDialog,
        SpawnEnemy,
        KillCombatant,
        SpawnCombatant,
        ChangeResource, // 3rd arguement set to true = blocks +/- and just sets
        ChangeThreadLevel,
        ActivateQuest,
        GiveXp, 
        SetSpecialEncounterChance,  // set the encounter-chance of a special-encounter (only in specific dungeons)           
        CompleteMyself,
        FailMyself,
        StartDefenseCombat, // arg1 = dungeon, arg2 = combat // Arg3 means index
        SetSpecialEncounterOverride,
        SpawnPartyMember, // command to add a new party-combatant with arg1 = combatant
        SpawnTempPartyOnlyMember, // command to add a new party-member with arg1 = combatant
        RunLua,   // exec lua             
        Retreat,
        RemoveCombatantFromParty,
        SetCombatantState,
        MasterFail,
        ChangeCounter,
        StartDefenseCombatInDungeon,
        ShowMap,
        FriendSpeak, // Arg1 = ConversationTitle, Arg2 = DialogEntry
        SpecialData, // arg1 = index, arg2 = string
        PauseUnpauseCombat,

        ChangeVisualCounter,
        SetSpecialEncounterInactive,
        SetMyReason,
        AllowLocations,
        ShowIconPopup,

        StartFight,
        ShowVotePopup,
        MasterCompletion,
        DebugLog,
        HealParty,
        CastBuff, //arg1 = Resource-Path to Buff and arg2 = combatant-ID of target and caster
        ChangeStat,
        StartDungeon,
        PutCombatantInParty,
        SetCounterToResource,
        SetVisualCounterToResource,
        SetLoot,
        SetCombatantUnequipable,
        EquipNewItem,
        UnequipItem,
        GiveItem,
        SendCombatantAway,
        ReturnCombatantBack,
        SetPlayerKnows,
        DoDamage,
        EndGame,
        SetSpecialEncounterOnlyOnce,
        SetNoSpeicials,
        SetCounter,
        SetCurrentSpecialEncounter,
        BlockAdvance,
        PrepareEncounter,
        BlockRandomEvents,
        EndDay,
        ConsumeItem,
        SwitchFightEncounter,
        BlockRetreat,
        Advance,
        CampSelection,
        RemoveCombatant,
        SetShopTier,
        OverrideGameOver,
    }



    // Vars
    public Type type;
    /// <summary>
    /// Starts empty rather than null, so the many args.Length checks in Execute work on reactions
    /// that have no arguments.
    /// </summary>
    public string[] args = new string[0];
    public Reaction()
    {
    }

    /// <summary>
    /// A null argument array is swapped for an empty one, so later length checks never throw on
    /// null.
    /// </summary>
    public Reaction(Type pType, string[] pArgs = null)
    {
        type = pType;
        if (pArgs == null)
        {
            args = new string[0];
            }
        else
            args = pArgs;
    }

    /// <summary>
    /// Each case reads its own positional layout from args. A missing argument throws
    /// IndexOutOfRangeException, and malformed text throws from int.Parse, bool.Parse or
    /// float.Parse, so a bad reaction stops before its later calls run. Integer arguments are cast
    /// straight to game enums without range checks. origin is only dereferenced by the cases that
    /// write quest state or read its root.
    /// </summary>
    public void Execute(Quest origin)
    {
        switch (type)
        {
            case Type.TriggerDialog:

                // The optional second argument is parsed as a bool and passed to the queue;
                // without it, false is passed.
                DialogueManager.Instance.GetComponent<DialogueQueue>().AddDialogue(args[0], args.Length >= 2 ? bool.Parse(args[1]) : false);
                break;

            case Type.SpawnEnemy:
                break;

            case Type.KillCombatant:
                // GetAnyOneWithId is used here instead of GetCombatantWithId, the lookup most
                // other cases use. An unknown id is skipped silently.
                Combatant combatant = ZombieManager.GetInstance().partyManager.GetAnyOneWithId(args[0]);
                if (combatant != null)
                {
                    ZombieManager.GetInstance().partyManager.CombatantDied(combatant);
                    // The model is destroyed directly only when the book state is not none and no
                    // fight is running.
                    if(Book.state != Book.State.none && !ZombieManager.GetInstance().combatManager.FightActive)
                    {
                        ((ZombieCombatant)combatant).DestroyModel();
                    }
                }
                break;
            case Type.SpawnCombatant:
                // args[0] is a Resources path to a prefab. The instance's Combatant component is
                // started before it is added to the party manager's roster.
                Combatant spawnedCombatant = ((GameObject)GameObject.Instantiate(Resources.Load(args[0]))).GetComponent<Combatant>();
                spawnedCombatant.CombatantStart();
                ZombieManager.GetInstance().partyManager.AddCombatant(spawnedCombatant);
                break;
            case Type.SpawnPartyMember:
                // Unlike SpawnCombatant, the new member is registered and put into the party
                // before CombatantStart runs.
                spawnedCombatant = ((GameObject)GameObject.Instantiate(Resources.Load(args[0]))).GetComponent<Combatant>();
                ZombieManager.GetInstance().partyManager.AddCombatant(spawnedCombatant);
                ZombieManager.GetInstance().partyManager.AddToParty(spawnedCombatant);
                spawnedCombatant.CombatantStart();
                // When a fight is already running, the newcomer must also join the combat lists
                // and take a free slot on its side, or it would not take part in the current
                // battle.
                if (ZombieManager.GetInstance().combatManager.FightActive)
                {
                    ZombieManager.GetInstance().combatManager.combatants.Add(spawnedCombatant);
                    ZombieManager.GetInstance().combatManager.goodGuys.Add(spawnedCombatant);
                    int slot = ZombieManager.GetInstance().combatManager.GetFreeSlot(spawnedCombatant.alignment);
                    ZombieManager.GetInstance().combatManager.PlaceCombatant(spawnedCombatant.alignment, spawnedCombatant, slot);
                    ((ZombieCombatant)spawnedCombatant).GetMyModel.position = Dungeon.posPlayer[slot];
                }
                break;
            case Type.SpawnTempPartyOnlyMember:
                // Only added to the party, never registered with AddCombatant, unlike
                // SpawnPartyMember.
                spawnedCombatant = ((GameObject)GameObject.Instantiate(Resources.Load(args[0]))).GetComponent<Combatant>();
                spawnedCombatant.CombatantStart();
                ZombieManager.GetInstance().partyManager.AddToParty(spawnedCombatant);

                if (ZombieManager.GetInstance().combatManager.FightActive)
                {
                    ZombieManager.GetInstance().combatManager.combatants.Add(spawnedCombatant);
                    ZombieManager.GetInstance().combatManager.goodGuys.Add(spawnedCombatant);
                    int slot = ZombieManager.GetInstance().combatManager.GetFreeSlot(spawnedCombatant.alignment);
                    ZombieManager.GetInstance().combatManager.PlaceCombatant(spawnedCombatant.alignment, spawnedCombatant, slot);
                    ((ZombieCombatant)spawnedCombatant).GetMyModel.position = Dungeon.posPlayer[slot];
                }
                break;
            case Type.ChangeResource:
                // args[0] is a resource index and args[1] the amount. If the optional third bool
                // is true, the value is set instead of added or subtracted, as the enum note says.
                ZombieManager.GetInstance().partyManager.UpdateRessource((Ressource)int.Parse(args[0]),
                                                                         int.Parse(args[1]), args.Length >= 3 ? bool.Parse(args[2]) : false);

                break;

            case Type.ChangeThreadLevel:
                // args[0] is cast to Race and args[1] is the amount. The trailing false is fixed
                // and cannot be set from the arguments.
                ZombieManager.GetInstance().partyManager.IncreaseThreat((Race)int.Parse(args[0]), int.Parse(args[1]), false);
                break;

            case Type.ActivateQuest:
                // args[0] names the quest to start, and an empty string is passed as the second
                // argument.
                ZombieManager.GetInstance().questManager.StartQuest(args[0], string.Empty);
                break;
            case Type.GiveXp:
            
                break;
            case Type.SetSpecialEncounterChance:

                // Does nothing outside a dungeon. Only the first definition that matches args[0]
                // gets the new chance, because of the break. The two similar cases below update
                // every match.
                if (ZombieManager.GetInstance().adventureManager.currentDungeon != null)
                {
                    foreach (SpecialEncounterDefinition iterator in ZombieManager.GetInstance().adventureManager.currentDungeon.mSpecialEncounters)
                    {
                        if (iterator.mSpecial == (Encounter.SpecialEncounter)int.Parse(args[0]))
                        {
                            iterator.mChance = int.Parse(args[1]);
                            break;
                        }
                    }
                }
                break;
            case Type.CompleteMyself:
                // Only marks the quest. The change of state itself happens wherever the quest
                // manager reads WillComplete.
                origin.state = Quest.State.WillComplete;
                break;
            case Type.FailMyself:
                origin.state = Quest.State.WillFail;
                break;

            case Type.StartDefenseCombat:
                // args[0] and args[1] are Resources paths to a Dungeon and a DefenseCombat. The
                // dungeon is started first, so the defense combat runs inside it.
                ZombieManager.GetInstance().adventureManager.StartDungeon(Resources.Load<Dungeon>(args[0]),false);

                // With three or more arguments, args[2] is passed as an index to the overload that
                // takes one. With exactly two, the overload without an index is used.
                if (args.Length >= 3) ZombieManager.GetInstance().adventureManager.StartDefenseCombat(Resources.Load<DefenseCombat>(args[1]), int.Parse(args[2]), true);
                else ZombieManager.GetInstance().adventureManager.StartDefenseCombat(Resources.Load<DefenseCombat>(args[1]), true);
                break;
            case Type.SetSpecialEncounterOverride:
                // The parsed integer is cast to a special encounter and stored on the adventure
                // manager.
                ZombieManager.GetInstance().adventureManager.specialOverride = (Encounter.SpecialEncounter)int.Parse(args[0]);
                break;
            
            
            case Type.RunLua:
                // args[0] is Lua source run through the Dialogue System's Lua interpreter.
                Lua.Run(args[0]);
                break;
            case Type.Retreat:
                ZombieManager.GetInstance().adventureManager.Retreat();
                break;

            case Type.RemoveCombatantFromParty:
                // The id is looked up twice. An id that is not found leaves the party unchanged.
                if (ZombieManager.GetInstance().partyManager.GetCombatantWithId(args[0]) != null)
                {
                    ZombieManager.GetInstance().partyManager.RemoveFromParty(ZombieManager.GetInstance().partyManager.GetCombatantWithId(args[0]), true);
                }
                break;
            case Type.SetCombatantState:

                if (ZombieManager.GetInstance().partyManager.GetCombatantWithId(args[0]) != null)
                {
                    Combatant combat = ZombieManager.GetInstance().partyManager.GetCombatantWithId(args[0]);
                    // args[1] is cast to a CombatantState. The optional third argument is passed
                    // as an integer and defaults to 2, so "5,3" gives state 5 with 2, and "5,3,4"
                    // gives state 5 with 4.
                    combat.SetState((CombatantState)int.Parse(args[1]),args.Length >= 3 ? int.Parse(args[2]) : 2);
                }
                break;
            case Type.MasterFail:
                origin.state = Quest.State.MasterFail;
                break;
            case Type.ChangeCounter:
                // Adds to the quest's counter, so a negative argument lowers it. SetCounter below
                // replaces the value instead.
                origin.counterValue += int.Parse(args[0]);
                break;

            case Type.StartDefenseCombatInDungeon:
                // Unlike StartDefenseCombat, no dungeon is loaded. The defense combat's dungeon
                // field is pointed at whatever dungeon is current afterwards, so this expects one
                // to be running already.
                if (args.Length >= 2) ZombieManager.GetInstance().adventureManager.StartDefenseCombat(Resources.Load<DefenseCombat>(args[0]), int.Parse(args[1]), true);
                else ZombieManager.GetInstance().adventureManager.StartDefenseCombat(Resources.Load<DefenseCombat>(args[0]), true);

                ZombieManager.GetInstance().adventureManager.defenseCombat.dungeon = ZombieManager.GetInstance().adventureManager.currentDungeon;
                break;

            case Type.ShowMap:
                // The adventure is reset only if the manager exists. The book is then marked as
                // closed and closed before the travel menu opens.
                if (ZombieManager.GetInstance().adventureManager != null) ZombieManager.GetInstance().adventureManager.ResetAdventure();
                Book.state = Book.State.none;
                Book.CloseBook();
                GuiIngameMenu.OpenTravelMenu();
                break;
            case Type.FriendSpeak:
                // The hardcoded id is the fallback used when neither branch below finds a
                // companion.
                string memberId = "Trish";
                // Prefers the second party member. For example, in a party of three whose second
                // member gave the quest, the third member speaks. With a single party member but
                // at least two combatants overall, a random combatant from index 1 upward is
                // picked, since the integer Random.Range excludes its maximum.
                if (ZombieManager.GetInstance().partyManager.GetParty().Count > 1)
                {
                    memberId = ZombieManager.GetInstance().partyManager.GetParty()[1].mCombatantID;

                    if (memberId == origin.root.questGiver && ZombieManager.GetInstance().partyManager.GetParty().Count > 2)
                    {
                        memberId = ZombieManager.GetInstance().partyManager.GetParty()[2].mCombatantID;
                    }
                }
                else if (ZombieManager.GetInstance().partyManager.combatants.Count >= 2)
                {
                    memberId = ZombieManager.GetInstance().partyManager.combatants[UnityEngine.Random.Range(1,ZombieManager.GetInstance().partyManager.combatants.Count)].mCombatantID;
                }
                
                // args[0] is the conversation title and args[1] the entry. The entry's actor is
                // rewritten in the master database, so that line is spoken by the chosen member
                // until something rewrites it again.
                DialogueManager.MasterDatabase.GetConversation(args[0]).GetDialogueEntry(args[1]).ActorID = DialogueManager.MasterDatabase.GetActor(memberId).id;

                // Sets a Lua trigger flag, presumably for dialogue conditions to check, after the
                // speaker has been assigned.
                Lua.Run("Trigger[\"FriendSpeak\"] = true");
                break;

            case Type.SpecialData:
                // Writes to the first entry of the current events list, so at least one event must
                // be active.
                EventProcess.currentEvents[0].SetData(args[0], args[1]);
                break;
            case Type.PauseUnpauseCombat:
                // Toggles rather than sets, so running it twice restores the previous pause state.
                ZombieManager.GetInstance().combatManager.Pause = !ZombieManager.GetInstance().combatManager.Pause;
                break;

            case Type.ChangeVisualCounter:
                // Adds to the quest's visual counter, which is kept separately from counterValue.
                origin.visualValue += int.Parse(args[0]);
                break;
            case Type.SetSpecialEncounterInactive:
                if (ZombieManager.GetInstance().adventureManager.currentDungeon != null)
                {
                    foreach (SpecialEncounterDefinition iterator in ZombieManager.GetInstance().adventureManager.currentDungeon.mSpecialEncounters)
                    {
                        if (iterator.mSpecial == (Encounter.SpecialEncounter)int.Parse(args[0]))
                        {
                            // Unlike SetSpecialEncounterChance, there is no break, so every
                            // definition of that special encounter type is updated.
                            iterator.inactive = bool.Parse(args[1]);
                        }
                    }
                }
                break;
            case Type.SetMyReason:
                // Writes the same reason to both the quest and its root quest.
                origin.reason = args[0];
                origin.root.reason = args[0];
                break;
            case Type.AllowLocations:
                // Every argument is a location name. With no arguments, nothing happens.
                foreach (string location in args)
                {
                    ZombieManager.GetInstance().adventureManager.AllowDungeon(location);     
                }
                break;
            case Type.ShowIconPopup:
                // The optional second argument is passed to the popup as a bool and defaults to
                // true.
                GuiPopup.ShowPopup(PopupType.Icon, args[0], string.Empty, null, args.Length >= 2 ? bool.Parse(args[1]) : true);
                break;
            case Type.StartFight:
                ZombieManager.GetInstance().adventureManager.Fight();
                break;
            case Type.ShowVotePopup:
                Votes.ShowVotePopup(int.Parse(args[0]));
                break;
            case Type.MasterCompletion:
                origin.state = Quest.State.MasterComplete;
                break;

            case Type.DebugLog:
                Debug.Log(args[0]);
                break;
            case Type.HealParty:
                // Heals by 100 when no argument is given. The invariant culture makes "50.5" parse
                // the same way on every system locale.
                ZombieManager.GetInstance().partyManager.HealParty(args.Length >= 1 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 100);
                // The heal sound is started as a coroutine on the audio system's MonoBehaviour,
                // since Reaction itself cannot run coroutines.
                AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.heal));
                break;
            case Type.CastBuff:
                // args[1] is looked up twice, once as target and once as caster, so a combatant
                // always buffs itself, as the enum note says.
                ZombieManager.GetInstance().buffManager.InstantiateBuff(Resources.Load<BuffBase>(args[0]), ZombieManager.GetInstance().partyManager.GetCombatantWithId(args[1]), ZombieManager.GetInstance().partyManager.GetCombatantWithId(args[1]), null);
                break;
            case Type.ChangeStat:
                // args[0] is the parameter and args[1] the amount. Both bools are passed fixed.
                Stats.IncreaseStat(new Statistic((Parameter)int.Parse(args[0]), int.Parse(args[1]), false), true);
                break;
            case Type.StartDungeon:
                // Starts the dungeon through StartDungeon2 and then shows the prefight screen,
                // unlike StartDefenseCombat, which goes straight into combat.
                ZombieManager.GetInstance().adventureManager.StartDungeon2(Resources.Load<Dungeon>(args[0]), false);
                ZombieManager.GetInstance().ShowPrefight(true,false,false);
                break;
            case Type.PutCombatantInParty:
                Combatant combat2 = ZombieManager.GetInstance().partyManager.GetAnyOneWithId(args[0]);
                if (combat2 != null)
                {
                    // A combatant who was sent away is brought back before being added to the
                    // party.
                    if (ZombieManager.GetInstance().partyManager.IsAway(combat2))
                    {
                        ZombieManager.GetInstance().partyManager.ReturnBack(combat2);
                    }
                    ZombieManager.GetInstance().partyManager.AddToParty(combat2);
                }
                break;
            case Type.SetCounterToResource:
                // Replaces the counter with the current amount of the resource whose index is in
                // args[0].
                origin.counterValue = ZombieManager.GetInstance().partyManager.GetRessource((Ressource)(int.Parse(args[0])));
                break;
            case Type.SetVisualCounterToResource:
                origin.visualValue = ZombieManager.GetInstance().partyManager.GetRessource((Ressource)(int.Parse(args[0])));
                break;
            case Type.SetLoot:
               // The item layout is item type, integer, weapon type, ammunition type, integer.
               // GiveItem uses the same layout, and EquipNewItem shifts it by one.
               ZombieManager.GetInstance().lootManager.SetLoot(LootManager.ForgeItem((GuiList.ItemType)int.Parse(args[0]),int.Parse(args[1])
                   ,null,(GuiList.WeaponType)int.Parse(args[2]),(GuiList.AmmunitionType)int.Parse(args[3]),int.Parse(args[4])));
                break;
            case Type.SetCombatantUnequipable:
                // args[0] is the combatant id and args[1] the flag. The item type defaults to 0
                // when no third argument is given.
                ZombieManager.GetInstance().partyManager.SetUnequippable(args[0],bool.Parse(args[1]), (GuiList.ItemType)(args.Length >= 3 ? int.Parse(args[2]) : 0));
                break;
            case Type.EquipNewItem:
                // args[0] is the combatant id. The forged item is cast to Gear, so the item type
                // must produce equipment.
                ZombieManager.GetInstance().partyManager.GetCombatantWithId(args[0]).mEquipment.EquipGear((Gear)LootManager.ForgeItem((GuiList.ItemType)int.Parse(args[1]),int.Parse(args[2])
                   , null, (GuiList.WeaponType)int.Parse(args[3]), (GuiList.AmmunitionType)int.Parse(args[4]), int.Parse(args[5])));
                break;
            
            case Type.UnequipItem:
                // The removed gear, if any, is put back into the inventory rather than lost.
                Gear unequipped = ZombieManager.GetInstance().partyManager.GetCombatantWithId(args[0]).mEquipment.UnEquipSlot((GuiList.ItemType)int.Parse(args[1]));
                if (unequipped != null) ZombieManager.GetInstance().partyManager.AddItem(unequipped,false,false);
                break;
            case Type.GiveItem:
                ZombieManager.GetInstance().partyManager.AddItem(LootManager.ForgeItem((GuiList.ItemType)int.Parse(args[0]), int.Parse(args[1])
                    , null, (GuiList.WeaponType)int.Parse(args[2]), (GuiList.AmmunitionType)int.Parse(args[3]), int.Parse(args[4])),false,true);
                break;
            case Type.SendCombatantAway:
                ZombieManager.GetInstance().partyManager.SendAway(ZombieManager.GetInstance().partyManager.GetCombatantWithId(args[0]));
                break;
            case Type.ReturnCombatantBack:
                // Looks the combatant up with GetAnyOneWithId, while SendCombatantAway uses
                // GetCombatantWithId.
                ZombieManager.GetInstance().partyManager.ReturnBack(ZombieManager.GetInstance().partyManager.GetAnyOneWithId(args[0]));
                break;
            case Type.SetPlayerKnows:
                LuaManager.GetInstance().SetPlayerKnows(args[0],bool.Parse(args[1]));
                break;
            case Type.DoDamage:
                ZombieManager.GetInstance().partyManager.GetCombatantWithId(args[0]).DealDmgToCurrentHP(new Damage(float.Parse(args[1], CultureInfo.InvariantCulture),0,null));
                break;
            case Type.EndGame:
                // Without an argument, the game ends with the EarlyAccessEnd type.
                if (args.Length >= 1) ZombieManager.GetInstance().DoEAGameOver((GameEnd.EndType)(int.Parse(args[0])));
                else ZombieManager.GetInstance().DoEAGameOver(GameEnd.EndType.EarlyAccessEnd);
                break;
            case Type.SetSpecialEncounterOnlyOnce:
                if (ZombieManager.GetInstance().adventureManager.currentDungeon != null)
                {
                    foreach (SpecialEncounterDefinition iterator in ZombieManager.GetInstance().adventureManager.currentDungeon.mSpecialEncounters)
                    {
                        // Like SetSpecialEncounterInactive, every matching definition is updated.
                        if (iterator.mSpecial == (Encounter.SpecialEncounter)int.Parse(args[0]))
                        {
                            iterator.onlyOnce = bool.Parse(args[1]);
                        }
                    }
                }
                break;
            case Type.SetNoSpeicials:
                ZombieManager.GetInstance().adventureManager.noSpecials = bool.Parse(args[0]);
                break;
            case Type.SetCounter:
                origin.counterValue = int.Parse(args[0]);
                break;
            case Type.SetCurrentSpecialEncounter:
                Encounter.SpecialEncounter encType = (Encounter.SpecialEncounter)int.Parse(args[0]);
                // There is no null check on the current dungeon here, unlike the encounter cases
                // above. Choosing None turns the prepared encounter back into a normal combat, and
                // any other value marks it as special.
                ZombieManager.GetInstance().adventureManager.currentDungeon.GetPreparedEncounter().mSpecial = encType;
                if (encType == Encounter.SpecialEncounter.None) ZombieManager.GetInstance().adventureManager.currentDungeon.GetPreparedEncounter().mEncounterType = Encounter.EncounterType.Combat;
                else ZombieManager.GetInstance().adventureManager.currentDungeon.GetPreparedEncounter().mEncounterType = Encounter.EncounterType.Special;
                break;
            
            case Type.BlockAdvance:
                ZombieManager.GetInstance().adventureManager.blockAdvance = bool.Parse(args[0]);
                break;
            case Type.PrepareEncounter:
                // Loads up to three combatant prefabs from the argument paths.
                Combatant[] combatants = new Combatant[args.Length];

                if (args.Length >= 1) combatants[0] = Resources.Load<Combatant>(args[0]);
                if (args.Length >= 2) combatants[1] = Resources.Load<Combatant>(args[1]);
                if (args.Length >= 3) combatants[2] = Resources.Load<Combatant>(args[2]);

                // The custom encounter is stored as the dungeon's prepared encounter, and only
                // when a dungeon is active.
                if(ZombieManager.GetInstance().adventureManager.currentDungeon != null) ZombieManager.GetInstance().adventureManager.currentDungeon.prepEncounter = ZombieManager.GetInstance().adventureManager.currentDungeon.CreateCustomEncounter(combatants);
                break;
            case Type.BlockRandomEvents:
                ZombieManager.GetInstance().noRandomEvents = bool.Parse(args[0]);
                break;
            case Type.EndDay:
                ZombieManager.GetInstance().ClearEvents();
                // Events are cleared before the day advances.
                ZombieManager.GetInstance().NextDay(true);
                break;
            case Type.ConsumeItem:
                // args[0] is the item type and args[1] an integer. The third argument defaults to
                // 1.
                ZombieManager.GetInstance().partyManager.ConsumeCraftingItems((GuiList.ItemType)(int.Parse(args[0])),int.Parse(args[1]),args.Length >= 3 ? int.Parse(args[2]) : 1);
                break;
            case Type.SwitchFightEncounter:
                Combatant[] combatants2 = new Combatant[args.Length];

                if (args.Length >= 1) combatants2[0] = Resources.Load<Combatant>(args[0]);
                if (args.Length >= 2) combatants2[1] = Resources.Load<Combatant>(args[1]);
                if (args.Length >= 3) combatants2[2] = Resources.Load<Combatant>(args[2]);

                // The encounter is kept in spawnStorage rather than applied now. Without a
                // dungeon, spawnStorage keeps whatever value it had before.
                if (ZombieManager.GetInstance().adventureManager.currentDungeon != null) spawnStorage = ZombieManager.GetInstance().adventureManager.currentDungeon.CreateCustomEncounter(combatants2);

                FadeScreenBlocker.GetInstance().CustomTransition(string.Empty, 0.05f);
                // The swap waits until the fade is halfway through, so the change of encounter
                // happens behind the blocker.
                FadeScreenBlocker.OnFadeHalfwayFinished += SpawnCallBack;

                break;
            case Type.BlockRetreat:
                ZombieManager.GetInstance().adventureManager.blockRetreat = bool.Parse(args[0]);
                break;
            case Type.Advance:
                // The defense state is cleared before the prefight screen is shown.
                ZombieManager.GetInstance().adventureManager.ClearDefense();
                ZombieManager.GetInstance().ShowPrefight(true, true, false);

                break;
            case Type.CampSelection:
                // Only registers the callback. The queue later calls it with the index of the
                // selected camp member.
                DialogueQueue.GetInstance().callback = this.CampCallBack;
            break;

            case Type.RemoveCombatant:
                ZombieManager.GetInstance().partyManager.RemoveCombatant(args[0]);
            break;
            case Type.SetShopTier:
                ZombieManager.GetInstance().partyManager.UpdateShopTier(int.Parse(args[0]));
            break;
            case Type.OverrideGameOver:
                ZombieManager.GetInstance().gameOverOverride = (GameEnd.EndType)(int.Parse(args[0]));
            break;
            default:
                // Logs a message for any type that has no case, including SpawnEnemy and GiveXp,
                // which have empty cases above.
                Debug.Log("Da lief was falsch!");
                break;
        }
    }
    /// <summary>
    /// Shared between SwitchFightEncounter, which fills it, and SpawnCallBack, which consumes it
    /// once the fade reaches halfway.
    /// </summary>
    private Encounter spawnStorage;

    private void SpawnCallBack()
    {
        // Unsubscribes itself after applying the stored encounter, so each SwitchFightEncounter
        // swaps the encounter only once.
        ZombieManager.GetInstance().adventureManager.currentDungeon.OverrideEncounter(spawnStorage);
        FadeScreenBlocker.OnFadeHalfwayFinished -= SpawnCallBack;
    }

    private void CampCallBack(int i)
    {
        // The member's name is stored for the dialogue before that member is removed, and the
        // callback is cleared so a later selection does not run this again.
        DialogueQueue.GetInstance().SpecString = ZombieManager.GetInstance().partyManager.GetCampMemberName(i);
        ZombieManager.GetInstance().partyManager.RemoveCombatant(ZombieManager.GetInstance().partyManager.GetCombatantByNumber(i, false));
        DialogueQueue.GetInstance().callback = null;
    }
}
