using UnityEngine;
using Xunit;

// A special encounter met in a dungeon, played from the start: the dungeon rolls the deer for its next
// fight, the fight's end starts the event, the player hunts through the dialogue, takes the food
// from the popup and goes on in the dungeon.
[Collection("Game")]
public class SpecialEncounterTests
{
    static void WinTheFight(ZombieManager zm)
    {
        Session.Fight(zm);
        Assert.Equal(Book.State.postfight, Book.state);
        Session.Run("click UI Root/Book(Clone)/Right/Postfight/GoOn");
    }

    [Fact]
    public void TheDeerIsHuntedAndThePartyGoesOn()
    {
        ZombieManager zm = Session.TravelToTheHighway(1);
        AdventureManager am = zm.adventureManager;
        Dungeon highway = am.currentDungeon;
        Assert.Equal(Encounter.EncounterType.Combat, highway.GetPreparedEncounter().mEncounterType);
        WinTheFight(zm); // the first fight: the deer comes from the second on
        Assert.Equal(Encounter.SpecialEncounter.Deer, highway.GetPreparedEncounter().mSpecial); // the seeded roll
        Assert.Equal(Encounter.EncounterType.Special, highway.GetPreparedEncounter().mEncounterType);
        WinTheFight(zm); // its end starts the deer event
        string deer = Session.Play("wait 15");
        Assert.Contains("Line: Placeholder: a deer.", deer);
        Assert.Contains("label  UI Root/Book(Clone)/Status/Food: 5", deer);
        Assert.Contains(Encounter.SpecialEncounter.Deer, am.seenEvents);
        GameObject popup = GameObject.Find("Popup(Clone)");
        Assert.True(popup.activeSelf);

        string hunt = Session.Play("click Dialogue Manager/Dialogue UI/Response Menu/Response 1", "wait 60"); // "hunt it"
        Assert.Contains("Line: Placeholder: the hunt is over.", hunt);
        Assert.Contains("label  UI Root/Popup(Clone)/Background/Showcase/Amount: 3", hunt); // the seeded hunt succeeds
        string after = Session.Play("click Dialogue Manager/Dialogue UI/NPC Subtitle/Continue", "wait 60",
            "click UI Root/Popup(Clone)/Background/Take", "wait 90");
        Assert.Contains("label  UI Root/Book(Clone)/Status/Food: 8", after);
        Assert.False(popup.activeSelf);
        Assert.Empty(EventProcess.currentEvents);
        Assert.Equal(Book.State.prefight, Book.state); // on in the dungeon: the next fight prepared
        Assert.Equal(3, highway.Progress);
        Assert.Equal(Encounter.SpecialEncounter.Berry, highway.GetPreparedEncounter().mSpecial); // the other event, not the deer again
        Assert.False(ZombieManager.exception);
    }
}
