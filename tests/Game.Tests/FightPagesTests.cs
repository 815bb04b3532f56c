/*
 * Each test drives the running game through Session, which replays text commands such as click,
 * hover, key and wait against object paths; Session.Play returns the screen listing the asserts
 * search, and Session.Run is used where no text is checked. B holds the Book clone's path prefix
 * that those commands build on. A test starts from a Session helper that travels to the highway,
 * quick-starts or begins a new game, then reads state straight from the ZombieManager's managers
 * to see what the clicks did. Fight plays one fight through and requires the Book to land on its
 * postfight page, so later steps can rely on that page. Most tests end by checking that
 * ZombieManager.exception stayed false.
 */
using UnityEngine;
using Xunit;

// The Book's fight pages played from the start: the prefight page starts a fight, the postfight page hands
// out its loot and goes on, the page between fights follows a special event and the location's end, the
// fight's own page leads back to the fight; the camp's refusal to be travelled to; a skill's buff on the HUD; the
// HUD's Defend and Ranged skills; the Moxie's trap.
[Collection("Game")]
public class FightPagesTests
{
    /// <summary>
    /// The Book clone's path prefix. Its trailing slash lets page paths be appended directly.
    /// </summary>
    const string B = "UI Root/Book(Clone)/";

    /// <summary>
    /// Plays one fight through Session.Fight and stops the test at once if the Book did not end on
    /// its postfight page.
    /// </summary>
    static void Fight(ZombieManager zm)
    {
        Session.Fight(zm);
        Assert.Equal(Book.State.postfight, Book.state);
    }

    [Fact]
    public void ThePartyGoesOnPastAnEventToTheLocationsEndAndBackToTheCamp()
    {
        ZombieManager zm = Session.TravelToTheHighway(2);
        Dungeon highway = zm.adventureManager.currentDungeon;
        Fight(zm);
        // The loot of this fight is kept to show that the same object is still on the page after
        // leaving it, and that it is what Take adds to the party.
        Item loot = LootManager.lastLoot;
        // the loot stays on the page while the player looks at the jobs
        string back = Session.Play("click " + B + "Navigation/Jobs", "click " + B + "FightNavigation/Postfight");
        Assert.Contains("label  " + B + "Right/Postfight/Loot/ItemShowcase(Clone)/Name: ", back);
        // The postfight page still holds that exact instance, not a newly rolled item.
        Assert.Same(loot, Object.FindObjectOfType<GuiPostfight>().assignLoot.loot);
        string taken = Session.Play("click " + B + "Right/Postfight/Take");
        // After Take the button is disabled and the showcase is gone, while the party's items now
        // contain the loot.
        Assert.Contains("button " + B + "Right/Postfight/Take (disabled)", taken);
        Assert.DoesNotContain("Right/Postfight/Loot/ItemShowcase(Clone)/Name", taken);
        Assert.Contains(loot, zm.partyManager.GetAllItems());

        Session.Run("click " + B + "Right/Postfight/GoOn");
        Fight(zm);
        // the berries after the second fight: left, the page between fights leads on
        string berries = Session.Play("click " + B + "Right/Postfight/GoOn", "wait 15");
        Assert.Contains("Line: Placeholder: berry bushes.", berries);
        Assert.Contains("button " + B + "FightNavigation/MiddleFight (disabled)", berries);
        Assert.DoesNotContain("FightNavigation/Postfight", berries);
        // Response 2 leaves the berries. The event ends without moving the dungeon's progress on.
        Session.Run("click Dialogue Manager/Dialogue UI/Response Menu/Response 2", "wait 60");
        Assert.Empty(EventProcess.currentEvents);
        Assert.Equal(2, highway.Progress);
        // GoOn on the page between fights opens the prefight for the next fight, the third of
        // four.
        Assert.Contains("label  " + B + "Right/Prefight/Progress: 3 / 4", Session.Play("click " + B + "Right/MiddleFight/GoOn", "wait 60"));

        // Fights on until progress reaches 4. Each event that shows up on the way is left with
        // Response 2, and the party goes on from the page between fights.
        while (highway.Progress < 4)
        {
            Fight(zm);
            Session.Run("click " + B + "Right/Postfight/GoOn", "wait 15");
            if (EventProcess.currentEvents.Count > 0) // an event: left
                Session.Run("click Dialogue Manager/Dialogue UI/Response Menu/Response 2", "wait 60", "click " + B + "Right/MiddleFight/GoOn", "wait 60");
        }
        // With progress at 4, the next prepared fight is the boss.
        Assert.True(highway.IsBossNow());
        Fight(zm);
        string end = Session.Play("click " + B + "Right/Postfight/GoOn", "wait 15");
        Assert.Contains("Line: Highway_day_Complete", end); // End_Of_Dungeon, its text set to the location's
        Assert.Contains("button " + B + "Right/MiddleFight/GoOn (disabled)", end);
        // Continues past the end line, retreats from the page between fights and confirms the
        // question. After the return to camp no dungeon is set, the day counter reads 2 and the
        // Book is closed.
        Session.Run("click Dialogue Manager/Dialogue UI/NPC Subtitle/Continue", "wait 30", "click " + B + "Right/MiddleFight/Retreat", "click UI Root/Question(Clone)/Buttons/True", "wait 180");
        Assert.Null(zm.adventureManager.currentDungeon);
        Assert.Equal(2, zm.Day);
        Assert.Equal(Book.State.none, Book.state);
        Assert.False(ZombieManager.exception);
    }

    [Fact]
    public void ACutMakesTheEnemyBleedAndTheHudShowsIt()
    {
        ZombieManager zm = Session.TravelToTheHighway(1);
        // The wait lets the fight open before the player's turn is awaited.
        Session.Run("click " + B + "Right/Prefight/Fight", "wait 60");
        Session.WaitForTheTurn(zm);
        Combatant zombie = zm.combatManager.guiBadGuys[0];
        // Melee opens the melee skills, and its second slot holds the cut.
        Assert.Contains("label  CombatHUD/Bar/Skills/Skill1/Name: Skill_Schnitt", Session.Play("click CombatHUD/Bar/Melee"));
        Session.Run("click CombatHUD/Bar/Skills/Skill1", "click CombatHUD/Bar/Targets/Target0", "wait 60");
        // A cut that misses or is blocked leaves no buff, so the cut is tried on up to four more
        // turns until the bleed is on the zombie.
        for (int i = 0; i < 4 && zm.buffManager.GetBuffsByTargetOnly<BuffBase>(zombie).Length == 0; i++) // a miss or a block: again
        {
            Session.WaitForTheTurn(zm);
            Session.Run("click CombatHUD/Bar/Melee", "click CombatHUD/Bar/Skills/Skill1", "click CombatHUD/Bar/Targets/Target0", "wait 60");
        }
        // Exactly one buff must now sit on the zombie, and it is the bleed.
        BuffBase bleeding = Assert.Single(zm.buffManager.GetBuffsByTargetOnly<BuffBase>(zombie));
        Assert.Equal("Buff_Blutung", bleeding.mBuffID);
        float hp = zombie.GetCurrentHP();
        Session.WaitForTheTurn(zm); // the enemies' turns: the zombie bleeds as its turn begins
        // The bleed takes 3 HP as the zombie's turn begins, before the player's turn comes back.
        Assert.Equal(hp - 3, zombie.GetCurrentHP());
        Assert.Contains("label  CombatHUD/Enemies/Buffs0/Icon0/Turns: 1", Session.Screen()); // one turn left
        // the pointer crosses the skill bar (the skill clicked last left the tooltip pending) to the icon
        string tip = Session.Play("click CombatHUD/Bar/Melee", "hover CombatHUD/Bar/Skills/Skill0", "hover CombatHUD/Enemies/Buffs0/Icon0", "wait 60");
        Assert.Contains("Headline: Buff_Blutung", tip);
        // Skill0 is used only to spend the player's turn, so the next enemy round uses up the
        // bleed's last turn.
        Session.Run("click CombatHUD/Bar/Skills/Skill0", "click CombatHUD/Bar/Targets/Target0", "wait 60");
        Session.WaitForTheTurn(zm);
        Assert.Empty(zm.buffManager.GetBuffsByTargetOnly<BuffBase>(zombie)); // it wore off
        // With the buff gone, its icon leaves the HUD as well.
        Assert.DoesNotContain("CombatHUD/Enemies/Buffs0/Icon0", Session.Screen());
        Assert.False(ZombieManager.exception);
    }

    [Fact]
    public void AZombieThatBleedsToExactlyNothingEndsItsTurn()
    {
        ZombieManager zm = Session.TravelToTheHighway(4); // two zombies: the fight goes on past the first
        Session.Run("click " + B + "Right/Prefight/Fight", "wait 60");
        Combatant zombie = zm.combatManager.guiBadGuys[0];
        // The same retry as for the cut, with up to five tries.
        for (int i = 0; i < 5 && zm.buffManager.GetBuffsByTargetOnly<BuffBase>(zombie).Length == 0; i++) // a miss or a block: again
        {
            Session.WaitForTheTurn(zm);
            Session.Run("click CombatHUD/Bar/Melee", "click CombatHUD/Bar/Skills/Skill1", "click CombatHUD/Bar/Targets/Target0", "wait 60");
        }
        Assert.Equal("Buff_Blutung", Assert.Single(zm.buffManager.GetBuffsByTargetOnly<BuffBase>(zombie)).mBuffID);
        // With its HP equal to the bleed's 3, the zombie drops to exactly 0 as its turn starts.
        zombie.SetCurrentHP(3); // what the bleed takes
        Session.WaitForTheTurn(zm);
        Assert.Equal(0, zombie.GetCurrentHP());
        // The second zombie keeps the fight going. The HUD showing again proves that control
        // passed back to the player after the zombie reached 0.
        Assert.True(zm.combatManager.FightActive);
        Assert.True(DeadAgeCombatHUD.Instance.IsVisible()); // the player's turn comes back
        Assert.False(ZombieManager.exception);
    }

    [Fact]
    public void DefendTakesCoverAndRangedShootsThePistol()
    {
        ZombieManager zm = Session.QuickStart();
        // The [0] and [1] suffixes pick one of several showcase clones under the grid, and Equip
        // acts on the card clicked just before it.
        const string card = "click " + B + "Right/CampInventory/Items/Grid/ItemShowcase(Clone)", equip = "click " + B + "Right/CampInventory/Equip";
        Session.Run("click UI Root/GuiIngameMenu(Clone)/Main/Camp", "click " + B + "Navigation/CampInventory", card + "[0]", equip, card + "[1]", equip, // the pistol, its ammunition
            "click " + B + "Navigation/Back");
        Session.Travel(zm, 1);
        Session.Run("click " + B + "Right/Prefight/Fight", "wait 60");
        Session.WaitForTheTurn(zm);
        Combatant player = zm.partyManager.party[0], zombie = zm.combatManager.guiBadGuys[0];
        // Defend lists cover in its first slot.
        Assert.Contains("label  CombatHUD/Bar/Skills/Skill0/Name: Skill_Deckung", Session.Play("click CombatHUD/Bar/Defend"));
        Session.Run("click CombatHUD/Bar/Skills/Skill0", "click CombatHUD/Bar/Targets/Target0", "wait 60");
        Session.WaitForTheTurn(zm);
        // After one enemy round, the cover's icon on the party side shows 2 turns left.
        Assert.Contains("label  CombatHUD/Party/Buffs0/Icon0/Turns: 2", Session.Screen());
        // Cover adds 20 to physical armour on top of the base attribute: a base of 5 would read 25
        // when buffed.
        Assert.Equal(player.GetAttribute(GuiList.Attribute.Attrib_ArmorPhys) + 20, player.GetBuffedAttribute(GuiList.Attribute.Attrib_ArmorPhys));
        // the backpack's fight page: the gear slots filter the camp inventory, hidden since it was opened
        Session.Run("click CombatHUD/Bar/Inventory", "click " + B + "Left/Inventory/Gear/Ammo", "click " + B + "Left/Inventory/Gear/Range", "click " + B + "Right/Fight/BackToFight");
        // Opening the backpack and its slot filters in the middle of the fight must not have
        // raised an exception.
        Assert.False(ZombieManager.exception);
        Ammunition ammo = (Ammunition)player.mEquipment.AmmoSlot;
        // Ranged shows the shot's cost as one round against the 14 in the ammunition slot.
        Assert.Contains("label  CombatHUD/Bar/Skills/Skill0/Cost1: 1/14", Session.Play("click CombatHUD/Bar/Ranged"));
        float hp = zombie.GetCurrentHP();
        Session.Run("click CombatHUD/Bar/Skills/Skill0", "click CombatHUD/Bar/Targets/Target0", "wait 60");
        // One shot takes the 14 rounds down to 13, and the zombie loses HP.
        Assert.Equal(13, ammo.Amount);
        Assert.True(zombie.GetCurrentHP() < hp);
        Assert.False(ZombieManager.exception);
    }

    [Fact]
    public void TheTrapHitsTheZombieWhoseBlowMissed()
    {
        ZombieManager zm = Session.QuickStart();
        zm.partyManager.AddItem(new TrapMun(1)); // as the trader sells it
        Session.Run("click UI Root/GuiIngameMenu(Clone)/Main/Camp", "click " + B + "Navigation/CampInventory");
        // The trap's card is found by its item type rather than by an index, and is clicked
        // directly through UICamera.
        UICamera.HostClick(System.Array.Find(Object.FindObjectsOfType<ItemShowcase>(), c => c.Item is TrapMun).gameObject);
        Session.Run("click " + B + "Right/CampInventory/Equip", "click " + B + "Navigation/Back");
        Session.Travel(zm, 1);
        Session.Run("click " + B + "Right/Prefight/Fight", "wait 60");
        Session.WaitForTheTurn(zm);
        Combatant player = zm.partyManager.party[0], zombie = zm.combatManager.guiBadGuys[0];
        float hp = player.GetCurrentHP();
        Assert.Contains("label  CombatHUD/Bar/Skills/Skill0/Name: Skill_Falle", Session.Play("click CombatHUD/Bar/Moxie"));
        // The trap is set on the zombie. No wait follows, so the seed below is in place before the
        // enemies act.
        Session.Run("click CombatHUD/Bar/Skills/Skill0", "click CombatHUD/Bar/Targets/Target0");
        Random.InitState(6); // the zombie's blow misses
        Session.WaitForTheTurn(zm);
        // The missed blow leaves the player's HP as it was, while the trap brings the zombie to 0
        // or less.
        Assert.Equal(hp, player.GetCurrentHP());
        Assert.True(zombie.GetCurrentHP() <= 0);
        Assert.False(ZombieManager.exception);
    }

    [Fact]
    public void TheBackpackInAFightOpensTheFightPageThatLeadsBack()
    {
        ZombieManager zm = Session.TravelToTheHighway(1);
        // A longer wait lets the fight open and reach the player's turn without calling
        // WaitForTheTurn.
        Session.Run("click " + B + "Right/Prefight/Fight", "wait 180");
        string book = Session.Play("click CombatHUD/Bar/Inventory");
        // The backpack opens the Book in its fight state. The screen then shows the page's
        // BackToFight button and no longer shows the HUD's buttons.
        Assert.Equal(Book.State.fight, Book.state);
        Assert.Contains("button " + B + "Right/Fight/BackToFight", book);
        Assert.DoesNotContain("button CombatHUD/Bar/Melee", book);
        string hud = Session.Play("click " + B + "Right/Fight/BackToFight");
        // BackToFight closes the Book and brings the HUD back, while the fight stays active.
        Assert.False(Book.bookOpen);
        Assert.Contains("button CombatHUD/Bar/Melee", hud);
        Assert.True(zm.combatManager.FightActive);
    }

    [Fact]
    public void TravelToTheCampWithoutAQuestIsRefused()
    {
        // A fresh game with no quest, from which the camp cannot be travelled to.
        ZombieManager zm = Session.NewGame();
        string refused = Session.Play("click UI Root/GuiIngameMenu(Clone)/Main/Travel", "wait 9", "click UI Root/GuiIngameMenu(Clone)/Travel/Go", "wait 60");
        Assert.Contains("label  UI Root/GuiIngameMenu(Clone)/Travel/Headline: CampDungeon", refused); // the camp chosen first
        Assert.Contains("Line: Placeholder: there is nothing to do around the camp today.", refused);
        Session.Run("click Dialogue Manager/Dialogue UI/NPC Subtitle/Continue", "wait 30");
        // Once the refusal line is continued, no dungeon has been entered and the dialogue queue
        // is left empty.
        Assert.Null(zm.adventureManager.currentDungeon);
        Assert.Equal(0, DialogueQueue.GetInstance().GetDialogueCount());
        Assert.False(ZombieManager.exception);
    }
}
