/*
 * Tests combat at two levels. CombatTests builds a small manager tree by hand in its constructor
 * and calls CombatManager, BuffManager and the HUD bar directly, with fighters, skills, talents,
 * buffs and the bar made by its static helpers. AdventureTests and CampDefenseTests instead drive
 * a whole game through Session, clicking UI paths and waiting frames, and read the screen text
 * that Session.Play returns. Random.InitState seeds fix the rolls that their asserts depend on.
 * Both of these classes share the "Game" collection, so xUnit does not run them in parallel with
 * each other.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The combat jobs through the game's own managers: turn order, the AI's choice, hits (crit, block,
// miss), buffs at their phases, death with XP and the player's choice on the combat HUD.
public class CombatTests
{
    /// <summary>
    /// xUnit makes a new instance for each [Fact], so every test gets its own managers and HUD from
    /// the constructor.
    /// </summary>
    readonly ZombieManager zm;
    readonly CombatManager cm;
    readonly BuffManager bm;
    readonly DeadAgeCombatHUD hud;

    /// <summary>
    /// The constructor builds a ManagerSama root with CombatManager, BuffManager and
    /// CharacterManager as children and ZombieManager on the root, after Session.Reset has run.
    /// </summary>
    public CombatTests()
    {
        Session.Reset();
        TitleManager.gameTitle = TitleManager.GameTitle.DeadAge;
        GameObject root = new GameObject("ManagerSama");
        cm = Child<CombatManager>(root, "CombatManager");
        bm = Child<BuffManager>(root, "BuffManager");
        Child<CharacterManager>(root, "CharacterManager");
        zm = root.AddComponent<ZombieManager>();
        // BuffManagerLoadStart is called directly, since no scene load happens in these tests.
        bm.BuffManagerLoadStart();
        // These fields link the combat manager to the new ZombieManager and give it a floater for
        // damage numbers; a scene would otherwise set them.
        cm.manager = zm;
        cm.floater = new GameObject("Floater").AddComponent<FloatingNumber>();
        hud = new GameObject("CombatHUD").AddComponent<DeadAgeCombatHUD>();
        new GameObject("FadeScreenBlocker").AddComponent<FadeScreenBlocker>();
    }

    /// <summary>
    /// Makes a named GameObject under parent and returns the new component, so UI paths such as
    /// CombatHUD/Bar/Skills/Skill0 exist as real hierarchy.
    /// </summary>
    static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Every stat is fixed except wisdom, so only the wisdom argument changes turn order between
    /// fighters.
    /// </summary>
    static Combatant Fighter(string id, Combatant.Alignment side, int wisdom = 10)
    {
        GameObject go = new GameObject(id);
        go.AddComponent<Animator>();
        Combatant c = go.AddComponent<Combatant>();
        c.mCombatantID = id;
        c.alignment = side;
        c.Level = 1;
        c.mTalents = new CombatantTalentAB[0];
        c.mFX = new SkillFXAndDelays[0];
        c.mStatsAttribute = new StatsAttribute();
        c.baseStrength = 10;
        c.baseIntelligence = 10;
        c.basePerception = 10;
        c.baseEndurance = 20;
        c.baseWisdom = wisdom;
        // healthPoints is set after CalculateMaxHP, so every fighter starts at 100 HP. The damage
        // test counts down from that value.
        c.CalculateMaxHP(false);
        c.healthPoints = 100;
        return c;
    }

    // a combatant's combat sequence as its prefab holds it: controller, AI and blackboard
    static void GiveCombatAction(Combatant c, bool withTurnAction = true)
    {
        // The object starts inactive, so Unity runs none of its components' Start methods until a
        // test activates it.
        GameObject sem = new GameObject("CombatAction");
        sem.SetActive(false);
        sem.AddComponent<SequentialEventManager>();
        // Without CombatAction, the AI and HUD tests run on the controller alone. The ordering
        // test passes true because it reads GetCombatAction().LastAttacker.
        if (withTurnAction)
            sem.AddComponent<CombatAction>();
        sem.AddComponent<CombatAI>();
        sem.AddComponent<CombatController>();
        sem.AddComponent<LocalVariables>();
        c.combatSEM = sem.GetComponent<SequentialEventManager>();
    }

    /// <summary>
    /// Makes a default-attack skill with the given ID and attack type, with an sdFX component on
    /// the same object.
    /// </summary>
    static SkillActive Skill(string id, SkillActive.AttackType type)
    {
        SkillActive s = new GameObject(id).AddComponent<SkillActive>();
        s.gameObject.AddComponent<sdFX>();
        s.mSkillID = id;
        s.mAttackType = type;
        s.defaultAttack = true;
        return s;
    }

    [Fact]
    public void FightersActInOrderOfWisdom()
    {
        Combatant slow = Fighter("Slow", Combatant.Alignment.goodGuy, 5);
        Combatant fast = Fighter("Fast", Combatant.Alignment.badGuy, 30);
        Combatant middle = Fighter("Middle", Combatant.Alignment.goodGuy, 12);
        foreach (Combatant c in new[] { slow, fast, middle })
        {
            GiveCombatAction(c);
            cm.combatants.Add(c);
        }

        // Combatants are sorted by wisdom, highest first: 30, 12, 5 gives fast, middle, slow.
        cm.SortByAttackOrder();

        Assert.Equal(new[] { fast, middle, slow }, cm.combatants);
        // Slow, the last in the order, carries the last-attacker flag.
        Assert.True(slow.GetCombatAction().LastAttacker);
    }

    [Fact]
    public void AiPicksItsAttackAndTheLivingEnemy()
    {
        Combatant hero = Fighter("Hero", Combatant.Alignment.goodGuy);
        Combatant zombie = Fighter("Zombie", Combatant.Alignment.badGuy);
        SkillActive bite = Skill("Skill_Angriff", SkillActive.AttackType.Melee);
        // The zombie gets one talent with one skill, so AIPickASkill has exactly one attack to
        // return.
        zombie.mTalents = new[] { new CombatantTalentAB { mTalentID = "Talent_Nahkampf", mTalentLevel = 1, mSkills = new CombatantSkill[] { bite } } };
        zombie.InstantiateSkills();
        GiveCombatAction(zombie, false);
        cm.goodGuys.Add(hero);
        cm.badGuys.Add(zombie);
        // The sequence is activated by hand and its Start is sent at once, because a unit test
        // advances no frames.
        GameObject sequence = zombie.GetCombatController().gameObject;
        sequence.SetActive(true);
        sequence.SendMessage("Start"); // as the first frame would

        CombatController controller = zombie.GetCombatController();
        SkillActive picked = controller.GetAI().AIPickASkill(zombie);

        Assert.Equal("Skill_Angriff", picked.mSkillID);
        // The hero is the only good guy and still alive, so the AI's target list is exactly that
        // one fighter.
        Assert.Equal(new[] { hero }, controller.target.mFighters);
    }

    [Fact]
    public void CritAndBlockChangeTheHitAndAMissDoesNothing()
    {
        Combatant hero = Fighter("Hero", Combatant.Alignment.goodGuy);
        Combatant zombie = Fighter("Zombie", Combatant.Alignment.badGuy);
        SkillActive punch = Skill("Skill_Angriff", SkillActive.AttackType.Melee);

        // A block chance of 0 and a crit chance of 100 force a crit without a block. With strength
        // 10 that hit deals 15, so HP goes from 100 to 85.
        cm.SetBlockOverride(0);
        cm.SetCritOverride(100);
        Assert.Equal(new float[] { 15, 2 }, cm.TakeDamage(cm.DoDamage(punch, hero), zombie));
        Assert.Equal(85, zombie.GetCurrentHP());

        // Reversing the overrides forces a block and no crit. That hit deals 5, so HP goes from 85
        // to 80.
        cm.SetCritOverride(0);
        cm.SetBlockOverride(100);
        Assert.Equal(new float[] { 5, 1 }, cm.TakeDamage(cm.DoDamage(punch, hero), zombie));
        Assert.Equal(80, zombie.GetCurrentHP());

        // A Damage flagged Missed deals 0 and leaves HP at 80.
        Damage miss = new Damage { Missed = true, Attacker = hero };
        Assert.Equal(0, cm.TakeDamage(miss, zombie)[0]);
        Assert.Equal(80, zombie.GetCurrentHP());
    }

    [Fact]
    public void AttributeBuffLastsItsDurationAndRegenerationHeals()
    {
        Combatant hero = Fighter("Hero", Combatant.Alignment.goodGuy);
        BuffOnAttribute rage = new GameObject("Buff_Rage").AddComponent<BuffOnAttribute>();
        rage.mBuffID = "Buff_Rage";
        rage.mAttribute = GuiList.Attribute.Attrib_Strength;
        // A +50% strength buff for one update: base strength 10 becomes 15.
        rage.mPercentValue = 50;
        rage.mDuration = 1;

        bm.InstantiateBuff(rage, hero, hero);
        Assert.Equal(15, hero.GetBuffedAttribute(GuiList.Attribute.Attrib_Strength));
        // One General update uses up the duration of 1, so strength falls back to 10.
        bm.UpdateBuffs(BuffBase.BuffBehaviour.General);
        Assert.Equal(10, hero.GetBuffedAttribute(GuiList.Attribute.Attrib_Strength));

        hero.healthPoints = 50;
        BuffOnActionEnd regen = new GameObject("Buff_Regen").AddComponent<BuffOnActionEnd>();
        regen.mBuffID = "Buff_Regen";
        regen.mRegPercent = 10;
        // InstantiateBuff returns the buff placed on the target. The cast back to BuffOnActionEnd
        // lets CheckBuffOnActionEnd apply the regeneration at once, raising HP from 50 to 60.
        bm.CheckBuffOnActionEnd((BuffOnActionEnd)bm.InstantiateBuff(regen, hero, hero));
        Assert.Equal(60, hero.GetCurrentHP());
    }

    [Fact]
    public void KillGivesThePartyXp()
    {
        Combatant hero = Fighter("Hero", Combatant.Alignment.goodGuy);
        Combatant zombie = Fighter("Zombie", Combatant.Alignment.badGuy);
        // The kill reward of 40 goes to the hero because the hero is the party's only member.
        zombie.ExpForKill = 40;
        zm.partyManager.party.Add(hero);
        // The checker sits on the combat manager's object and records each combat situation in
        // order, so its first entry shows what the kill raised.
        CombatTestEventChecker checker = cm.gameObject.AddComponent<CombatTestEventChecker>();

        // 1000 damage is far above the zombie's 100 HP, so this one call kills it.
        zombie.DealDmgToCurrentHP(new Damage(1000, 0, hero));

        Assert.Equal(40, hero.GetTotalXP());
        Assert.Equal(CombatTestEventChecker.Situation.OnDie, checker.situations[0].situation);
    }

    /// <summary>
    /// Makes a level-1 talent holding the given skills; with no skills passed, it makes an empty
    /// talent.
    /// </summary>
    static CombatantTalentAB Talent(string id, params CombatantSkill[] skills)
    {
        return new CombatantTalentAB { mTalentID = id, mTalentLevel = 1, mSkills = skills };
    }

    /// <summary>
    /// Adds a UIButton unless T already is one, so every widget is clickable and never gets a
    /// second button.
    /// </summary>
    static T Widget<T>(GameObject parent, string name) where T : Component
    {
        T w = Child<T>(parent, name);
        if (!(w is UIButton)) w.gameObject.AddComponent<UIButton>();
        return w;
    }

    // the combat HUD's bar as its prefab holds it: talent buttons, five skill and three target buttons
    DeadAgeHUDBar MakeBar()
    {
        // hud.bar is set only after every widget exists, so the HUD finds a complete bar with five
        // skill slots and three target slots.
        DeadAgeHUDBar bar = Child<DeadAgeHUDBar>(hud.gameObject, "Bar");
        bar.melee = Widget<UIButton>(bar.gameObject, "Melee");
        // Clicking Melee raises DATalentMelee, which fills the skill slots from the melee talent.
        bar.melee.gameObject.AddComponent<ButtonEventCall>().buttonEvent = ButtonEventCall.ButtonEvent.DATalentMelee;
        bar.ranged = Widget<UIButton>(bar.gameObject, "Ranged");
        Child<UILabel>(bar.ranged.gameObject, "Label");
        bar.inventory = Widget<UIButton>(bar.gameObject, "Inventory");
        bar.moxie = Widget<UIButton>(bar.gameObject, "Moxie");
        bar.defend = Widget<UIButton>(bar.gameObject, "Defend");
        bar.skillBar = new GameObject("Skills");
        bar.skillBar.transform.parent = bar.transform;
        bar.targetBar = new GameObject("Targets");
        bar.targetBar.transform.parent = bar.transform;
        bar.skill = new DeadAgeCombatHUDSkill[5];
        for (int i = 0; i < 5; i++)
        {
            DeadAgeCombatHUDSkill s = Widget<DeadAgeCombatHUDSkill>(bar.skillBar, "Skill" + i);
            s.button = s.GetComponent<UIButton>();
            s.name = Child<UILabel>(s.gameObject, "Name");
            s.cost1 = Child<UILabel>(s.gameObject, "Cost1");
            s.cost2 = Child<UILabel>(s.gameObject, "Cost2");
            s.costSprite = Child<UISprite>(s.gameObject, "CostSprite");
            s.timeSprite = Child<UISprite>(s.gameObject, "TimeSprite");
            s.helper = Child<DeadAgeHudTooltipHelper>(s.gameObject, "Helper");
            // Each skill slot raises DoSkill, which hands the slot's skill to the active
            // combatant's controller.
            s.gameObject.AddComponent<ButtonEventCall>().buttonEvent = ButtonEventCall.ButtonEvent.DoSkill;
            bar.skill[i] = s;
        }
        bar.target = new DeadAgeCombatHUDTarget[3];
        for (int i = 0; i < 3; i++)
        {
            DeadAgeCombatHUDTarget t = Widget<DeadAgeCombatHUDTarget>(bar.targetBar, "Target" + i);
            t.button = t.GetComponent<UIButton>();
            t.lName = Child<UILabel>(t.gameObject, "Name");
            bar.target[i] = t;
        }
        hud.bar = bar;
        return bar;
    }

    [Fact]
    public void PlayerPicksTalentThenSkillAndSeesTheTargets()
    {
        new GameObject("JoystickManager").AddComponent<JoystickManager>();
        new GameObject("PlatformSimulator").AddComponent<PlatformSimulator>();
        Combatant hero = Fighter("Hero", Combatant.Alignment.goodGuy);
        Combatant zombie = Fighter("Zombie", Combatant.Alignment.badGuy);
        // Only the melee talent holds a skill; the other two are empty. After Melee is clicked,
        // slot 0 is therefore the only enabled skill.
        hero.mTalents = new[] { Talent("Talent_Nahkampf", Skill("Skill_Angriff", SkillActive.AttackType.Melee)), Talent("Talent_Erfindung"), Talent("Talent_Ausbildung") };
        hero.InstantiateSkills();
        GiveCombatAction(hero, false);
        hero.GetCombatController();
        cm.goodGuys.Add(hero);
        cm.badGuys.Add(zombie);
        // The zombie is placed at bad-guy slot 0, the position that target button 0 shows.
        cm.PlaceCombatant(Combatant.Alignment.badGuy, zombie, 0);
        DeadAgeHUDBar bar = MakeBar();

        hud.WhosTurnIsIt = hero;
        hud.Visible(true);
        // Before any talent is picked, the skill buttons stay disabled.
        Assert.False(bar.skill[0].button.isEnabled);

        bar.melee.GetComponent<ButtonEventCall>().ClickMe();
        Assert.Equal("Skill_Angriff", bar.skill[0].GetSkill().mSkillID);
        Assert.True(bar.skill[0].button.isEnabled);
        Assert.False(bar.skill[1].button.isEnabled);

        // Clicking the skill stores it on the hero's controller and opens the target bar. There is
        // one enemy, so only target 0 is enabled.
        bar.skill[0].GetComponent<ButtonEventCall>().ClickMe();
        Assert.Equal("Skill_Angriff", hero.GetCombatController().skill.mSkillID);
        Assert.True(bar.targetBar.activeSelf);
        Assert.Equal(new[] { zombie }, bar.target[0].buttonTarget.mFighters);
        Assert.True(bar.target[0].button.isEnabled);
        Assert.False(bar.target[1].button.isEnabled);
    }

    /// <summary>
    /// Makes a buff with the given ID, no immunities and the given positive flag; buffs default to
    /// negative.
    /// </summary>
    static T Buff<T>(string id, bool positive = false) where T : BuffBase
    {
        T b = new GameObject(id).AddComponent<T>();
        b.mBuffID = id;
        b.mImmunities = new BuffBase[0];
        b.mPositiveBuff = positive;
        return b;
    }

    [Fact]
    public void ABuffReplacesItsOwnKindAndIsRefusedByImmunity()
    {
        Combatant hero = Fighter("Hero", Combatant.Alignment.goodGuy);

        bm.InstantiateBuff(Buff<BuffOnAttribute>("Buff_Rage"), hero, hero);
        // A second buff with the same ID on the same target replaces the first, so the target
        // keeps a single buff.
        bm.InstantiateBuff(Buff<BuffOnAttribute>("Buff_Rage"), hero, hero);
        Assert.Single(bm.GetBuffsByTargetOnly<BuffBase>(hero));

        BuffOnAttribute ward = Buff<BuffOnAttribute>("Buff_Ward", true);
        // With immuneToNagatives set, a negative buff makes InstantiateBuff return null, while a
        // positive one is still placed.
        ward.immuneToNagatives = true;
        bm.InstantiateBuff(ward, hero, hero);
        Assert.Null(bm.InstantiateBuff(Buff<BuffOnAttribute>("Buff_Weak"), hero, hero));   // a debuff bounces off
        Assert.NotNull(bm.InstantiateBuff(Buff<BuffOnAttribute>("Buff_Haste", true), hero, hero));
    }
}

// An adventure as a player plays it from the start: travel from the camp to the highway, the fight
// through the combat HUD, the enemy's turn, the end of the fight.
[Collection("Game")]
public class AdventureTests
{
    public AdventureTests()
    {
        // Each test starts the game afresh through Session.Start.
        Session.Start();
    }

    [Fact]
    public void TravelToTheHighwayAndFight()
    {
        // Opens save slot 1 and starts the tutorial character. Each wait counts frames, which
        // gives the menus time to load.
        Session.Play("wait 9", "click UI Root/MainMenu/Main/Start", "click UI Root/MainMenu/SaveGame/Slot1", "wait 90",
            "click UI Root/Intro/CharSelection/Tutorial", "click UI Root/Intro/CharSelection/Submit", "wait 90");
        // The seed is set after the game has started, so the rolls from travel onward are fixed.
        Random.InitState(7);
        ZombieManager zm = ZombieManager.GetInstance();
        // Play returns the screen as text, one line per widget such as "label  path: text" or
        // "button path". The asserts below search that text.
        string screen = Session.Play("click UI Root/GuiIngameMenu(Clone)/Main/Travel", "wait 9",
            "click UI Root/GuiIngameMenu(Clone)/Travel/Targets/Target1", "click UI Root/GuiIngameMenu(Clone)/Travel/Go", "wait 120");
        Assert.Equal("Highway_day", zm.adventureManager.currentDungeon.mDungeonID);
        // The highway's progress starts at its first of four fights.
        Assert.Contains("label  UI Root/Book(Clone)/Right/Prefight/Progress: 1 / 4", screen);
        Assert.Contains("button CombatHUD/Bar/Melee\n", Session.Play("click UI Root/Book(Clone)/Right/Prefight/Fight", "wait 180"));
        Combatant zombie = zm.combatManager.badGuys[0];
        string hud = Session.Play("click CombatHUD/Bar/Melee", "click CombatHUD/Bar/Skills/Skill0");
        Assert.Contains("label  CombatHUD/Bar/Targets/Target0/Name: Zombie", hud);
        Assert.Same(zombie, zm.combatManager.guiBadGuys[0]);
        float hp = zombie.GetCurrentHP();
        Session.Play("click CombatHUD/Bar/Targets/Target0", "wait 450");
        Assert.True(zombie.GetCurrentHP() < hp); // the rolled hit (seeded) lands
        CombatManager cm = zm.combatManager;
        // At most 12 rounds are played; the loop stops early once FightActive turns false.
        for (int i = 0; i < 12 && cm.FightActive; i++) // the first zombie left, till the fight ends
            Session.Play("click CombatHUD/Bar/Melee", "click CombatHUD/Bar/Skills/Skill0", "click CombatHUD/Bar/Targets/Target0", "wait 900");
        Assert.Empty(cm.badGuys);
        Assert.True(zm.partyManager.GetParty()[0].Exp > 0);
        Assert.Equal(Book.State.postfight, Book.state);
        Assert.Contains("button UI Root/Book(Clone)/Right/Postfight/Take\n", Session.Play("wait 9"));
        // The test keeps the item the fight dropped so it can check that Take moves it into the
        // party's items.
        Item loot = LootManager.lastLoot; // the dungeon's drop table
        Assert.Contains(loot.getItemType(), new[] { GuiList.ItemType.weapon, GuiList.ItemType.ammunition });
        Session.Play("click UI Root/Book(Clone)/Right/Postfight/Take");
        Assert.Contains(loot, zm.partyManager.GetAllItems());
        Session.Play("click UI Root/Book(Clone)/Right/Postfight/GoOn");
        Assert.Equal(Book.State.prefight, Book.state);
        // GoOn advances the dungeon to its second fight.
        Assert.Equal(2, zm.adventureManager.currentDungeon.Progress);
        int day = zm.Day;
        // Retreating asks for confirmation. Confirming returns to the camp and moves the day on by
        // one.
        string q = Session.Play("wait 90", "click UI Root/Book(Clone)/Right/Prefight/Retreat");
        Assert.Contains("button UI Root/Question(Clone)/Buttons/True\n", q);
        Assert.Contains("label  UI Root/GuiIngameMenu(Clone)/Main/Day: Day: " + (day + 1), Session.Play("click UI Root/Question(Clone)/Buttons/True", "wait 180"));
        Assert.Null(zm.adventureManager.currentDungeon); // back at the camp, the next day
    }
}

// The camp defense as the day flow brings it: a deer hunt's shots draw the zombies to the camp, the main
// character guards it, the next day the zombies attack and the party fights the waves through the combat HUD.
[Collection("Game")]
public class CampDefenseTests
{
    [Fact]
    public void ZombiesAttackTheGuardedCampAndTheDefenseIsWon()
    {
        // NewGame returns the ZombieManager that the test reads threat, days and fight state from.
        ZombieManager zm = Session.NewGame();
        Random.InitState(1); // the deer at the highway's second fight, and the hunt succeeds
        const string fight = "click UI Root/Book(Clone)/Right/Prefight/Fight", goOn = "click UI Root/Book(Clone)/Right/Postfight/GoOn";
        // In the dialogue UI, Response 2 declines an offer and Response 1 accepts one.
        const string cont = "click Dialogue Manager/Dialogue UI/NPC Subtitle/Continue", decline = "click Dialogue Manager/Dialogue UI/Response Menu/Response 2";
        Session.Run("click UI Root/GuiIngameMenu(Clone)/Main/Travel", "wait 9",
            "click UI Root/GuiIngameMenu(Clone)/Travel/Targets/Target1", "click UI Root/GuiIngameMenu(Clone)/Travel/Go", "wait 120");
        // The party fights the highway's first two fights so that the deer event comes up.
        for (int f = 0; f < 2; f++)
        {
            Session.Run(fight, "wait 180");
            for (int i = 0; i < 12 && zm.combatManager.FightActive; i++)
                Session.Run("click CombatHUD/Bar/Melee", "click CombatHUD/Bar/Skills/Skill0", "click CombatHUD/Bar/Targets/Target0", "wait 900");
            Session.Run(goOn, "wait 15");
        }
        Session.Run("click Dialogue Manager/Dialogue UI/Response Menu/Response 1", "wait 60", cont, "wait 60", // the hunt's shots
            "click UI Root/Popup(Clone)/Background/Take", "wait 90");
        Assert.Equal(50, zm.partyManager.GetThreatLevel(Race.Zombie)); // draw the zombies to the camp
        Random.InitState(1); // the days' rolls: no attack while the camp is unguarded, one once the main character guards
        Session.Run("click UI Root/Book(Clone)/Right/Prefight/Retreat", "click UI Root/Question(Clone)/Buttons/True", "wait 300");
        // Day 2's events are played until eventing stops, with at most 10 lines.
        for (int i = 0; i < 10 && zm.eventing; i++) // day 2: the day's events
            Session.Run(cont, decline, "wait 60");
        // At most three days are tried; the loop ends as soon as the attack starts a fight.
        for (int day = 0; day < 3 && !zm.combatManager.FightActive; day++) // the main character guards till the zombies come
        {
            const string guard = "click UI Root/Book(Clone)/Right/Jobs/Selection/Grid/Job(Clone)[5]";
            Session.Run("click UI Root/GuiIngameMenu(Clone)/Main/Camp", "wait 15", guard, "wait 15");
            GameObject question = GameObject.Find("Question(Clone)");
            if (question == null || !question.activeSelf)
                Session.Run(guard, "wait 15"); // he kept yesterday's job: the first click took him off it
            Session.Run("click UI Root/Question(Clone)/Buttons/True", "wait 300");
            for (int i = 0; i < 10 && !zm.combatManager.FightActive && zm.eventing; i++) // the day's events, the attack's dialogue
                Session.Run(cont, decline, "wait 60");
        }
        AdventureManager am = zm.adventureManager;
        CombatManager cm = zm.combatManager;
        int attackDay = zm.Day;
        Assert.True(cm.FightActive);
        Assert.True(am.IsCampDefending());
        Assert.Equal("CampDungeon", am.currentDungeon.mDungeonID);
        Assert.Equal(2, am.defenseCombat.length); // threat 50: two waves
        var waves = new List<int>();
        // The handler records each wave's progress while the defense is fought.
        AdventureManager.OnAdvance onAdvance = (progress, type) => waves.Add(progress);
        // AdvanceEvent is static, so the handler is removed in finally. Otherwise a failed click
        // would leave it attached for later tests.
        AdventureManager.AdvanceEvent += onAdvance;
        try
        {
            for (int i = 0; i < 12 && Book.state != Book.State.postfight; i++) // both waves
                Session.Run("click CombatHUD/Bar/Melee", "click CombatHUD/Bar/Skills/Skill0", "click CombatHUD/Bar/Targets/Target0", "wait 900");
        }
        finally { AdventureManager.AdvanceEvent -= onAdvance; }
        Assert.Equal(new[] { 2 }, waves); // the first wave won, the second came; then the defense was won
        Assert.Equal(Book.State.postfight, Book.state);
        Assert.True(zm.partyManager.GetParty()[0].GetCurrentHP() > 0);

        Session.Run("click UI Root/Book(Clone)/Right/Postfight/GoOn");
        // Screen returns the current screen text without clicking anything.
        string camp = Session.Screen();
        Assert.DoesNotContain("CombatHUD/Party/Health0", camp); // the fight's end hid the combat HUD
        Assert.Contains("label  UI Root/GuiIngameMenu(Clone)/Main/Day: Day: " + attackDay, camp); // back to the camp's day
        Assert.Null(am.currentDungeon);
        Assert.Equal(Book.State.none, Book.state);
        Assert.True(GuiIngameMenu.Instance.mainMenu.activeInHierarchy);
        Assert.False(ZombieManager.exception);
    }
}
