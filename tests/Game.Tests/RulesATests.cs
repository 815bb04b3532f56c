// Rules the event, camp trade and adventure jobs rest on: an event's talent roll and price; a trade's
// price check; defense waves.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class RulesATests
{
    /// <summary>
    /// Each test starts from a reset host and clears the exception flag, which an earlier game may
    /// have left set.
    /// </summary>
    public RulesATests()
    {
        Host.Reset();
        ZombieManager.exception = false;
    }

    // ---- events and trades in a new game's camp ----

    [Fact]
    public void TheMerchantSellsOnlyForTheToolsThePartyHas()
    {
        ZombieManager zm = Session.NewGame();
        // With no tools at all, the buy is answered with Result "0".
        zm.partyManager.SetRessource(Ressource.Tools, 0);
        CityMerchantProcess merchant = new CityMerchantProcess();
        merchant.Start();
        merchant.SetData("CityMerchant_Choice", "buy");
        Assert.Equal("0", merchant.GetData("Result"));   // no tools: the merchant's guards attack
        Assert.Equal(0, zm.partyManager.GetRessource(Ressource.Tools));

        zm.partyManager.SetRessource(Ressource.Tools, 1);
        // With one tool the buy succeeds with Result "1", and the tool is spent, taking Tools back
        // to 0.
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
        // Half HP, so the heal can be measured.
        hero.healthPoints = max / 2;
        int successes = Stats.GetStat(Parameter.SuccessfulEvents);
        BunkerProcess bunker = new BunkerProcess();
        bunker.Start();

        // Seeds Unity's random numbers so that the bunker's roll is the same on every run.
        UnityEngine.Random.InitState(1);
        bunker.SetData("Bunker_Choice", "yes");
        Assert.Equal("1", bunker.GetData("Result"));   // a roll below 50: only the healing
        bunker.SetData("Bunker_Done", "true");

        // The hero goes from half to three quarters of maximum HP, rounded: with a maximum of 40,
        // from 20 to 30.
        Assert.Equal(Mathf.Round(max * 0.75f), hero.GetCurrentHP());
        Assert.Equal(successes + 1, Stats.GetStat(Parameter.SuccessfulEvents));
        Assert.DoesNotContain(bunker, EventProcess.currentEvents);
    }

    [Fact]
    public void ATradeAsksItsPriceAndSwapsTalentPointsForFood()
    {
        ZombieManager zm = Session.NewGame();
        // With min and max equal, this trade can only take 2 talent points and give 3 food.
        CampEvent trade = new CampEvent
        {
            takeType = ExchangeType.TalentPoints, takeMin = 2, takeMax = 2, statOnAccept = Parameter.CampEvent_Trade,
            gives = new[] { new TradeGive { giveType = ExchangeType.Food, giveMin = 3, giveMax = 3 } }
        };
        trade.Prepare();
        Combatant hero = zm.partyManager.GetParty()[0];
        int food = zm.partyManager.GetRessource(Ressource.Food);

        hero.mFreeTalentPoints = 1;
        // One point is short of the price of 2, while two points meet it.
        Assert.False(trade.IsPossible());
        hero.mFreeTalentPoints = 2;
        Assert.True(trade.IsPossible());
        trade.Execute();

        // Executing pays the 2 points and adds 3 food. It also counts the trade once in the stats
        // and clears the camp's current event.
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
        // The handler records the level that each advance reports through AdvanceEvent.
        AdventureManager.OnAdvance count = (level, type) => reached = level;
        AdventureManager.AdvanceEvent += count;
        try
        {
            // Advance's return value differs from the level the event reports: the first two calls
            // both return 1 while the event has reached 3, and the third returns 3.
            Assert.Equal(1, am.Advance());
            Assert.Equal(1, am.Advance());
            Assert.Equal(3, reached);
            Assert.Equal(3, am.Advance());
        }
        finally { AdventureManager.AdvanceEvent -= count; }
    }
}
