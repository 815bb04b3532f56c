// The camp's rules in a new game from the start: resource and threat bounds, the daily food, quest
// reactions that take items or start on a trigger, the party's size, text tokens and an event's trade.
using System;
using System.IO;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class RulesCTests
{
    readonly ZombieManager zm;
    readonly ZombieCamp camp;

    public RulesCTests()
    {
        zm = Session.NewGame();
        camp = zm.partyManager;
    }

    [Fact]
    public void StockCannotGoBelowZeroAndThreatStaysWithinZeroToHundred()
    {
        int food = camp.GetRessource(Ressource.Food);
        Assert.False(camp.UpdateRessource(Ressource.Food, -food - 1));   // refused: nothing changes
        Assert.Equal(food, camp.GetRessource(Ressource.Food));
        Assert.True(camp.UpdateRessource(Ressource.Food, -food));
        Assert.Equal(0, camp.GetRessource(Ressource.Food));

        camp.IncreaseThreat(Race.Zombie, 95);
        Assert.Equal(100, camp.IncreaseThreat(Race.Zombie, 10));
        Assert.Equal(0, camp.IncreaseThreat(Race.Punk, -5, true));
    }

    [Fact]
    public void AMemberWithoutFoodGoesHungryAndLosesAQuarterOfHisHealth()
    {
        ZombieCombatant player = (ZombieCombatant)camp.party[0];
        camp.UpdateRessource(Ressource.Food, -camp.GetRessource(Ressource.Food));
        // Health is set to the maximum so the loss has a known base: with a maximum of 40 the
        // member should end the day at 40 - 10 = 30, and Mathf.Round covers maxima that are not
        // multiples of four.
        float max = player.CalculateMaxHP(true);
        player.healthPoints = max;

        player.NextDay();

        Assert.Equal(CombatantState.Hungry, player.state);
        // The expected value is the maximum less a quarter, rounded: a maximum of 40 gives 30.
        Assert.Equal(Mathf.Round(max - max / 4f), player.healthPoints);
        Assert.Equal(0, camp.GetRessource(Ressource.Food));
    }

    [Fact]
    public void ConsumeItemReactionTakesOnlyTheAskedNumberOfPlainItems()
    {
        for (int i = 0; i < 3; i++)
            camp.AddItem(new UpgradeKit(0), true, false);

        // The arguments are the item type's number, the kit's constructor value 0 and a count of
        // 2, so two of the three kits added above are taken.
        new Reaction(Reaction.Type.ConsumeItem, new[] { ((int)GuiList.ItemType.upgradekit).ToString(), "0", "2" }).Execute(null);

        Assert.Single(camp.GetAllItems().FindAll(i => i is UpgradeKit));
        Assert.False(camp.ConsumeCraftingItems(GuiList.ItemType.upgradekit, 0, 2));   // one left: not enough
    }

    [Fact]
    public void QuestTriggerFiresOnceOnTheMatchingResourceGain()
    {
        // The Never condition keeps the quest from completing by its conditions, so only the
        // trigger acts. The trigger listens for Food gathering and runs a ChangeThreadLevel
        // reaction with "0" and "5", which the assertions read as the zombie threat rising by 5.
        Quest q = new Quest
        {
            identifier = "Rules_Trigger",
            hidden = true,
            condsToCheck = new[] { new QuestCondition { condition = SDCondition.Never } },
            questTrigger = new[] { new SDQuestTrigger(SDQuestTrigger.TriggerEvent.ResourceGathered, new[] { ((int)Ressource.Food).ToString(), "[all]" },
                false, null, new[] { new Reaction(Reaction.Type.ChangeThreadLevel, new[] { "0", "5" }) }) }
        };
        zm.questManager.ActivateQuest(q);
        // The baseline is read after activation, so only the updates below can move it.
        int threat = camp.GetThreatLevel(Race.Zombie);

        camp.UpdateRessource(Ressource.Mats, 3);     // another resource: no match
        camp.UpdateRessource(Ressource.Food, -1);    // spending raises no event
        Assert.Equal(threat, camp.GetThreatLevel(Race.Zombie));
        // A gain of 2 Food is the first matching event, so the threat becomes the baseline plus 5.
        camp.UpdateRessource(Ressource.Food, 2);
        Assert.Equal(threat + 5, camp.GetThreatLevel(Race.Zombie));
        camp.UpdateRessource(Ressource.Food, 2);     // not repeatable
        Assert.Equal(threat + 5, camp.GetThreatLevel(Race.Zombie));
    }

    [Fact]
    public void PartyTakesFourMembersAndThreeBeforeAFight()
    {
        Reaction spawn = new Reaction(Reaction.Type.SpawnPartyMember, new[] { "Student" });
        // The loop spawns until the party holds four, whatever the tutorial left in it.
        while (camp.party.Count < 4)
            spawn.Execute(null);
        spawn.Execute(null);                         // joins the camp, not the party

        Assert.Equal(4, camp.party.Count);
        // The fifth spawn is found among the camp's combatants as the one that is not in the
        // party.
        Combatant extra = camp.GetCombatants().Find(c => !camp.IsInParty(c));
        Assert.NotNull(extra);
        // Removing the fourth member leaves three, which is the case the prefight rule is tested
        // against.
        Assert.True(camp.RemoveFromParty(camp.party[3]));
        // Book.state is set through the type, so it is static. The finally block puts it back to
        // none so that neither the next line nor a later test starts in prefight.
        Book.state = Book.State.prefight;
        try { Assert.False(camp.AddToParty(extra)); }
        finally { Book.state = Book.State.none; }
        Assert.True(camp.AddToParty(extra));
    }

    [Fact]
    public void TokensAreFilledFromTheCampAndTheDialogue()
    {
        // The tokens [0] and [1] read these numbers by index: 0 renders as the localized
        // AmountNone text and 7 as "7".
        DialogueQueue.GetInstance().Numbers = new[] { 0, 7 };
        camp.SetRessource(Ressource.Mats, 4);

        // The first member is the player, so [PlayerName] and [CampMember1] both give actor 1's
        // name. [CampMember9] has no member and gives <NONE>, and a key for an unknown quest gives
        // the NOT FOUND text.
        string text = StringTokenReplacer.Replace("[PlayerName]|[CampMats]|[CampMember1]|[CampMember9]|[0]|[1]|[QuestKey_Nope_0]");

        Assert.Equal(DialogueManager.MasterDatabase.GetActor(1).Name + "|4|" + DialogueManager.MasterDatabase.GetActor(1).Name
            + "|<NONE>|" + Localization.Get("AmountNone") + "|7|<QUEST Nope NOT FOUND>", text);
    }

    [Fact]
    public void GatherQuestCompletesOnceWithItsRewardAndConsequenceAndADeclinedStartLeavesNoResult()
    {
        // Mats start at 0 so that 9 falls short of the condition's 10 and the final 1 reaches it
        // exactly.
        camp.SetRessource(Ressource.Mats, 0);
        int food = camp.GetRessource(Ressource.Food);
        Quest gather = new Quest
        {
            identifier = "Rules_Gather",
            hidden = true,
            rewardFood = 3,
            consequences = new[] { "Quest_Placeholder" },
            condsToCheck = new[] { new QuestCondition { condition = SDCondition.CampMinResource, args = new[] { "Mats", "10" } } }
        };
        Assert.NotNull(zm.questManager.ActivateQuest(gather));
        camp.UpdateRessource(Ressource.Mats, 9);
        Assert.NotNull(zm.questManager.GetActiveQuestById("Rules_Gather"));

        // Reaching 10 Mats completes the quest. It leaves the active list, records a true result
        // and pays its 3 Food, and its consequence Quest_Placeholder starts with this quest as its
        // preQuest.
        camp.UpdateRessource(Ressource.Mats, 1);
        Assert.Null(zm.questManager.GetActiveQuestById("Rules_Gather"));
        Assert.True(zm.questManager.GetQuestResultValue("Rules_Gather"));
        Assert.Equal(food + 3, camp.GetRessource(Ressource.Food));
        Assert.Equal("Rules_Gather", zm.questManager.GetActiveQuestById("Quest_Placeholder").preQuest);
        // A completed quest is refused, and ActivateQuest returns null.
        Assert.Null(zm.questManager.ActivateQuest(gather));   // done once: never again

        // The Never start condition declines the activation: no active quest and no result are
        // recorded.
        Quest declined = new Quest { identifier = "Rules_Declined", startConds = new[] { new QuestCondition { condition = SDCondition.Never } } };
        zm.questManager.ActivateQuest(declined);
        Assert.Null(zm.questManager.GetActiveQuestById("Rules_Declined"));
        Assert.Null(zm.questManager.GetQuestResult("Rules_Declined"));
    }
}
