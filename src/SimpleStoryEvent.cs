using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Read by SimpleStoryManager.GetNextEvents, where every conditional check below must pass before
/// the event becomes a candidate for its day.
/// </summary>
[Serializable]
public class SimpleStoryEvent
{
    /// <summary>
    /// Events with a higher prio wins in overlapping segments
    /// </summary>
    public int priority;
    /// <summary>
    /// SimpleStoryManager lists CampDefense, CampDefenseExecution, CampDefenseExtra and CampEvents
    /// as the values it skips when ZombieManager's noRandomEvents is set.
    /// </summary>
    public DefaultEvent defaultEvent = DefaultEvent.None;
    /// <summary>
    /// Will be shown when unique = False, until checkQuest succeds
    /// </summary>
    public bool unique = false;
    /// <summary>
    /// When set, GetNextEvents adds the event on every day its segment covers, skipping the unique
    /// check and every other condition below.
    /// </summary>
    public bool alwaysTrigger = false;
    /// <summary>
    /// Idenfier for this Event
    /// </summary>
    public string id = string.Empty;

    public Quest questStorage = new Quest();
    public int stateStorage = -1;
    public string[] quest = new string[0];
    /// <summary>
    /// Any listed quest that already has a result or is currently active keeps the event out.
    /// </summary>
    public string[] excludeQuest = new string[0];
    /// <summary>
    /// If set, the event only qualifies while the quest manager's GetQuestResultValue returns true
    /// for this ID.
    /// </summary>
    public string checkQuest = string.Empty;
    public Quest.State questState = Quest.State.Initialized;
    /// <summary>
    /// ID of the combatant who at least has to be in the camp. Other survivors don't matter.
    /// </summary>
    public string survivor = string.Empty;
    /// <summary>
    /// List of IDs of combatants that all have to be in the camp.
    /// </summary>
    public string survivorsPresent = string.Empty;
    /// <summary>
    /// Lists of IDs of combatants that all must not have to be in the camp.
    /// </summary>
    public string survivorsNotPresent = string.Empty;
    /// <summary>
    /// State of the Survivor. Have to match exactly with the current state else the event will not trigger.
    /// </summary>
    public bool survivorIll = false;
    /// <summary>
    /// Dead means current HP at or below zero, ill means CombatantState.Sick and in mood means
    /// CombatantState.Sad. With all three false, the survivor must be alive and in neither state.
    /// </summary>
    public bool survivorDead = false;
    public bool survivorInMood = false;
    /// <summary>
    /// Danger bounds are inclusive and are compared with the party's zombie and punk threat levels.
    /// The defaults 0 and 100 accept any level in that range.
    /// </summary>
    public int minZombieDangerLevel = 0;
    public int maxZombieDangerLevel = 100;
    public int minPunkDangerLevel = 0;
    public int maxPunkDangerLevel = 100;
    public CampEvent eventStorage = new CampEvent() { dummy = true };
    /// <summary>
    /// Parameter for default events
    /// </summary>
    public int additionalParam = 0;
    public int extraStorage = -1;

    public enum DefaultEvent
    {
        None = 0,
        CampDefense = 1,
        Report = 3,
        ResourceReport = 4,
        DefenseReport = 5,
        DeadReport = 6,
        StarvedReport = 7,
        SorrowDialogues = 8,
        FailedQuests = 9,
        Warnings = 10,
        WeaponCraftingQuest = 11,
        ConsequenceQuests = 12,
        CampEvents = 13,
        ArmorCraftingQuest = 14,
        CampDefenseExecution = 15,
        ZombieKillQuest = 16,
        CampDefenseExtra = 17,
        SellItemQuest = 18,
        NextDay = 19,
        PunkKillQuest = 20,
        DayReport = 21,

    }

}

/// <summary>
/// A day window of the story. An event listed here is considered only when the requested date lies
/// between startTime and endTime, both inclusive.
/// </summary>
[Serializable]
public class SimpleStorySegment
{
    /// <summary>
    /// Start Day
    /// </summary>
    public int startTime;
    /// <summary>
    /// End Day
    /// </summary>
    public int endTime;
    /// <summary>
    /// Each entry must match an id among the loaded events, because the manager looks them up by
    /// key with no check.
    /// </summary>
    public string[] events = new string[0];
}

[Serializable]
public class QuestResult
{
    public string questId = String.Empty;
    public string questReason = String.Empty;
    public bool questResult = false;
}

[Serializable]
public class Quest
{
    /// <summary>
    /// XmlSerializer needs a public parameterless constructor; the field initializers give each
    /// array and container an empty value.
    /// </summary>
    public Quest()
    {

    }
    /// <summary>
    /// Matched exactly by GetSubQuest when it searches direct sub-quests.
    /// </summary>
    public string identifier = string.Empty;
    /// <summary>
    /// Copied into the packet by CheckQuest when not empty and the quest is not hidden.
    /// </summary>
    public string title = string.Empty;
    /// <summary>
    /// If the quest is hidden from the player
    /// </summary>
    public bool hidden = false;
    /// <summary>
    /// If the quest will fail when zombies attack
    /// </summary>
    public bool negativeQuest = false;
    /// <summary>
    /// If the quest will check on start, default behavior is true because sub quests doesn't work on time limits 
    /// </summary>
    public bool dontCheckOnStart = false;
    /// <summary>
    /// Key identifying the text of the quest
    /// </summary>
    public string text = string.Empty;
    /// <summary>
    /// Key identifying the story of the quest
    /// </summary>
    public string story = string.Empty;
    public string[] consequences = new string[0];
    /// <summary>
    /// Defines how long this quest may take
    /// </summary>
    public int time = 0;
    /// <summary>
    /// Given to every party member on Complete and, for visible quests, added to the packet's
    /// reward. The three resource rewards below follow the same path.
    /// </summary>
    public int xpReward = 0;
    public int rewardMats = 0;
    public int rewardTools = 0;
    public int rewardFood = 0;
    /// <summary>
    /// Survivor seeking
    /// </summary>
    public string questGiver = string.Empty;
    /// <summary>
    /// Stats that need to be changed to satisfy this quest (Killing Enemies, BE CAREFULLY if to use with crafting)
    /// </summary>
    public Statistic[] statsToCheck = new Statistic[] { };
    /// <summary>
    /// Every Condition has to be true to the accept the quest
    /// </summary>
    public QuestCondition[] startConds = new QuestCondition[] { };
    /// <summary>
    /// Conditions that need to be fulfilled for the quest. (Check before complete)
    /// </summary>
    public QuestCondition[] condsToCheck = new QuestCondition[] { };
    /// <summary>
    /// Random generated quests.
    /// </summary>
    public bool autoQuest = false;
    public bool craftingQuest = false;
    /// <summary>
    /// ID of id Dialog that contains the Briefing
    /// </summary>
    public string briefingDialog = string.Empty;
    /// <summary>
    /// Quest related to a fight
    /// </summary>
    public string trigger = string.Empty;

    public string consequence = string.Empty;

    /// <summary>
    /// Crafting Quest (in combination with a Statistic)
    /// </summary>
    public ItemContainer craftItem = new ItemContainer();

    /// <summary>
    /// Trigger events.
    /// </summary>
    public SDQuestTrigger[] questTrigger = new SDQuestTrigger[] { };

    /// <summary>
    /// Scavenging triggers. Average for every survivors levels
    /// </summary>
    public int gatherMats = 0;
    public int gatherTools = 0;
    public int gatherFood = 0;
    public bool gatherItemQuest = false;

    /// <summary>
    /// Used by GetItemString only when gatherItemQuest is set. The current count comes from the
    /// party's crafting items of gatherItem's type and quality.
    /// </summary>
    public int gatherItemAmount = 0;
    public ItemContainer gatherItem = new ItemContainer();
    public QuestCondition allowCampCondition = new QuestCondition();
    public bool allowCamp = false;
    public string blockCampDialogue = string.Empty;
    /// <summary>
    /// Hides party changes whatever they are. (its up to you to make shure to handle it)
    /// </summary>
    public bool denyPartyChanges = false;
    /// <summary>
    /// This quest will always fail if the one ist failing that is referenced.
    /// </summary>
    public string preQuest = string.Empty;
    /// <summary>
    /// Used to format e.g. Inputstrings in the quest text.
    /// </summary>
    public string[] keywords = new string[] { };

    /// <summary>
    /// Item crafting.
    /// </summary>
    public CompoundList compounds = new CompoundList();
    #region quest progression
    /// <summary>
    /// Not serialised. It is set on each CheckQuest call to the rootQuest argument. A quest that is
    /// its own root becomes ActivationDeclined when a start condition fails, while a sub-quest only
    /// reports false.
    /// </summary>
    [XmlIgnore]
    public Quest root;
    /// <summary>
    /// Holds one State value at a time in this code. CheckQuestTrigger and GetTimeLimit act only
    /// while it is Initialized.
    /// </summary>
    public State state = State.Uninitialized;
    /// <summary>
    /// The outer list holds stages that are checked in order, and a stage is reached only after
    /// every earlier stage has resolved. The inner list holds the alternatives of a stage: the
    /// first one to resolve decides the stage, and if it completed, its siblings are failed.
    /// </summary>
    public List<List<Quest>> subQuests = new List<List<Quest>>();
    /// <summary>
    /// Set to "Time" when the quest fails by expiry. A parent that sees this on a resolved
    /// sub-quest fails as well.
    /// </summary>
    public string reason = string.Empty;
    /// <summary>
    /// Reward
    /// </summary>
    public Reaction[] activateReaction = new Reaction[]{};
    /// <summary>
    /// Executed by Complete and Fail respectively, after the quest's own triggers have fired.
    /// </summary>
    public Reaction[] successReaction = new Reaction[] { };
    public Reaction[] failReaction = new Reaction[] { };
    /// <summary>
    /// GetTodo appends visualValue/counterTarget to open quests when counterTarget is above zero,
    /// with the count in red while it is below the target.
    /// </summary>
    public int counterTarget = 0;
    public int counterValue = 0;
    public int visualValue = 0;
    #endregion
    /// <summary>
    /// The values are distinct bits, but the shown code assigns and compares them one at a time
    /// with ==.
    /// </summary>
    [Flags]
    public enum State { Uninitialized = 0x01, Initialized = 0x02, Completed = 0x04, Failed = 0x08, WillFail = 0x10, WillComplete = 0x20, MasterFail = 0x40, Updated = 0x80, MasterComplete = 0x100, ActivationDeclined = 0x200 };

    /// <summary>
    /// Returns true once the quest is resolved: completed, failed or, for the root, declined. It
    /// returns false while the quest stays open or while a sub-quest's start conditions fail. The
    /// packet carries state, title, text, rewards and the master flags between the recursive calls.
    /// </summary>
    public bool CheckQuest(ref ReturnPacket packet, Quest rootQuest = null, bool checkExpire = false)
    {
        var completeSubIndex = -1; // to negate completed subquests in the cirrent cycle;
        root = rootQuest;
        var totalCompleteNow = true;
        bool timeIsUp = false;
        // Expiry is tested only when the caller asks for it and the quest is running. For example,
        // time 13 expires from day 13 onward.
        if (checkExpire && state == State.Initialized)
        {
            if (time != 0 && ZombieManager.GetInstance().Day >= time)
                timeIsUp = true;
        }
        // Check Init start conditions
        if (state == State.Uninitialized && packet.state != State.Failed)
        {
            foreach (var item in startConds)
            {
                                
                if (!QuestCondition.Check(item, this))
                {
                    // Only the root quest records a decline. For a sub-quest, the false return
                    // leaves the parent's stage open, and the check repeats on the next call.
                    if (root == this)
                    {

                        state = State.ActivationDeclined;
                        packet.SetState(State.ActivationDeclined);
                        return true;
                    }
                    return false;
                }
            }

            // Activation falls through into the rest of the check. A quest with no sub-quests,
            // stats or conditions therefore completes in the same call that starts it.
            Activate();
            if (!hidden)
            {
                packet.SetState(State.Initialized);
            }

        }
        
        if (!String.IsNullOrEmpty(title) && !hidden)
        {
            packet.title = title;
        }
        

        //Update text here so we can write texts after completing quests in the right order
        if (!String.IsNullOrEmpty(text) && !hidden && packet.state != State.Failed && !packet.masterComplete && !packet.masterFail)
        {
            packet.text = GetPolishedTodo();
        }
        

        // Finished quests report resolved without touching the packet's state or rewards again.
        if (state == State.Completed)
            return true;
        if (state == State.Failed)
            return true;

        // WillFail and WillComplete mark a result decided elsewhere. The state is reset to
        // Initialized first because Fail and Complete fire triggers through CheckQuestTrigger,
        // which acts only on Initialized quests.
        if (state == State.WillFail)
        {
            if (state != State.Failed)
            {
                state = State.Initialized;
                Fail();
                if (!hidden)
                    packet.SetState(State.Failed);
            }
            return true;
        }

        if (state == State.WillComplete)
        {
            if (state != State.Completed)
            {
                state = State.Initialized;
                Complete();
                if (!hidden)
                {
                    packet.SetState(State.Completed);
                    // Visible completions add XP to the packet and replace, rather than add to,
                    // its resource reward array with this quest's mats, tools and food.
                    packet.reward += xpReward;
                    packet.ressReward = new int[] { rewardMats, rewardTools, rewardFood };
                }
            }
            return true;
        }

        // A master failure fails this quest at once. It can come from the packet, set by a quest
        // checked earlier in this pass, or from this quest's own state. Setting the packet flag
        // makes every still-open quest checked afterwards fail too.
        if (packet.masterFail || state == State.MasterFail)
        {
            if (state != State.Failed)
            {
                if (state == State.MasterFail)
                    state = State.Initialized;
                Fail();
                packet.masterFail = true;
                if (!hidden)
                    packet.SetState(State.Failed);
            }
            return true;
        }

        // Master completion works the same way, and visible quests also carry their rewards into
        // the packet.
        if (packet.masterComplete || state == State.MasterComplete)
        {
            if (state != State.Completed)
            {
                if (state == State.MasterComplete)
                    state = State.Initialized;
                Complete();
                packet.masterComplete = true;
                if (!hidden)
                {
                    packet.SetState(State.Completed);
                    packet.reward += xpReward;
                    packet.ressReward = new int[] { rewardMats, rewardTools, rewardFood };
                }
            }
            return true;
        }

        // Walks the stages in order, calling packet.SetStarting before every stage after the
        // first.
        for (int i = 0; i < subQuests.Count; i++)
        {
            var completeNow = false;
            
            completeSubIndex = -1;
            if (i != 0)
            {
                packet.SetStarting();
            }
            
            for (int j = 0; j < subQuests[i].Count; j++)
            {
                
                // Sub-quests get the same root and expiry flag, so expiry and the master flags
                // apply through the whole tree.
                if (subQuests[i][j].CheckQuest(ref packet, rootQuest, checkExpire))
                {
                    completeNow = true;
                    completeSubIndex = j;
                    break;
                }
            }

            // An unresolved stage keeps this quest open and stops the walk, so later stages are
            // neither checked nor activated.
            if (!completeNow)
            {
                totalCompleteNow = false;
                break;
            }
            else if (packet.state == State.Completed)
            {
                // When the packet reports completion after the stage resolved, the stage's other
                // alternatives that have not failed are failed, which fires their fail triggers
                // and reactions.
                for (int j = 0; j < subQuests[i].Count; j++)
                {
                    if (j != completeSubIndex)
                    {
                        if (subQuests[i][j].state != State.Failed)
                            subQuests[i][j].Fail();
                    }
                }
            }
            
            // A master result from a sub-quest ends the walk, and the checks below then apply it
            // to this quest.
            if (packet.masterComplete || packet.masterFail)
                break;

            // A sub-quest that failed by expiry makes this quest expire too, even if later stages
            // exist.
            if (subQuests[i][completeSubIndex].reason == "Time")
            {
                timeIsUp = true;
                totalCompleteNow = false;
                break;
            }

        }

        // Checked again here because a sub-quest may have set a master flag during the walk.
        if (packet.masterFail || state == State.MasterFail)
        {
            if (state != State.Failed)
            {
                Fail();
                packet.masterFail = true;
                if (!hidden)
                    packet.SetState(State.Failed);
            }
            return true;
        }

        if (packet.masterComplete || state == State.MasterComplete)
        {
            if (state != State.Completed)
            {
                Complete();
                packet.masterComplete = true;
                if (!hidden)
                {
                    packet.SetState(State.Completed);
                    packet.reward += xpReward;
                    packet.ressReward = new int[] { rewardMats, rewardTools, rewardFood };
                }
            }
            return true;
        }

        //check stats
        foreach (var item in statsToCheck)
        {
            // Activate raised each target by the stat's value at activation. With 5 required and
            // 12 recorded at that point, the target here is 17.
            if (Stats.GetLocalStat(item.StatToInc) < item.value)
            {
                totalCompleteNow = false;
                break;
            }
        }

        // Every completion condition must hold as well; a single failure keeps the quest open.
        foreach (var item in condsToCheck)
        {
            if (!QuestCondition.Check(item, this))
            {
                totalCompleteNow = false;
                break;
            }
        }


        // Completion wins over expiry when both apply in the same call.
        if (totalCompleteNow && state != State.Completed)
        {
            Complete();

            if (!hidden)
            {
                packet.SetState(State.Completed);
                packet.reward += xpReward;
                packet.ressReward = new int[] { rewardMats, rewardTools, rewardFood };
            }

            return true;
        }

        else if (timeIsUp)
        {
            // A reason that is already set is kept.
            if (String.IsNullOrEmpty(reason))
                reason = "Time";
            // In each stage, initialized alternatives are failed from the first onward, stopping
            // at the first one in any other state.
            for (int i = 0; i < subQuests.Count; i++)
            {
                for (int j = 0; j < subQuests[i].Count; j++)
                {
                    if (subQuests[i][j].state == State.Initialized)
                    {
                        subQuests[i][j].Fail();
                    }
                    else break;
                }
            }
            Fail();
            if (!hidden)
            {
                packet.SetState(State.Failed);
            }
            return true;
        }

        
        // The quest is still open: stages, stats or conditions remain and its time has not run
        // out.
        return false;
    }

    /// <summary>
    /// Acts only while Initialized. Every trigger and every sub-quest is visited even after one
    /// matches. The result is true if any trigger fired in this quest or below it.
    /// </summary>
    public bool CheckQuestTrigger(SDQuestTrigger.TriggerEvent pEvent, object[] args)
    {
        bool returnValue = false;
        if (state == State.Initialized)
        {
            foreach (var trigger in questTrigger)
            {
                if (trigger.Trigger(pEvent, args, this))
                    returnValue = true;
            }
            foreach (var list in subQuests)
            {
                foreach (var subq in list)
                {
                    if (subq.CheckQuestTrigger(pEvent, args))
                        returnValue = true;
                }
            }
        }
        return returnValue;
    }

    /// <summary>
    /// The state must become Initialized before the OnStart triggers fire, because
    /// CheckQuestTrigger ignores other states. Stat targets and the time limit are rebased here, so
    /// a second Activate would shift them again.
    /// </summary>
    public void Activate()
    {
        state = State.Initialized;
        for (int i = 0; i < statsToCheck.Length; i++)
        {
            statsToCheck[i] = new Statistic(statsToCheck[i].StatToInc, statsToCheck[i].value + Stats.GetStat(statsToCheck[i].StatToInc), statsToCheck[i].Check);
        }

        if (time != 0)
        {
            time = time + ZombieManager.GetInstance().Day;
        }

        foreach (var item in activateReaction)
        {
            item.Execute(this);
        }
        CheckQuestTrigger(SDQuestTrigger.TriggerEvent.OnStart, new object[]{});
    }

    /// <summary>
    /// Pays rewards to the whole party and updates the Book, then fires the OnComplete and OnEnd
    /// triggers and runs the success reactions. Completed is set last, so the triggers run in the
    /// previous state, which must be Initialized for them to fire.
    /// </summary>
    public void Complete()
    {
        ZombieManager.GetInstance().partyManager.GiveXpToAll(xpReward, -1);
        ZombieManager.GetInstance().partyManager.UpdateRessource(Ressource.Mats, rewardMats, false);
        ZombieManager.GetInstance().partyManager.UpdateRessource(Ressource.Tools, rewardTools, false);
        ZombieManager.GetInstance().partyManager.UpdateRessource(Ressource.Food, rewardFood, false);
        Book.UpdateData();
        CheckQuestTrigger(SDQuestTrigger.TriggerEvent.OnComplete, new object[] { });
        CheckQuestTrigger(SDQuestTrigger.TriggerEvent.OnEnd, new object[] { });
        foreach (var item in successReaction)
        {
            item.Execute(this);
        }
        state = State.Completed;
    }

    /// <summary>
    /// Fires OnFail, then OnEnd, then the fail reactions before setting Failed, for the same reason
    /// as Complete. No rewards are paid.
    /// </summary>
    public void Fail()
    {
        CheckQuestTrigger(SDQuestTrigger.TriggerEvent.OnFail, new object[] { });
        CheckQuestTrigger(SDQuestTrigger.TriggerEvent.OnEnd, new object[] { });
        foreach (var item in failReaction)
        {
            item.Execute(this);
        }
        state = State.Failed;
    }

    /// <summary>
    /// Searches only direct sub-quests across all stages and returns the first match, or null.
    /// Deeper levels are not searched.
    /// </summary>
    public Quest GetSubQuest(string id)
    {
        foreach (var list in subQuests)
        {
            for (int i = 0; i < list.Count; i++)
			{
			    if(list[i].identifier == id)
                    return list[i];
			}
        }
        return null;
    }

    /// <summary>
    /// Two spaces per level, so 2 gives four spaces.
    /// </summary>
    private string IndentString(int j)
    {
        string s = string.Empty;
        for (int i = 0; i < j; i++)
        {
            s += "  ";
        }
        return s;
    }

    public string GetTodoTree(string prev, int indent = 0)
    {
        string s = prev;
        s=s.Insert(0,"[000000]");

        GetTodo(ref s, indent);

        s = s.Insert(s.Length, "[-]");
        return s;
    }

    /// <summary>
    /// Short single-line form that CheckQuest uses for the packet text. Placeholder tokens are
    /// removed rather than filled, and each [KeywordN] is replaced by the localized keyword at
    /// index N.
    /// </summary>
    public string GetPolishedTodo()
    {
        string s = "[000000]";
        s += Localization.Get(text);
        if (s.Contains("[Compounds]"))
        {
            s = s.Replace("[Compounds]", String.Empty);
        }
        if (s.Contains("[Resources]"))
        {
            s = s.Replace("[Resources]", String.Empty);
        }
        if (s.Contains("[Item]"))
        {
            s = s.Replace("[Item]", String.Empty);
        }
        for (int i = 0; i < keywords.Length; i++)
        {
            s = s.Replace("[Keyword" + i + "]", Localization.Get(keywords[i]));
        }
        s += "[-]";
        return s;
    }

    /// <summary>
    /// Appends one line per visible, started quest in the tree, depth first. Hidden or
    /// uninitialized quests add nothing and hide their whole subtree. Always returns true.
    /// </summary>
    private bool GetTodo(ref string s, int indent)
    {
        int subIndent = indent;
        if (!hidden && state != State.Uninitialized)
        {
            if (!String.IsNullOrEmpty(text))
            {
                s += IndentString(indent);
                // Completed quests start with a backslash marker and open ones with a dash.
                if (state == State.Completed)
                {
                    s += "\\ ";
                }
                else
                {
                    s += "-  ";
                }

                var sText = Localization.Get(text);

                // Placeholders are filled with live counts while the quest is open and removed
                // once it is completed.
                if (sText.Contains("[Compounds]"))
                {
                    if (state != State.Completed)
                    {
                        sText = sText.Replace("[Compounds]", GetCompoundString());
                    }
                    else
                    {
                        sText = sText.Replace("[Compounds]", String.Empty);
                    }
                }
                if (sText.Contains("[Resources]"))
                {
                    if (state != State.Completed)
                    {
                        sText = sText.Replace("[Resources]", GetResourceString());
                    }
                    else
                    {
                        sText = sText.Replace("[Resources]", String.Empty);
                    }
                }

                if (sText.Contains("[Item]"))
                {
                    if (state != State.Completed)
                    {
                        sText = sText.Replace("[Item]", GetItemString());
                    }
                    else
                    {
                        sText = sText.Replace("[Item]", String.Empty);
                    }
                }

                for (int i = 0; i < keywords.Length; i++)
                {
                    sText = sText.Replace("[Keyword" + i + "]", Localization.Get(keywords[i]));
                }

                s += sText;
                // With 2 of 5 this gives " [FF0000]2[000000]/5", while 5 of 5 gives " 5/5".
                if (counterTarget > 0 && state != State.Completed)
                {
                    if (visualValue < counterTarget)
                        s += " [FF0000]" + visualValue.ToString() + "[000000]/"+counterTarget.ToString();
                    else
                        s += " " + visualValue.ToString() + "/" + counterTarget.ToString();
                }

                s += "\n";

                // Sub-quests indent one level deeper only when this quest wrote its own line;
                // without text they stay at this level.
                subIndent++;
            }

            foreach (var list in subQuests)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    list[i].GetTodo(ref s, subIndent);
                }
            }
        }
        return true;
    }



    /// <summary>
    /// Builds "(Name: have/need ...)" for each compound resource and piece, showing the current
    /// amount in red when it is short. The last character, the trailing space, is trimmed before
    /// the closing parenthesis. With no entries, the trim removes the opening parenthesis and only
    /// ")" remains.
    /// </summary>
    public string GetCompoundString()
    {
        var bevor = "(";
        foreach (var item in compounds.resources)
        {
            if (ZombieManager.GetInstance().partyManager.GetRessource(item.ress) < item.value)
                bevor += "[000000]" + Localization.Get(item.ress.ToString()) + ": [ff0000]" + ZombieManager.GetInstance().partyManager.GetRessource(item.ress).ToString() + "[000000]/" + item.value + " ";
            else
                bevor += "[000000]" + Localization.Get(item.ress.ToString()) + ": " + ZombieManager.GetInstance().partyManager.GetRessource(item.ress).ToString() + "/" + item.value + " ";
        }
        foreach (var item in compounds.pieces)
        {
            if (ZombieManager.GetInstance().partyManager.CountCraftingItems(item.piece.mItemType, item.piece.GetQuality()) < item.amount)
                bevor += "[000000]" + item.piece.GetName() + ": [ff0000]" + ZombieManager.GetInstance().partyManager.CountCraftingItems(item.piece.mItemType, item.piece.GetQuality()).ToString() + "[000000]/" + item.amount + " ";
            else
                bevor += "[000000]" + item.piece.GetName() + ": " + ZombieManager.GetInstance().partyManager.CountCraftingItems(item.piece.mItemType, item.piece.GetQuality()).ToString() + "/" + item.amount + " ";
        }
        bevor = bevor.Substring(0, bevor.Length - 1);
        bevor += ")";
        return bevor;
    }

    /// <summary>
    /// Same layout for each gather target above zero, compared with the party's current stock.
    /// </summary>
    public string GetResourceString()
    {
        var bevor = "(";
        if (gatherMats > 0)
        {
            if (ZombieManager.GetInstance().partyManager.GetRessource(Ressource.Mats) < gatherMats)
                bevor += "[000000]" + Localization.Get(Ressource.Mats.ToString()) + ": [ff0000]" + ZombieManager.GetInstance().partyManager.GetRessource(Ressource.Mats).ToString() + "[000000]/" + gatherMats + " ";
            else
                bevor += "[000000]" + Localization.Get(Ressource.Mats.ToString()) + ": " + ZombieManager.GetInstance().partyManager.GetRessource(Ressource.Mats).ToString() + "[000000]/" + gatherMats + " ";
        }
        if (gatherTools > 0)
        {
            if (ZombieManager.GetInstance().partyManager.GetRessource(Ressource.Tools) < gatherTools)
                bevor += "[000000]" + Localization.Get(Ressource.Tools.ToString()) + ": [ff0000]" + ZombieManager.GetInstance().partyManager.GetRessource(Ressource.Tools).ToString() + "[000000]/" + gatherTools + " ";
            else
                bevor += "[000000]" + Localization.Get(Ressource.Tools.ToString()) + ": " + ZombieManager.GetInstance().partyManager.GetRessource(Ressource.Tools).ToString() + "[000000]/" + gatherTools + " ";
        }
        if (gatherFood > 0)
        {
            if (ZombieManager.GetInstance().partyManager.GetRessource(Ressource.Food) < gatherFood)
                bevor += "[000000]" + Localization.Get(Ressource.Food.ToString()) + ": [ff0000]" + ZombieManager.GetInstance().partyManager.GetRessource(Ressource.Food).ToString() + "[000000]/" + gatherFood + " ";
            else
                bevor += "[000000]" + Localization.Get(Ressource.Food.ToString()) + ": " + ZombieManager.GetInstance().partyManager.GetRessource(Ressource.Food).ToString() + "[000000]/" + gatherFood + " ";
        }
        bevor = bevor.Substring(0, bevor.Length - 1);
        bevor += ")";
        return bevor;
    }

    /// <summary>
    /// Same layout for the single gather item, which is listed only when gatherItemQuest is set.
    /// </summary>
    public string GetItemString()
    {
        var bevor = "(";
        if (gatherItemQuest)
        {
            var curr = ZombieManager.GetInstance().partyManager.CountCraftingItems(gatherItem.type, gatherItem.quality);

            if (curr < gatherItemAmount)
                bevor += "[000000]" + gatherItem.GetItemName() + ": [ff0000]" + curr + "[000000]/" + gatherItemAmount + " ";
            else
                bevor += "[000000]" + gatherItem.GetItemName() + ": " + curr + "[000000]/" + gatherItemAmount + " ";
        }
        

        bevor = bevor.Substring(0, bevor.Length - 1);
        bevor += ")";
        return bevor;
    }

    /// <summary>
    /// Returns -1 unless Initialized. Otherwise the result starts at input, is replaced by this
    /// quest's absolute time if one is set, and then by each initialized sub-quest's result in
    /// stage order, so the last limit found wins. For example, a parent at 20 with one sub-quest at
    /// 15 gives 15, while a sub-quest with no time passes the current value back unchanged.
    /// </summary>
    public int GetTimeLimit(int input = 0)
    {
        if (state != State.Initialized)
            return -1;
        var current = input;
        if (time != 0)
            current = time;
        foreach (var list in subQuests)
        {
            for (int i = 0; i < list.Count; i++)
            {
                var ret = list[i].GetTimeLimit(current);
                if (ret != -1) current = ret;
            }
        }
        return current;
    }

    /// <summary>
    /// Packs the quest's mats, tools and food rewards in the order the array overload expects.
    /// </summary>
    public static string CreateRessRewardString(Quest q)
    {
        var input = new int[] { q.rewardMats, q.rewardTools, q.rewardFood };
        return CreateRessRewardString(input);
    }

    /// <summary>
    /// Lists each positive amount with the localized name keyed by the resource name plus
    /// "_Reward", separated by commas; entries beyond the third are ignored. For example, {5, 0, 2}
    /// gives the mats and food entries with one comma between them, and all zeros give an empty
    /// string.
    /// </summary>
    public static string CreateRessRewardString(int[] pRew)
    {
        var ressIdent = new Ressource[] { Ressource.Mats, Ressource.Tools, Ressource.Food };
        var retVal = string.Empty;
        bool ignoreComma = true;
        for (int i = 0; i < pRew.Length && i < ressIdent.Length; i++)
        {
            if (pRew[i] > 0)
            {
                if (!ignoreComma)
                    retVal += ", ";
                retVal += pRew[i] + " " + Localization.Get(ressIdent[i].ToString() + "_Reward");
                ignoreComma = false;
            }
        }
        return retVal;
    }
}

/// <summary>
/// The enum selects the check, and the parameter arrays hold its numbers and strings in the slots
/// named by each member's summary.
/// </summary>
[Serializable]
public class TriggerCondition
{
    public enum Condition
    {
        /// <summary>
		/// ExtraInt1 = NumberOfPersonAtFullhealth, ExtraInt2 = NumberOfPersonInParty
		/// </summary>
		CombatantAHpFull,

        ///<summary>
        ///paraInt1 = N,
        ///paraInt2 = % or # (true = percent; false = number)
        /// paraString1 = CombatantID
        /// </summary>
        CombatantAHpMinN,

        ///<summary>
        ///paraInt1 = N
        /// paraString1 = CombatantID
        /// </summary>
        CombatantAHasExactLevelN,

        ///<summary>
        ///paraInt1 = N
        /// paraString1 = CombatantID
        /// </summary>
        CombatantAHasMinLevelN,

        ///<summary>
        /// paraInt1 = N;
        /// paraString1 = ItemID;
        /// </summary>
        ItemAExactNTimesInInventar,

        ///<summary>
        /// paraInt1 = N;
        /// paraString1 = ItemID;
        /// </summary>
        ItemAMinNTimesInIventar,

        ///<summary>
        /// paraInt1 = N;
        /// paraString1 = ItemID;
        /// </summary>
        ItemAExactNTimesFound,

        ///<summary>
        /// paraInt1 = N;
        /// paraString1 = ItemID;
        /// </summary>
        ItemAMinNTimesFound,

        ///<summary>
        /// paraInt1 = N;
        /// paraString1 = SkillID;
        /// </summary>
        SkillAUsedExactNTimes,

        ///<summary>
        /// paraInt1 = N;
        /// paraString1 = SkillID;
        /// </summary>
        SkillAUsedMinNTimes,

        /// <summary>
        /// paraString1 = EnemyID;
        /// </summary>
        EnemyAExactNTimesKilled,

        ///<summary>
        /// paraInt1 = N;
        /// paraString1 = EnemyID;
        /// </summary>
        EnemyAMinNTimesKilled,

        ///<summary>
        /// paraString1 = DungeonID;
        /// </summary>
        InDungeonA,

        ///<summary>
        ///  paraString1 = LevelID
        /// </summary>
        InLevelA,

        ///<summary>
        /// paraInt1 = N;
        /// </summary>
        ExactNPersonsInParty,

        ///<summary>
        /// paraInt1 = N;
        /// </summary>
        MinNPersonsInParty,

        ///<summary>
        /// paraString1 = PersondID;
        /// </summary>
        PersonAIsInParty,

        ///<summary>
        ///paraInt1 = N,
        /// paraString1 = RessName;
        /// </summary>
        HavingExactNOfRescourceA,

        ///<summary>
        /// paraInt1 = N,
        ///paraString1 = RessName;
        /// </summary>
        HavingMinNOfRescourceA,

        ///<summary>
        ///param1 = VariableID
        ///param2 = N
        /// </summary>
        VariableAIsExactN,

        ///<summary>
        /// param1 = VariableID,
        /// param2 = N,
        /// </summary>
        VairableAIsMinN

    }

    public Condition condition;
    public int[] paraInts;
    public string[] paraStrings;
}

/// <summary>
/// Same shape as TriggerCondition, but selecting an effect instead of a check.
/// </summary>
[Serializable]
public class TriggerEffect
{
    public TriggerEffect()
    {
    }

    public enum Effect
    {

        ///<summary>
        ///ExtraString1 = CombatantID
        /// paraInt1 = N;
        /// </summary>
        HealCombatantByNHp,

        ///<summary>
        ///ExtraInt1 = N
        /// </summary>
        HealPartyByNHp,

        ///<summary>
        /// paraString1 = EventID
        /// </summary>
        ActivateEventA,

        ///<summary>
        ///paraString1 = VariableID
        /// paraInt1 = N
        /// </summary>
        SetVariableAToN,

        ///<summary>
        ///paraString1 = VariableID
        /// paraInt1 = N
        /// </summary>
        IncreaseVariableAByN,

        ///<summary>
        ///paraString1 = VariableID
        /// paraInt1 = N
        /// </summary>
        DecreaseVariableAByN,

        ///<summary>
        /// paraString1 = TextID
        /// </summary>
        StartDialogA,

        ///<summary>
        /// paraString1 = CombatID
        /// </summary>
        StartCombatA,

        ///<summary>
        ///paraInt1 = N
        /// paraString1 = ItemID
        /// </summary>
        GiveItemANtimes,

        ///<summary>
        ///paraInt1 = N
        /// paraString1 = CombatantID
        /// </summary>
        GiveCombatantANTalentPoints,

        ///<summary>
        ///paraInt1 = N
        /// paraString1 = CombatantID
        /// </summary>
        GiveCombatantANXp,

        ///<summary>
        /// paraInt1 = N
        /// </summary>
        GiveSurvivorsNXp,

    }

    public Effect effect;
    public int[] paraInts;
    public string[] paraStrings;
}
