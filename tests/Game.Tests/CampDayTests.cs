// The camp's day from the start: its reports (starvation and death, food and threat warnings, failed quests, the defense
// report), items that the trader and the camp trade offer, a trade given to a chosen member, a recipe
// refused for a full medical kit, an amount question, and a cut save that loads from its backup.
using System;
using System.IO;
using System.Linq;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.NGUI;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class CampDayTests : CampSession
{
    /// <summary>A second member in the camp (not in the party), as a survivor who joins it.</summary>
    ZombieCombatant Companion(string id)
    {
        ZombieCombatant c = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Engineer"))).GetComponent<ZombieCombatant>();
        c.mainCharacter = false;
        c.mCombatantID = id;
        c.CombatantStart();
        camp.AddCombatant(c);
        return c;
    }

    [Fact]
    public void AStarvedMemberGetsTheDeathScreenAndReportsAndTheFoodWarningFollows()
    {
        ZombieCombatant engineer = Companion("Engineer");
        engineer.healthPoints = 1;
        camp.UpdateRessource(Ressource.Food, 1 - camp.GetRessource(Ressource.Food));   // the guard job's cost, and no more
        Session.NextDay();
        Assert.Equal("Engineer", GameObject.Find("UI Root/DeathScreen(Clone)/Name").GetComponent<UILabel>().text);
        Session.Run("click UI Root/DeathScreen(Clone)/Continue");
        Assert.Null(GameObject.Find("UI Root/DeathScreen(Clone)"));   // hidden
        string seen = Session.PlayDialogues();

        Assert.False(ZombieManager.exception);
        Assert.Equal(CombatantState.Hungry, player.state);
        Assert.DoesNotContain(engineer, camp.combatants);
        Assert.Contains("Placeholder: Engineer has died.\nPlaceholder: the camp buries Engineer.\n", seen);
        Assert.Contains("Placeholder: the food runs low: ", seen);   // CampWarning's line for PlayerKnows["FoodWarning"]
        Assert.DoesNotContain("a warning about the camp", seen);

        ZombieCombatant soldier = Companion("Soldier");   // a second death: its own screen and report
        soldier.healthPoints = 1;
        camp.UpdateRessource(Ressource.Food, 1 - camp.GetRessource(Ressource.Food));
        Session.NextDay();
        Assert.Equal("Soldier", GameObject.Find("UI Root/DeathScreen(Clone)/Name").GetComponent<UILabel>().text);
        Session.Run("click UI Root/DeathScreen(Clone)/Continue");
        Assert.Contains("Placeholder: Soldier has died.\n", Session.PlayDialogues());
    }

    [Fact]
    public void ARisenZombieThreatIsWarnedOf()
    {
        Companion("Engineer");   // two members: no survivor warning
        camp.UpdateRessource(Ressource.Food, 10);   // no food warning
        camp.IncreaseThreat(Race.Zombie, 20, true);
        Session.NextDay();
        string seen = Session.PlayDialogues("decline");

        Assert.Contains("Placeholder: the zombie threat rises.", seen);
        Assert.DoesNotContain("a warning about the camp", seen);
    }

    [Fact]
    public void TheDefenseReportEndsTheDaysJobs()
    {
        Session.NextDay();
        Assert.Equal(Combatant.Job.Waechter, player.job.ident);   // while the day's events play
        Assert.Contains("; crafted none; hunted food none; used food ", Session.PlayDialogues("decline"));   // the resource report

        Assert.Null(player.job);
        Assert.False(camp.Organigram.ContainsKey(Combatant.Job.Waechter));
    }

    [Fact]
    public void ATimedQuestMakesTrishSickAndFailsWhenItsDayHasPassed()
    {
        camp.UpdateRessource(Ressource.Food, 20);
        for (int day = 1; day < 4; day++)
        {
            Session.NextDay();
            Session.PlayDialogues("decline");
        }
        Assert.Equal(4, ZombieManager.GetInstance().Day);
        Combatant trish = camp.GetCombatantWithId("Trish");   // who joined the camp on day 3
        Assert.Equal(CombatantState.Sick, trish.state);
        Assert.Equal(Quest.State.Initialized, ZombieManager.GetInstance().questManager.GetActiveQuestById("Quest_Sick").state);

        Session.NextDay();
        string seen = Session.PlayDialogues("decline");
        Assert.Contains("Placeholder: the medicine came too late.", seen);
        Assert.Null(ZombieManager.GetInstance().questManager.GetActiveQuestById("Quest_Sick"));
        Assert.False(ZombieManager.GetInstance().questManager.GetQuestResultValue("Quest_Sick"));
    }

    [Fact]
    public void TheTradersNextTierAndTheCampTradeOfferPiecesAndMedicine()
    {
        UnityEngine.Random.InitState(7);   // the day's trade offers a syringe
        Session.NextDay();
        string seen = Session.PlayDialogues("accept");
        Assert.Contains("Placeholder: the trade is done.", seen);
        Assert.Contains(camp.consumeables.items, i => i is Syringe);
        UnityEngine.Random.InitState(14);   // the next day's camp trade is food
        Session.NextDay();
        Assert.Contains("Placeholder: a trader offers 2 food for 1 materials.", Session.PlayDialogues("accept"));

        Assert.Equal(1, camp.currentTier);
        camp.UpdateRessource(Ressource.Mats, 100);
        Session.Run("click UI Root/GuiIngameMenu(Clone)/Main/Trader");
        GuiShop shop = Book.Instance.Left.GetComponentInChildren<GuiShop>();
        Assert.All(camp.shopItems, i => Assert.True(i is CraftingPiece || i is Consumable || i is TrapMun, i.GetType().Name));
        Item offer = camp.shopItems[0];
        Click(Card(shop, offer).gameObject);
        Session.Run("click " + B + "/Left/Shop/Buy");
        Assert.DoesNotContain(offer, camp.shopItems);
        Assert.Contains(camp.GetAllItems().Concat(camp.consumeables.items), i => i.GetType() == offer.GetType());
    }

    [Fact]
    public void ATrainingTradeGivesTheLevelToTheChosenMember()
    {
        UnityEngine.Random.InitState(4);   // the day's trade is the training, in a camp of one
        Session.NextDay();
        Assert.Contains("> Alex accepts.\n", Session.PlayDialogues("<NONE>", "accept"));   // no response for a second member
        camp.UpdateRessource(Ressource.Food, 10);
        ZombieCombatant engineer = Companion("Engineer");
        int level = engineer.Level, playerLevel = player.Level;
        UnityEngine.Random.InitState(4);   // the next day's trade is the training
        Session.NextDay();
        int food = camp.GetRessource(Ressource.Food);
        string seen = Session.PlayDialogues("Engineer accepts", "accept");

        Assert.Contains("Placeholder: who is trained?\n> Engineer accepts.\nPlaceholder: Engineer is trained.\n", seen);
        Assert.Equal(level + 1, engineer.Level);
        Assert.Equal(playerLevel, player.Level);
        Assert.Equal(food - 2, camp.GetRessource(Ressource.Food));
    }

    [Fact]
    public void ARecipeRefusedForAFullMedicalKitIsNotCraftedByTheNextJob()
    {
        ZombieCombatant engineer = Companion("Engineer");
        camp.AddItem(new SpecialPiece(0, 1));
        while (camp.consumeables.items.Count < camp.consumeables.Limit)
            camp.AddConsumable(new Consumable(Consumable.ConsumableType.HP, 1, GuiList.ItemType.consumable));
        int mats = camp.GetRessource(Ressource.Mats);
        Session.Run("click UI Root/GuiIngameMenu(Clone)/Main/Camp", "click " + B + "/Left/Member/Next");
        Assert.Same(engineer, LeftSide.GetActiveCombatant);
        Click(Array.Find(UnityEngine.Object.FindObjectsOfType<JobShowcase>(), j => j.GetJob.info.ident == Combatant.Job.Arzt).gameObject);
        Click(Book.Instance.Right.GetComponentInChildren<GUIRecepie>().gameObject);
        Session.Run("click UI Root/Question(Clone)/Buttons/True", "wait 9");   // craft a medkit: the kit is full
        Session.Run("click " + B + "/Right/Jobs/Selection/Grid/Job(Clone)[5]", "wait 9");   // the guard job instead

        Assert.Equal(Combatant.Job.Waechter, engineer.job.ident);
        Assert.Null(engineer.job.itemToCraft);
        Assert.Equal(mats, camp.GetRessource(Ressource.Mats));
    }

    [Fact]
    public void DroppingAStackAsksHowMany()
    {
        WeaponPiece pieces = new WeaponPiece(0, 3);
        camp.AddItem(pieces);
        Session.Run("click UI Root/GuiIngameMenu(Clone)/Main/Camp", "click " + B + "/Navigation/CampInventory");
        Click(Card(GuiPartyInventory.Instance, pieces).gameObject);
        Session.Run("click " + B + "/Right/CampInventory/Sell");
        Assert.Equal("Drop how many?", GameObject.Find("UI Root/AmountQuestion(Clone)/Text").GetComponent<UILabel>().text);

        Session.Run("click UI Root/AmountQuestion(Clone)/Increase", "click UI Root/AmountQuestion(Clone)/Buttons/True");
        Assert.Equal(1, camp.CountCraftingItems(GuiList.ItemType.weaponpiece, 0));
        Assert.Null(GameObject.Find("UI Root/AmountQuestion(Clone)"));   // hidden
    }
}

// A saved game whose file was cut: the slot shows and loads the latest backup.
[Collection("Game")]
public class CampBackupTests
{
    public CampBackupTests()
    {
        Session.NewGame();
    }

    [Fact]
    public void ACutSaveLoadsFromItsBackup()
    {
        Session.Run("click UI Root/GuiIngameMenu(Clone)/Main/Camp", "wait 15", "click UI Root/Book(Clone)/Right/Jobs/Selection/Grid/Job(Clone)[5]",
            "wait 15", "click UI Root/Question(Clone)/Buttons/True", "wait 300");   // the next day saves the game and its backup
        Host.Reset();   // the game quits and starts again
        Application.LoadLevel(0);
        Session.Run("wait 9");
        string save = Path.Combine(Application.persistentDataPath, "Save1.xml");
        byte[] bytes = File.ReadAllBytes(save);
        File.WriteAllBytes(save, bytes[..(bytes.Length / 2)]);

        Session.Run("click UI Root/MainMenu/Main/Start");
        Assert.Equal("Alex", GameObject.Find("UI Root/MainMenu/SaveGame/Slot1/Name").GetComponent<UILabel>().text);
        File.WriteAllBytes(save, new byte[0]);   // a write cut before its first byte
        Assert.Contains("Slot1/Name: Alex", Session.Play("click UI Root/MainMenu/SaveGame/Back", "click UI Root/MainMenu/Main/Start"));
        Session.Run("click UI Root/MainMenu/SaveGame/Slot1", "wait 90");

        Assert.False(ZombieManager.exception);
        Assert.Equal("Student", ZombieManager.GetInstance().partyManager.party[0].mCombatantID);
        Assert.Equal("Day: 2", GameObject.Find("UI Root/GuiIngameMenu(Clone)/Main/Day").GetComponent<UILabel>().text);
    }
}
