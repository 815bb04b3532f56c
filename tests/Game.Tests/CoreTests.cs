// The first commit's own helpers as the game uses them: condition strings, deep copies, the XML save
// file, localized labels and the dialogue queue; and the start answering `show` and `quit`.
using System;
using System.Collections.Generic;
using System.IO;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using Xunit;

// The game keeps its managers in statics, as Unity does: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

[Collection("Game")]
public class CoreTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this constructor resets the host's static
    /// state before every one of them.
    /// </summary>
    public CoreTests()
    {
        Host.Reset();
    }

    [Fact]
    public void ExpressionParserEvaluatesConditionStrings()
    {
        var parser = new GameObject("Triggers").AddComponent<ExpressionParser>();
        Assert.True(parser.Parse("true & (false | !false)"));
        // With & taken first, true & false is false, and then false | false is false.
        Assert.False(parser.Parse("true & false | false"));
        Assert.True(parser.Parse("false & false | true"));   // & binds tighter than |
        Assert.False(parser.Parse("(true & false"));         // unbalanced brackets fail
    }

    [Fact]
    public void ObjectCopierMakesADeepCopy()
    {
        // A pistol forged at item level 2 with quality 1, in the argument order that ItemTests
        // reads back.
        var pistol = (Pistol)LootManager.ForgeItem(GuiList.ItemType.weapon, 2, null, GuiList.WeaponType.pistol, GuiList.AmmunitionType.none, 1);
        var copy = ObjectCopier.Clone(pistol);
        Assert.NotSame(pistol, copy);
        Assert.Equal(pistol.minDamage, copy.minDamage);
        // Upgrading only the copy moves its damage range, while the original keeps its own.
        copy.UpgradeLevel(1);
        Assert.NotEqual(pistol.minDamage, copy.minDamage);
        // A GameObject is passed to show that Clone rejects a type it cannot serialize with an
        // ArgumentException.
        Assert.Throws<ArgumentException>(() => ObjectCopier.Clone(new GameObject("not serializable")));
    }

    [Fact]
    public void UILocalizeFillsItsLabelWhenTheLanguageChanges()
    {
        var go = new GameObject("Label");
        var label = go.AddComponent<UILabel>();
        go.AddComponent<UILocalize>().key = "Yes";
        Localization.language = "English";
        // One frame lets the new components start, so the label is filled in English before the
        // language switches.
        Host.Frame();
        var english = label.text;
        // No frame runs after this assignment, so the label has to change as soon as the language
        // is set.
        Localization.language = "German";
        Assert.NotEqual(english, label.text);
        Assert.Equal(Localization.Get("Yes"), label.text);
    }

    [Fact]
    public void DialogueQueuePlaysQueuedConversationsInOrder()
    {
        var go = new GameObject("Dialogue Manager");
        go.AddComponent<DialogueSystemController>();
        var queue = go.AddComponent<DialogueQueue>();
        // A frame runs first so the controller and the queue are set up before anything is queued.
        Host.Frame();
        queue.AddDialogue("DummyNarration", false);
        queue.AddDialogue("Camp_Peaceful", false);
        // The next frame starts the first queued conversation, and the second waits behind it.
        Host.Frame();
        Assert.Equal("DummyNarration", DialogueManager.Instance.LastConversationStarted);
        // Stopping the running conversation lets the following frame start the next one in the
        // queue.
        DialogueManager.Instance.StopConversation();
        Host.Frame();
        Assert.Equal("Camp_Peaceful", DialogueManager.Instance.LastConversationStarted);
    }

    [Fact]
    public void TheStartShowsTheMainMenuAndQuits()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        Console.SetIn(new StringReader("show\nquit\n"));
        // Main reads `show` and `quit` from the replaced input and must return 0. The finally puts
        // a fresh standard output back even if the assertion fails, so later tests write to the
        // console again.
        try { Assert.Equal(0, Program.Main(new string[0])); }
        finally { Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true }); }
        // `show` printed the screen listing, which names the main menu's Start button.
        Assert.Contains("button UI Root/MainMenu/Main/Start", output.ToString());
    }
}
