// Rules the buff, event, camp trade and adventure jobs rest on: a buff's immunity, replacement and cap,
// life steal and turn-end damage; an event's talent roll and price; a trade's price check; defense waves.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class RulesATests
{
    public RulesATests()
    {
        Host.Reset();
        ZombieManager.exception = false;
    }

    // ---- buffs: the managers as CombatTests builds them ----

    static BuffManager Managers()
    {
        TitleManager.gameTitle = TitleManager.GameTitle.DeadAge;
        GameObject root = new GameObject("ManagerSama");
        GameObject cmo = new GameObject("CombatManager");
        cmo.transform.parent = root.transform;
        CombatManager cm = cmo.AddComponent<CombatManager>();
        GameObject bmo = new GameObject("BuffManager");
        bmo.transform.parent = root.transform;
        BuffManager bm = bmo.AddComponent<BuffManager>();
        ZombieManager zm = root.AddComponent<ZombieManager>();
        bm.BuffManagerLoadStart();
        cm.manager = zm;
        cm.floater = new GameObject("Floater").AddComponent<FloatingNumber>();
        new GameObject("CombatHUD").AddComponent<DeadAgeCombatHUD>();
        return bm;
    }

    static Combatant Fighter(string id, Combatant.Alignment side)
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
        c.baseEndurance = 20;
        c.CalculateMaxHP(false);
        c.healthPoints = 100;
        return c;
    }

    static T Buff<T>(string id, bool positive = false) where T : BuffBase
    {
        T b = new GameObject(id).AddComponent<T>();
        b.mBuffID = id;
        b.mImmunities = new BuffBase[0];
        b.mPositiveBuff = positive;
        return b;
    }

    [Fact]
    public void ABuffReplacesItsOwnKindIsRefusedByImmunityAndAtMostSixStay()
    {
        BuffManager bm = Managers();
        Combatant hero = Fighter("Hero", Combatant.Alignment.goodGuy);

        bm.InstantiateBuff(Buff<BuffOnAttribute>("Buff_Rage"), hero, hero);
        bm.InstantiateBuff(Buff<BuffOnAttribute>("Buff_Rage"), hero, hero);
        Assert.Single(bm.GetBuffsByTargetOnly<BuffBase>(hero));

        BuffOnAttribute ward = Buff<BuffOnAttribute>("Buff_Ward", true);
        ward.immuneToNagatives = true;
        bm.InstantiateBuff(ward, hero, hero);
        Assert.Null(bm.InstantiateBuff(Buff<BuffOnAttribute>("Buff_Weak"), hero, hero));   // a debuff bounces off
        Assert.NotNull(bm.InstantiateBuff(Buff<BuffOnAttribute>("Buff_Haste", true), hero, hero));

        for (int i = 0; i < 6; i++)
            bm.InstantiateBuff(Buff<BuffOnAttribute>("Buff_" + i, true), hero, hero);
        Assert.Equal(bm.maxBuffsPerCombatant, bm.GetBuffsByTargetOnly<BuffBase>(hero).Length);
    }

    [Fact]
    public void LifeStealHealsTheCasterByItsShareOfTheDamage()
    {
        BuffManager bm = Managers();
        Combatant hero = Fighter("Hero", Combatant.Alignment.goodGuy);
        Combatant zombie = Fighter("Zombie", Combatant.Alignment.badGuy);
        BuffOnDealDmg leech = Buff<BuffOnDealDmg>("Buff_Leech", true);
        leech.mStealLifeChance = 100;
        leech.mStealLifePercent = 50;
        leech = (BuffOnDealDmg)bm.InstantiateBuff(leech, hero, hero);
        hero.healthPoints = 50;

        Damage dmg = bm.CheckBuffOnDealDmg(leech, new Damage(20, 0, hero), zombie);
        Assert.Equal(20, dmg.PhysicalDamage);
        Assert.Equal(60, hero.GetCurrentHP());
    }

    [Fact]
    public void TurnEndDamageReachesALoneEnemy()
    {
        BuffManager bm = Managers();
        CombatManager cm = ZombieManager.GetInstance().combatManager;
        Combatant hero = Fighter("Hero", Combatant.Alignment.goodGuy);
        Combatant zombie = Fighter("Zombie", Combatant.Alignment.badGuy);
        cm.goodGuys.Add(hero);
        cm.badGuys.Add(zombie);
        BuffOnTurnEnd storm = Buff<BuffOnTurnEnd>("Buff_Storm", true);
        storm.mDmgRandomEnemyPercent = 100;
        storm.mDmgRandomEnemyChance = 100;

        bm.CheckBuffOnTurnEnd((BuffOnTurnEnd)bm.InstantiateBuff(storm, hero, hero));
        Assert.Equal(90, zombie.GetCurrentHP());   // the caster's Intelligence of 10
        Assert.Equal(100, hero.GetCurrentHP());
    }

    // ---- events and trades in a new game's camp ----

    [Fact]
    public void TheMerchantSellsOnlyForTheToolsThePartyHas()
    {
        ZombieManager zm = Session.NewGame();
        zm.partyManager.SetRessource(Ressource.Tools, 0);
        CityMerchantProcess merchant = new CityMerchantProcess();
        merchant.Start();
        merchant.SetData("CityMerchant_Choice", "buy");
        Assert.Equal("0", merchant.GetData("Result"));   // no tools: the merchant's guards attack
        Assert.Equal(0, zm.partyManager.GetRessource(Ressource.Tools));

        zm.partyManager.SetRessource(Ressource.Tools, 1);
        merchant.SetData("CityMerchant_Choice", "buy");
        Assert.Equal("1", merchant.GetData("Result"));
        Assert.Equal(0, zm.partyManager.GetRessource(Ressource.Tools));
    }

    [Fact]
    public void TheBunkerRollHealsThePartyAndEndsTheEvent()
    {
        ZombieManager zm = Session.NewGame();
        Combatant hero = zm.partyManager.GetParty()[0];
        float max = hero.CalculateMaxHP(true);
        hero.healthPoints = max / 2;
        int successes = Stats.GetStat(Parameter.SuccessfulEvents);
        BunkerProcess bunker = new BunkerProcess();
        bunker.Start();

        UnityEngine.Random.InitState(1);
        bunker.SetData("Bunker_Choice", "yes");
        Assert.Equal("1", bunker.GetData("Result"));   // a roll below 50: only the healing
        bunker.SetData("Bunker_Done", "true");

        Assert.Equal(Mathf.Round(max * 0.75f), hero.GetCurrentHP());
        Assert.Equal(successes + 1, Stats.GetStat(Parameter.SuccessfulEvents));
        Assert.DoesNotContain(bunker, EventProcess.currentEvents);
    }

    [Fact]
    public void ATradeAsksItsPriceAndSwapsTalentPointsForFood()
    {
        ZombieManager zm = Session.NewGame();
        CampEvent trade = new CampEvent
        {
            takeType = ExchangeType.TalentPoints, takeMin = 2, takeMax = 2, statOnAccept = Parameter.CampEvent_Trade,
            gives = new[] { new TradeGive { giveType = ExchangeType.Food, giveMin = 3, giveMax = 3 } }
        };
        trade.Prepare();
        Combatant hero = zm.partyManager.GetParty()[0];
        int food = zm.partyManager.GetRessource(Ressource.Food);

        hero.mFreeTalentPoints = 1;
        Assert.False(trade.IsPossible());
        hero.mFreeTalentPoints = 2;
        Assert.True(trade.IsPossible());
        trade.Execute();

        Assert.Equal(food + 3, zm.partyManager.GetRessource(Ressource.Food));
        Assert.Equal(0, hero.mFreeTalentPoints);
        Assert.Equal(1, Stats.GetStat(Parameter.CampEvent_Trade));
        Assert.Null(zm.currentCampEvent);
    }

    // ---- adventure and data ----

    [Fact]
    public void ADefenseAdvancesWaveByWaveAndIsWonAfterTheLast()
    {
        AdventureManager am = new AdventureManager();
        DefenseCombat defense = new GameObject("Defense").AddComponent<DefenseCombat>();
        defense.length = 3;                          // the first wave is wave 1
        am.defenseCombat = defense;
        int reached = 0;
        AdventureManager.OnAdvance count = (level, type) => reached = level;
        AdventureManager.AdvanceEvent += count;
        try
        {
            Assert.Equal(1, am.Advance());
            Assert.Equal(1, am.Advance());
            Assert.Equal(3, reached);
            Assert.Equal(3, am.Advance());
        }
        finally { AdventureManager.AdvanceEvent -= count; }
    }
}
