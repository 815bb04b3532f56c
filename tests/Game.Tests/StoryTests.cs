// The day's story events, quests, a special encounter's dialogue and the end of the game, played from
// the start: a new game, the next day through the camp's Jobs page, and the dialogues answered in the UI.
using System;
using System.IO;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.NGUI;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class StoryTests
{
    public StoryTests()
    {
        Session.NewGame();
    }

    static NGUIDialogueUI DialogueUI { get { return DialogueManager.Instance.dialogueUI; } }

    /// <summary>Plays the open dialogues line by line, choosing the response whose text holds choice.</summary>
    static string PlayDialogues(string choice = "")
    {
        string seen = "";
        for (int i = 0; i < 50 && (DialogueManager.IsConversationActive || DialogueQueue.GetInstance().GetDialogueCount() > 0); i++)
        {
            if (DialogueUI.responseMenu.activeSelf)
            {
                if (DialogueUI.subtitlePanel.activeSelf) seen += DialogueUI.lineLabel.text + "\n";
                NGUIResponseButton b = DialogueUI.responseButtons.Find(r => r.gameObject.activeSelf && r.label.text.Contains(choice));
                seen += "> " + b.label.text + "\n";
                UICamera.HostClick(b.gameObject);
            }
            else if (DialogueUI.subtitlePanel.activeSelf)
            {
                seen += DialogueUI.lineLabel.text + "\n";
                UICamera.HostClick(DialogueUI.continueButton);
            }
            Session.Run("wait 75");
        }
        return seen;
    }

    [Fact]
    public void NextDayPlaysTheStoryEventsOfTheDay()
    {
        ZombieManager zm = ZombieManager.GetInstance();
        int mats = zm.partyManager.GetRessource(Ressource.Mats);
        UnityEngine.Random.InitState(3);   // the trader comes (half of the days he does not)
        Session.NextDay();
        string seen = PlayDialogues("accept");

        Assert.False(ZombieManager.exception);
        Assert.Equal(2, zm.Day);
        // the story's quest started, with its banner; the trade was accepted; the day report closed the day
        Assert.Equal(Quest.State.Initialized, zm.questManager.GetActiveQuestById("Quest_Placeholder").state);
        Assert.Equal("Quest_Initialized", GuiQuestNotification.GetInstance().caption.text);
        Assert.Contains("Placeholder: the trade is done.\nPlaceholder: a quiet day in the camp.", seen);
        Assert.Equal(mats - 1, zm.partyManager.GetRessource(Ressource.Mats));
        Assert.Equal(1, Stats.GetStat(Parameter.CampEvent_Trade));
        Assert.Null(zm.currentCampEvent);
    }

    [Fact]
    public void AQuestTriggerCompletesTheQuestAndTheLastQuestEndsTheGame()
    {
        ZombieManager zm = ZombieManager.GetInstance();
        UnityEngine.Random.InitState(3);
        Session.NextDay();
        PlayDialogues("decline");
        Session.NextDay();
        string seen = PlayDialogues("decline");

        Assert.Contains("Placeholder: the quest is done.", seen);
        Assert.True(zm.questManager.GetQuestResultValue("Quest_Placeholder"));
        Assert.Equal("Quest_Completed", GuiQuestNotification.GetInstance().caption.text);

        Session.NextDay();
        PlayDialogues("decline");
        Session.NextDay();
        PlayDialogues("decline");
        Assert.True(zm.IsGameOver);
        GameEnd end = UnityEngine.Object.FindObjectOfType<GameEnd>();
        Assert.Equal("GameEnd_HappyEnd", end.headline.text);
        Assert.Equal(1, Progress.Instance.wins);
    }

    [Fact]
    public void ASpecialEncounterTakesThePlayersChoiceFromTheDialogue()
    {
        DeerProcess deer = new DeerProcess();
        deer.Start();
        Session.Run("wait 15");
        GameObject popup = GameObject.Find("Popup(Clone)");
        Assert.True(popup.activeSelf);
        string seen = PlayDialogues("leave");

        Assert.Contains("Placeholder: a deer.", seen);
        Assert.DoesNotContain(deer, EventProcess.currentEvents);   // "no": the event ends and hides its popup
        Assert.False(popup.activeSelf);
    }

    [Fact]
    public void ANotificationShowsAndFadesOut()
    {
        NotificationManager.DisplayNotification("NoMedals", "NoMedals_desc", 1f);
        Notification n = UnityEngine.Object.FindObjectOfType<Notification>();
        Assert.Equal("NoMedals", n.Headline.text);
        Session.Run("wait 180");
        Assert.Null(UnityEngine.Object.FindObjectOfType<Notification>());
    }
}
