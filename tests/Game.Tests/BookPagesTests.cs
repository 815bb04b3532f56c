// The Book's notebook pages played from the start: the quests, the statistics and achievements, the
// member's stats sheet with the member switch, and the skill pages that spend the talent points of a
// level up. The story brings Trish into the party on day 3 (Quest_Recruit) and her quest's XP on day 4.
using System;
using System.Linq;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.NGUI;
using UnityEngine;
using Xunit;

/// <summary>
/// The Game collection makes xUnit run these classes one at a time, not in parallel. They share
/// static game state such as Book.Instance, ZombieManager.exception and UnityEngine.Random's seed.
/// </summary>
[Collection("Game")]
public class BookPagesTests
{
    /// <summary>
    /// Path of the instantiated Book under the UI root; every page, tab and label path in these
    /// tests starts with it.
    /// </summary>
    const string B = "UI Root/Book(Clone)";

    /// <summary>
    /// Reads a label by its object path. A path that names no object leaves Find with null, so the
    /// test fails at this lookup rather than at its assertion.
    /// </summary>
    static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<UILabel>().text;
    }

    /// <summary>The main character takes the guard job and the day ends; the day's dialogues are declined.</summary>
    static void NextDay()
    {
        Session.NextDay();
        Session.PlayDialogues("decline");
    }

    /// <summary>
    /// Returns the talent rows of a skill page in the order GetComponentsInChildren gives them. The
    /// tests read row n right after clicking the path TalentEntry(Clone)[n], so they take both
    /// orders to agree. It is public because SkillPageTests uses it too.
    /// </summary>
    public static GuiTalentEntry[] Entries(string page)
    {
        return GameObject.Find(B + "/Right/" + page).GetComponentsInChildren<GuiTalentEntry>();
    }

    /// <summary>
    /// Finds a notebook entry on the right page by its shown heading. Array.Find gives null when
    /// none matches, and the test then fails on the member access.
    /// </summary>
    static NGUIQuestTemplate Quest(string title)
    {
        return Array.Find(Book.Instance.Right.GetComponentsInChildren<NGUIQuestTemplate>(), q => q.heading.text == title);
    }

    [Fact]
    public void NotebookShowsTheOpenQuestsAndThenTheFinishedOnes()
    {
        Session.NewGame();
        // Seeding right after NewGame fixes the random events of the following days, so the party,
        // quests and texts asserted below come out the same on every run.
        UnityEngine.Random.InitState(3);
        NextDay();
        // Two day ends bring the game to day 3, when Quest_Recruit is open but not yet done.
        NextDay();
        Session.Run("click UI Root/GuiIngameMenu(Clone)/Main/Notebook");

        NGUIQuestTemplate recruit = Quest("A new survivor");
        Assert.Equal("Quest_Recruit", recruit.GetComponent<NGUIQuestTitle>().questTitle);
        // The progress 0/1 carries NGUI colour tags: the count is drawn red, then the colour is
        // set back to black for the rest.
        Assert.Contains("Trish joined the camp: get her through her first night [FF0000]0[000000]/1", recruit.description.text);
        Assert.Contains("Reward: 100 XP", recruit.description.text);
        // The placeholder quest's heading is still its key. Its description Quest_Completed marks
        // a finished entry, listed along with the open one.
        Assert.Equal("Quest_Completed", Quest("Quest_Placeholder").description.text);

        // The Book is closed before the next day ends. After day 4 the recruit quest's entry reads
        // Quest_Completed.
        Session.Run("click " + B + "/Navigation/Back");
        NextDay();
        Session.Run("click UI Root/GuiIngameMenu(Clone)/Main/Notebook");
        Assert.Equal("Quest_Completed", Quest("A new survivor").description.text);
        Assert.False(ZombieManager.exception);
    }

    [Fact]
    public void TheQuestsXpLevelsTheMembersUpAndTheirPointsBuyTalentLevels()
    {
        ZombieManager zm = Session.NewGame();
        UnityEngine.Random.InitState(3);
        NextDay();
        NextDay();
        NextDay();
        Session.Run("click UI Root/GuiIngameMenu(Clone)/Main/Notebook");   // the overview shows the XP gained and the level up
        MemberOverview line = Array.Find(Book.Instance.Left.GetComponentsInChildren<MemberOverview>(), m => m.memberName.text == "Trish");
        ZombieCombatant trish = (ZombieCombatant)line.Member;
        Assert.Equal("0/150", line.experience.currentMaxLabel.text);   // Quest_Recruit's 100 XP: level 1
        Assert.Equal(1, trish.Level);

        // The member area opens on the main character. One Next click moves it to Trish, so the
        // stats and skill pages below are hers.
        Session.Run("click " + B + "/Navigation/Inventory", "click " + B + "/Left/Member/Next");
        Assert.Equal("Trish", Text(B + "/Left/Member/Name"));
        Session.Run("click " + B + "/Navigation/ActiveSkills");
        Assert.Equal("Talent points: 7", Text(B + "/Right/ActiveSkills/Points"));
        Assert.Equal("[000000]12[-]", Text(B + "/Left/Member/Stats/Strength"));   // base 10, level 1, talent level 1
        string melee = B + "/Right/ActiveSkills/Talents/Grid/TalentEntry(Clone)[0]";
        // Hovering first fills the tooltip read below; the Plus click then buys one level of the
        // first active talent.
        Session.Run("hover " + melee, "click " + melee + "/Plus");
        // A row shows the talent key with its level out of 10, then the granted skill on an
        // indented second line. The tooltip names a level's bonus: one Strength, which takes 12 to
        // 13.
        Assert.Equal("Talent_Nahkampf 2/10\n  Skill_Angriff", Entries("ActiveSkills")[0].label.text);
        Assert.Equal("Learned 2/10", Text(B + "/Right/ActiveSkills/Tooltip/Level"));
        Assert.Equal("Attrib_Strength +1", Text(B + "/Right/ActiveSkills/Tooltip/Attribute"));
        Assert.Equal("[000000]13[-]", Text(B + "/Left/Member/Stats/Strength"));
        Assert.Equal(2, trish.mTalents[0].mTalentLevel);
        Assert.Equal("Talent points: 6", Text(B + "/Right/ActiveSkills/Points"));

        Assert.Equal("[000000]11%[-]", Text(B + "/Left/Member/Stats/Block"));   // the stats sheet beside it, at level 1
        // The fourth passive row is Guard. One level of it lifts Block from 11% to 12% and spends
        // a point, taking the points from 6 to 5.
        Session.Run("click " + B + "/Navigation/PassiveSkills", "click " + B + "/Right/PassiveSkills/Talents/Grid/TalentEntry(Clone)[3]/Plus");
        Assert.Equal("Guard 1/10", Entries("PassiveSkills")[3].label.text);
        Assert.Equal("[000000]12%[-]", Text(B + "/Left/Member/Stats/Block"));
        Assert.Equal(5, trish.mFreeTalentPoints);

        // Revert on the passive page takes back only that page's purchase. Guard returns to 0 and
        // the points to 6, not 7, so the melee level bought on the active page stays.
        Session.Run("click " + B + "/Right/PassiveSkills/Revert");
        Assert.Equal(0, trish.GetPassiveTalent(PassiveTalentID.Guard).level);
        Assert.Equal(6, trish.mFreeTalentPoints);
        Assert.False(ZombieManager.exception);
    }

    [Fact]
    public void TheSecondMemberJoinsAndTheMemberAreaSwitchesBetweenMembers()
    {
        ZombieManager zm = Session.NewGame();
        UnityEngine.Random.InitState(3);
        NextDay();
        NextDay();
        // By day 3 Trish is the party's second member.
        Assert.Equal("Trish", zm.partyManager.party[1].mCombatantID);

        Session.Run("click UI Root/GuiIngameMenu(Clone)/Main/Camp");
        Assert.Equal("Alex", Text(B + "/Left/Member/Name"));
        Assert.Equal("Level: 0", Text(B + "/Left/Member/Stats/Level"));
        Session.Run("click " + B + "/Left/Member/Next");
        Assert.Equal("Trish", Text(B + "/Left/Member/Name"));
        // LeftSide.GetActiveCombatant changes with the member area, not only the name label.
        Assert.Same(zm.partyManager.party[1], LeftSide.GetActiveCombatant);
        // With two members, Next wraps from the last back to the first, and Prev from the first
        // back to the last.
        Session.Run("click " + B + "/Left/Member/Next");
        Assert.Equal("Alex", Text(B + "/Left/Member/Name"));
        Session.Run("click " + B + "/Left/Member/Prev");
        Assert.Equal("Trish", Text(B + "/Left/Member/Name"));

        Session.Run("hover " + B + "/Left/Member/Stats/Status", "wait 30");   // the status's tooltip follows the member
        Assert.Equal("Attrib_Status_ok", GuiTooltip.Instance.headline.text);
    }

    [Fact]
    public void TheMenusAchievementsOpenTheStatisticsAndAchievements()
    {
        Session.NewGame();
        Session.Run("click UI Root/GuiIngameMenu(Clone)/Main/Achievements");
        // Labels and Values are each one newline-joined text, so line n of Values belongs to line
        // n of Labels. StartsWith checks only the leading rows.
        Assert.StartsWith("Survived_days\nSurvived_waves\n", Text(B + "/Left/Statistics/Labels"));
        Assert.StartsWith("1\n0\n1\n", Text(B + "/Left/Statistics/Values"));   // Camp_Survivors: the main character
        Assert.StartsWith("Survivor_Student\nSurvivor_Soldier\n", Text(B + "/Right/Achievements/Names"));
        // States line up with the names the same way: in a new game the student achievement is
        // already reached and the soldier one is still open.
        Assert.StartsWith("reached\nopen\n", Text(B + "/Right/Achievements/States"));
    }
}

// The skill pages' rules: a point buys a level while points are left and the talent is below 10.
[Collection("Game")]
public class SkillPageTests : CampSession
{
    [Fact]
    public void ALevelCostsAPointAndStopsAtTen()
    {
        // B and player come from CampSession. With 2 points and the second talent at 9, one
        // purchase reaches the cap of 10 and the other point is left for a talent below it.
        player.mFreeTalentPoints = 2;
        player.mTalents[1].mTalentLevel = 9;
        Session.Run("click UI Root/GuiIngameMenu(Clone)/Main/Camp", "click " + B + "/Navigation/ActiveSkills");
        string entry = B + "/Right/ActiveSkills/Talents/Grid/TalentEntry(Clone)[1]";
        Session.Run("click " + entry + "/Plus");
        Assert.Equal(10, player.mTalents[1].mTalentLevel);
        Assert.Equal(1, player.mFreeTalentPoints);
        // At 10 the row's Plus is disabled even though a point is still left.
        Assert.False(BookPagesTests.Entries("ActiveSkills")[1].plus.isEnabled);

        Session.Run("click " + B + "/Right/ActiveSkills/Talents/Grid/TalentEntry(Clone)[0]/Plus");
        Assert.Equal(0, player.mFreeTalentPoints);
        // Without points, the Plus of a row below 10 is off as well; the third row shows it here.
        Assert.False(BookPagesTests.Entries("ActiveSkills")[2].plus.isEnabled);

        // Revert undoes both purchases on the page: the second talent returns to 9 and both points
        // come back.
        Session.Run("click " + B + "/Right/ActiveSkills/Revert");
        Assert.Equal(9, player.mTalents[1].mTalentLevel);
        Assert.Equal(2, player.mFreeTalentPoints);
    }
}

// The member switch in a fight: the combat HUD's inventory opens the Book on the member whose turn
// it is, and the member area moves through the party.
[Collection("Game")]
public class FightMemberAreaTests : CampSession
{
    [Fact]
    public void TheCombatInventorysMemberAreaSwitchesThroughTheParty()
    {
        ZombieManager zm = ZombieManager.GetInstance();
        new Reaction(Reaction.Type.SpawnPartyMember, new[] { "Trish" }).Execute(null);   // as Quest_Recruit brings her
        // The seed makes the trip and the fight start the same way on each run.
        UnityEngine.Random.InitState(7);
        // Allowing Highway_day first gives the travel page a target to pick.
        zm.adventureManager.AllowDungeon("Highway_day");
        Session.Run("click UI Root/GuiIngameMenu(Clone)/Main/Travel", "wait 9",
            "click UI Root/GuiIngameMenu(Clone)/Travel/Targets/Target1", "click UI Root/GuiIngameMenu(Clone)/Travel/Go", "wait 120");
        zm.BeginCombatOrAdvance();   // the prefight page's fight button
        Session.Run("wait 180", "click CombatHUD/Bar/Inventory", "wait 9");

        Assert.Equal(Book.State.fight, Book.state);
        string first = GameObject.Find(B + "/Left/Member/Name").GetComponent<UILabel>().text;
        Session.Run("click " + B + "/Left/Member/Next");
        string second = GameObject.Find(B + "/Left/Member/Name").GetComponent<UILabel>().text;
        // The member shown first is the one whose turn it is, which the seeded fight decides, so
        // the two names are sorted before the comparison.
        Assert.Equal(new[] { "Alex", "Trish" }, new[] { first, second }.OrderBy(n => n));
        Session.Run("click " + B + "/Left/Member/Next");
        // A second Next wraps back to the first member, so the fight's member area cycles through
        // exactly these two.
        Assert.Equal(first, GameObject.Find(B + "/Left/Member/Name").GetComponent<UILabel>().text);
        Assert.False(ZombieManager.exception);
    }
}

// The member switch in a camp defense: the guards fight, and the member area moves through them.
[Collection("Game")]
public class DefenseMemberAreaTests
{
    /// <summary>
    /// This class keeps its own copy of the Book path because it does not derive from CampSession
    /// and starts its own new game.
    /// </summary>
    const string B = "UI Root/Book(Clone)";

    static string Name()
    {
        return GameObject.Find(B + "/Left/Member/Name").GetComponent<UILabel>().text;
    }

    [Fact]
    public void BothGuardsAreReachedInTheDefensesInventory()
    {
        ZombieManager zm = Session.NewGame();
        new Reaction(Reaction.Type.SpawnPartyMember, new[] { "Trish" }).Execute(null);   // as Quest_Recruit brings her
        // The raised zombie threat, together with the seed, makes the day end in the camp attack
        // asserted below.
        zm.partyManager.IncreaseThreat(Race.Zombie, 60, true);
        UnityEngine.Random.InitState(1);
        Session.Run("click UI Root/GuiIngameMenu(Clone)/Main/Camp", "wait 15", "click " + B + "/Left/Member/Next");
        Assert.Equal("Trish", Name());
        JobShowcase guard = Array.Find(UnityEngine.Object.FindObjectsOfType<JobShowcase>(), j => j.GetJob.info.ident == Combatant.Job.Waechter);
        // Clicking the guard job for the member shown asks a question, and confirming it assigns
        // her. Prev then brings Alex back so he can be assigned the same way.
        UICamera.HostClick(guard.gameObject);
        Session.Run("wait 15", "click UI Root/Question(Clone)/Buttons/True", "wait 15", "click " + B + "/Left/Member/Prev");
        Assert.Equal("Alex", Name());
        UICamera.HostClick(guard.gameObject);
        Session.Run("wait 15", "click UI Root/Question(Clone)/Buttons/True", "wait 300");
        // The loop stops after ten clicks, so a day end that never reaches the fight makes the
        // asserts below fail instead of looping forever.
        for (int i = 0; i < 10 && !zm.combatManager.FightActive; i++)   // the day report, the attack's dialogue
            Session.Run("click Dialogue Manager/Dialogue UI/NPC Subtitle/Continue", "wait 60");
        Assert.True(zm.adventureManager.IsCampDefending());
        // Both assigned guards take part, which the member switch below relies on.
        Assert.Equal(2, zm.partyManager.GetCampGuards().Count);

        Session.Run("wait 180", "click CombatHUD/Bar/Inventory", "wait 9");
        string first = Name();
        Session.Run("click " + B + "/Left/Member/Next");
        // The first name shown depends on whose turn it is, so the pair is sorted before the
        // comparison, as in the travel fight.
        Assert.Equal(new[] { "Alex", "Trish" }, new[] { first, Name() }.OrderBy(n => n));
        Session.Run("click " + B + "/Left/Member/Prev");
        // Prev from the second member returns to the first, the other direction of the same
        // two-member cycle.
        Assert.Equal(first, Name());
        Assert.False(ZombieManager.exception);
    }
}

// The open notebook follows the quest banner: a quest that starts while it is open appears on it.
[Collection("Game")]
public class QuestPageTests : CampSession
{
    [Fact]
    public void AQuestStartedWhileTheNotebookIsOpenAppearsWithItsBanner()
    {
        // A new camp has no quest, so the open notebook starts with no entries.
        Session.Run("click UI Root/GuiIngameMenu(Clone)/Main/Notebook");
        Assert.Empty(Book.Instance.Right.GetComponentsInChildren<NGUIQuestTemplate>());

        ZombieManager.GetInstance().questManager.StartQuest("Quest_Placeholder");
        // A short wait lets the page that is already open pick up the new quest; the notebook is
        // not reopened in between.
        Session.Run("wait 9");
        NGUIQuestTemplate entry = Assert.Single(Book.Instance.Right.GetComponentsInChildren<NGUIQuestTemplate>());
        Assert.Equal("Quest_Placeholder", entry.heading.text);
        // The same start also raises the banner with the Quest_Initialized caption.
        Assert.Equal("Quest_Initialized", GuiQuestNotification.GetInstance().caption.text);
    }
}
