/*
 * Tracks quest progress for a game session. Quest templates are copied from Quests.questList into
 * rawList, and activating one clones it to the front of activeList. Trigger events and quest
 * checks each go into a queue guarded by a busy flag, so a nested call only appends work that the
 * running loop then drains. A completed quest leaves activeList, gets a QuestResult record and may
 * start its consequence quests, which re-enter activation while a check is already running. Only
 * the active quests and results are XML-serialized, and the other methods answer rule queries such
 * as camping, party changes and quest state.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;

[System.Serializable]
public class QuestManager
{
    //needed for active quest handling
    private List<Quest> rawList;
    /// <summary>
    /// Holds the live quest clones, newest or most recently updated at index 0. That order decides
    /// which quest answers IsCampAllowed first.
    /// </summary>
    private List<Quest> activeList;
    [XmlArray("ActiveQuests"), XmlArrayItem("QuestEntry")]
    public List<Quest> ActiveList
    {
        get { return activeList; }
    }
    //this list return completed and failed quests
    private List<QuestResult> resultList;
    [XmlArray("QuestResults"), XmlArrayItem("ResultEntry")]
    public List<QuestResult> ResultList
    {
        get { return resultList; }
    }
    //trigger lists
    [XmlIgnore]
    List<QuestTriggerCheckEntry> triggerCheckList;
    [XmlIgnore]
    bool checkingTriggers;
    [XmlIgnore]
    int triggerListMemory;

    [XmlIgnore]
    bool checkingQuests;
    [XmlIgnore]
    List<Quest> questCheckList;

    public QuestManager()
    {
        rawList = new List<Quest>();
        // Copies the template references into a new list, so removing from rawList would not touch
        // Quests.questList.
        rawList.AddRange(Quests.questList);
        activeList = new List<Quest>();
        resultList = new List<QuestResult>();

        triggerCheckList = new List<QuestTriggerCheckEntry>();
        checkingTriggers = false;
        triggerListMemory = 0;

        checkingQuests = false;
        questCheckList = new List<Quest>();
    }
    public void DebugQuestList()
    {
        Debug.Log("ACTIVE QUESTS");
        foreach (Quest q in activeList)
        {
            Debug.Log(q.identifier);
        }
    }
    /// <summary>
    /// The optional preQuest is the id of the quest that caused this start. CheckSingleQuest passes
    /// the finished quest's identifier here for its consequences.
    /// </summary>
    public void StartQuest(string pQuest, string preQuest = "")
    {
        Quest questPre = GetQuestById(pQuest);
        if (questPre != null)
        {
            Quest q = this.ActivateQuest(questPre, preQuest);
        }
        else
        {
            Debug.LogError("Quest: " + pQuest + " not found!");
        }
    }
    /// <summary>
    /// Starts each id in turn without a preQuest. An unknown id is logged and skipped, and the rest
    /// still start.
    /// </summary>
    public void StartQuest(string[] pQuest)
    {
        foreach (string s in pQuest)
        {
            Quest questPre = GetQuestById(s);
            if (questPre != null)
            {
                Quest q = this.ActivateQuest(questPre);
            }
            else
            {
                Debug.LogError("Quest: " + s + " not found!");
            }
        }
    }
    /// <summary>
    /// Returns the first template with this id, not the active clone. Use GetActiveQuestById for
    /// the running copy.
    /// </summary>
    public Quest GetQuestById(string id)
    {
        foreach (Quest q in rawList)
        {
            if (q.identifier == id)
            {
                return q;
            }
        }
        return null;
    }
    public Quest GetActiveQuestById(string id)
    {
        foreach (Quest q in activeList)
        {
            if (q.identifier == id)
            {
                return q;
            }
        }
        return null;
    }
    public Quest ActivateQuest(Quest q, string preQuest = "")
    {
        bool allow = true;
        //check if it has been active before (then no duplicates!!!)
        foreach (QuestResult qr in ResultList)
        {
            if (qr.questId == q.identifier && !q.autoQuest)
            {
                allow = false;
                break;
            }
        }
        if (allow)
        {
            //check if it is already in the active list
            foreach (Quest quest in ActiveList)
            {
                if (quest.identifier == q.identifier)
                {
                    allow = false;
                    break;
                }
            }
        }

        if (allow)
        {
            // Clones the template so that the state changes during play never alter the shared
            // template in rawList.
            Quest q2 = ObjectCopier.Clone(q);
            activeList.Insert(0, q2);

            if (q2.craftingQuest)
            {
                q2.compounds = Job.Instance.GetCompoundList(q2.craftItem);
            }

            q2.preQuest = preQuest;
            // Every sub-quest gets the same preQuest, and crafting sub-quests get their compound
            // lists, just like the parent above.
            for (int i = 0; i < q2.subQuests.Count; i ++)
            {
                for(int j = 0; j < q2.subQuests[i].Count; j ++)
                {
                    q2.subQuests[i][j].preQuest = preQuest;
                    if(q2.subQuests[i][j].craftingQuest)
                    {
                        q2.subQuests[i][j].compounds = Job.Instance.GetCompoundList(q2.subQuests[i][j].craftItem);
                    }
                }
            }
            // Passes a null trigger, which becomes the empty string, so the new quest is checked
            // at once only if its own trigger is empty. If a check loop is already running, it is
            // only queued.
            if (!q2.dontCheckOnStart)
            {
                CheckSomeQuests(new Quest[] { q2 }, null, false);
            }
            return q2;
        }
        // Returns null when the quest was refused because it was already active or already has a
        // result.
        return null;
    }
    public void CheckQuestTrigger(SDQuestTrigger.TriggerEvent pEvent, object[] args = null, bool checkAfterwards = false)
    {
        // Trigger events are dropped entirely once the game is over, and nothing is queued.
        if (ZombieManager.GetInstance().IsGameOver)
        {
            return;
        }
        if(!triggerCheckList.Contains(new QuestTriggerCheckEntry(pEvent, args)))
        {
            triggerCheckList.Add(new QuestTriggerCheckEntry(pEvent, args));
        }
        //if already checking - let this process check all the rest!!!
        //this avoids reentrance errors (checking inside of checking)
        if(!checkingTriggers)
        {
            CheckQuestTriggerInternal();
        }
    }
    void CheckQuestTriggerInternal()
    {
        checkingTriggers = true;
        int i = 0;
        // Takes the last entry each time, so the queue drains newest first. Removing by the saved
        // index stays correct because nested calls only append behind it.
        while(triggerCheckList.Count > 0)
        {
            i = triggerCheckList.Count - 1;
            CheckSingleTrigger(triggerCheckList[i].trigger, triggerCheckList[i].args);
            triggerCheckList.RemoveAt(i);
        }

        triggerListMemory = triggerCheckList.Count;

        // After every queued trigger is delivered, all active quests with an empty trigger are
        // checked once.
        CheckAll();

        checkingTriggers = false;
    }
    /// <summary>
    /// Gives the event to each active quest's own CheckQuestTrigger and lets the quest react to it.
    /// </summary>
    void CheckSingleTrigger(SDQuestTrigger.TriggerEvent pEvent, object[] args = null)
    {
        bool eventCheckResult;
        List<Quest> affectedQuests = new List<Quest>();

        for (int i = 0; i < activeList.Count; i++)
        {
            Quest quest = activeList[i];
            eventCheckResult = quest.CheckQuestTrigger(pEvent, args);
            if (eventCheckResult)
            {
                affectedQuests.Add(quest);
            }
        }
    }
    public void CheckAll(string trigger = null, bool checkExpire = false)
    {
        if (ZombieManager.GetInstance().IsGameOver)
        {
            return;
        }
        // Copies activeList to an array first, because completing or promoting quests changes
        // activeList during the check. For example, CheckAll() checks only quests whose trigger is
        // empty, CheckAll("X") checks those with trigger "X", and CheckAll("[all]") checks every
        // active quest.
        CheckSomeQuests(activeList.ToArray(), trigger, checkExpire);
    }
    //we need to defeer each check
    //if we check a quest it might activate a new one
    //we should not alter the active list while iterating over it ...
    void CheckSomeQuests(Quest[] quests, string trigger = null, bool checkExpire = false)
    {
        if(trigger == null)
        {
            trigger = string.Empty;
        }
        foreach (Quest q in quests)
        {
            // A quest matches when its trigger equals the requested one, and the special value
            // "[all]" matches every quest.
            if (q.trigger == trigger || trigger == "[all]")
            {
                if(!questCheckList.Contains(q))
                {
                    questCheckList.Add(q);
                }
            }
        }
        // When a loop is already running, the quests are only queued and this call's checkExpire
        // is ignored. The running loop keeps its own value.
        if(!checkingQuests)
        {
            CheckQuestsInternal(checkExpire);
        }
    }
    void CheckQuestsInternal(bool checkExpire = false)
    {
        checkingQuests = true;
        int i = 0;
        // Newest first: if checking quest A completes it and starts quest B, B is appended after
        // A. RemoveAt(i) then removes A, and the next pass picks B.
        while (questCheckList.Count > 0)
        {
            i = questCheckList.Count - 1;
            CheckSingleQuest(questCheckList[i], checkExpire);
            questCheckList.RemoveAt(i);
        }
        checkingQuests = false;
    }
    void CheckSingleQuest(Quest q, bool checkExpire = false)
    {
        ReturnPacket rp = new ReturnPacket();
        // CheckQuest reports completion through its return value. It fills rp with the final state
        // and with the master fail, master complete and update flags used below.
        bool complete = q.CheckQuest(ref rp, q, checkExpire);
        if (complete)
        {
            //update success
            activeList.Remove(q);
            QuestResult qr = new QuestResult();
            qr.questId = q.identifier;
            qr.questReason = q.reason;
            //check if any subs have a special reason
            bool foundSubReason = false;
            // The first sub-quest with a non-empty reason, in list order, replaces the quest's own
            // reason. Both loops stop as soon as one is found.
            for (int i = 0; i < q.subQuests.Count; i++)
            {
                for (int j = 0; j < q.subQuests[i].Count; j++)
                {
                    if (!string.IsNullOrEmpty(q.subQuests[i][j].reason))
                    {
                        qr.questReason = q.subQuests[i][j].reason;
                        foundSubReason = true;
                    }
                    if (foundSubReason)
                    {
                        break;
                    }
                }
                if (foundSubReason)
                {
                    break;
                }
            }

            qr.questResult = true;
            // A quest counts as successful unless its state is Failed or the master fail flag is
            // set.
            if (rp.state == Quest.State.Failed || rp.masterFail)
            {
                qr.questResult = false;
            }
            //and add to temp questlist...
            if (!q.autoQuest && rp.state != Quest.State.ActivationDeclined)
            {
                AddQuestResult(qr);
            }

            //well..... only if it was completed
            if (rp.state == Quest.State.Completed || rp.masterComplete)
            {
                Stats.IncreaseStat(new Statistic(Parameter.Completed_Quests, 1), false);
            }
        }
        else if (rp.IsUpdate())
        {
            //this should move the quest from deep in the active list to the top!...
            activeList.Remove(q);
            activeList.Insert(0, q);
        }
        // Notify runs for every outcome, including quests that neither finished nor updated.
        rp.Notify();
       
        // Consequences start after the finished quest has left activeList, with its id passed as
        // preQuest. Because checkingQuests is still set, each new quest only joins the queue, and
        // the loop above checks it before returning.
        if(complete && rp.state != Quest.State.ActivationDeclined)
        {
            foreach(string s in q.consequences)
            {
                if(!string.IsNullOrEmpty(s))
                {
                    StartQuest(s, q.identifier);
                }
            }
        }
    }
    /// <summary>
    /// For an existing id only the success flag is overwritten. The stored reason stays the one
    /// recorded first.
    /// </summary>
    void AddQuestResult(QuestResult pQr)
    {
        foreach (QuestResult tmp in resultList)
        {
            if (tmp.questId == pQr.questId)
            {
                tmp.questResult = pQr.questResult;
                return;
            }
        }

        resultList.Add(pQr);
    }
    public QuestResult GetQuestResult(string id)
    {
        foreach (QuestResult qr in resultList)
        {
            if (qr.questId == id)
            {
                return qr;
            }
        }

        return null;
    }
    /// <summary>
    /// Returns false for an unknown id, the same value as for a failed quest. Use GetQuestResult to
    /// tell the two apart.
    /// </summary>
    public bool GetQuestResultValue(string id)
    {
        foreach (QuestResult qr in resultList)
        {
            if (qr.questId == id)
            {
                return qr.questResult;
            }
        }

        return false;
    }
    /// <summary>
    /// Returns an empty string when no result exists for the id.
    /// </summary>
    public string GetQuestResultReason(string id)
    {
        foreach (QuestResult qr in resultList)
        {
            if (qr.questId == id)
            {
                return qr.questReason;
            }
        }

        return string.Empty;
    }
    //just workaround method to fix errors that occured with patch 0.71
    //this is required because we cannot easily update saves because we are not using ids to identify elements
    //and adding or removing elements in the middle can mess up everything
    public void UpdateQuestDatabase()
    {
        // Each block finds one quest by identifier in activeList and edits that live clone in
        // place. This block drops one quest and starts another, which ActivateQuest still refuses
        // if that quest is active or already has a result.
        Quest tmpQuest = activeList.Find(n => n.identifier == "Auto_Dungeon_Dialogues");
        if (tmpQuest != null)
        {
            activeList.Remove(tmpQuest);
            this.StartQuest("Quest_D20", string.Empty);
        }

        tmpQuest = null;
        tmpQuest = activeList.Find(n => n.identifier == "Quest_Trish");
        if (tmpQuest != null)
        {
            // A fail reaction is added only when the quest has none, so running this method
            // repeatedly does not stack reactions.
            if (tmpQuest.failReaction == null || tmpQuest.failReaction.Length == 0)
            {
                tmpQuest.failReaction = new Reaction[1] { new Reaction(Reaction.Type.EndGame, new string[1] { "3" }) };
            }
        }

        tmpQuest = null;
        tmpQuest = activeList.Find(n => n.identifier == "Quest_Lydia_1");
        if (tmpQuest != null)
        {
            // Walks the quest's CombatantDied triggers whose first argument matches, and rewrites
            // the first argument of matching ActivateQuest reactions to the new quest id. Entries
            // already rewritten no longer match, so a second run changes nothing.
            for (int i = 0; i < tmpQuest.questTrigger.Length; i++)
            {
                if (tmpQuest.questTrigger[i].triggerEvent == SDQuestTrigger.TriggerEvent.CombatantDied)
                {
                    if (tmpQuest.questTrigger[i].args[0] == "Hank")
                    {
                        for (int j = 0; j < tmpQuest.questTrigger[i].reactions.Length; j++)
                        {
                            if (tmpQuest.questTrigger[i].reactions[j].type == Reaction.Type.ActivateQuest)
                            {
                                if (tmpQuest.questTrigger[i].reactions[j].args[0] == "Quest_Lydia_Hank_Fail")
                                {
                                    tmpQuest.questTrigger[i].reactions[j].args[0] = "Quest_Lydia_1_Hank_Fail";
                                }
                            }
                        }
                    }
                }
            }
        }

        tmpQuest = null;
        tmpQuest = activeList.Find(n => n.identifier == "Quest_Lydia_1_Hank");
        if (tmpQuest != null)
        {
            // Applies the same reaction-id rewrite to a second quest that carries the same
            // trigger.
            for (int i = 0; i < tmpQuest.questTrigger.Length; i++)
            {
                if (tmpQuest.questTrigger[i].triggerEvent == SDQuestTrigger.TriggerEvent.CombatantDied)
                {
                    if (tmpQuest.questTrigger[i].args[0] == "Hank")
                    {
                        for (int j = 0; j < tmpQuest.questTrigger[i].reactions.Length; j++)
                        {
                            if (tmpQuest.questTrigger[i].reactions[j].type == Reaction.Type.ActivateQuest)
                            {
                                if (tmpQuest.questTrigger[i].reactions[j].args[0] == "Quest_Lydia_Hank_Fail")
                                {
                                    tmpQuest.questTrigger[i].reactions[j].args[0] = "Quest_Lydia_1_Hank_Fail";
                                }
                            }
                        }
                    }
                }
            }
        }

        tmpQuest = null;
        tmpQuest = activeList.Find(n => n.identifier == "Quest_Liz_2");
        if (tmpQuest != null)
        {
            // When the named party member is already dead, the quest's state is set to MasterFail.
            if (ZombieManager.GetInstance().partyManager.IsDead("Liz"))
            {
                tmpQuest.state = Quest.State.MasterFail;
            }
        }
    }
    //this method returns -1 if camping is blocked, 0 if camping is not specified, 1 if camping is allowed
    public int IsCampAllowed()
    {
        // The first quest in activeList order that reaches a decision wins, so recently activated
        // or updated quests take priority over older ones.
        foreach(Quest q in activeList)
        {
            // The top-level rule applies whatever the quest's state is. A failed condition with no
            // block dialogue decides nothing, and the search goes on to the sub-quests and later
            // quests.
            if(q.allowCamp)
            {
                if(QuestCondition.Check(q.allowCampCondition, q))
                {
                    return 1;
                }
                else
                {
                    if (!string.IsNullOrEmpty(q.blockCampDialogue))
                    {
                        DialogueQueue.GetInstance().AddDialogue(q.blockCampDialogue, false);
                        return -1;
                    }
                }
            }

            for (int i = 0; i < q.subQuests.Count; i++)
            {
                for(int j = 0; j < q.subQuests[i].Count; j ++)
                {
                    // A sub-quest's camping rule counts only while that sub-quest is in the
                    // Initialized state.
                    if (q.subQuests[i][j].allowCamp && q.subQuests[i][j].state == Quest.State.Initialized)
                    {
                        if(QuestCondition.Check(q.subQuests[i][j].allowCampCondition, q.subQuests[i][j]))
                        {
                            return 1;
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(q.subQuests[i][j].blockCampDialogue))
                            {
                                DialogueQueue.GetInstance().AddDialogue(q.subQuests[i][j].blockCampDialogue, false);
                                return -1;
                            }
                        }
                    }
                }
            }
        }

        return 0;
    }
    public bool IsPartyChangeAllowed()
    {
        // A top-level deny blocks party changes whatever the quest's state, but sub-quests block
        // only while Initialized.
        foreach (Quest q in activeList)
        {
            if (q.denyPartyChanges)
            {
                return false;
            }

            for (int i = 0; i < q.subQuests.Count; i++)
            {
                for (int j = 0; j < q.subQuests[i].Count; j++)
                {
                    if (q.subQuests[i][j].denyPartyChanges && q.subQuests[i][j].state == Quest.State.Initialized)
                    {
                        return false;
                    }
                }
            }
        }

        return true;
    }
    public Quest[] GetActiveQuests()
    {
        // Hidden quests and quests not yet initialized are left out of the returned array.
        return activeList.FindAll(q => !q.hidden && q.state != Quest.State.Uninitialized).ToArray();
    }

    //for conditions..
    public Quest.State GetQuestState(string id)
    {
        // The active copy takes precedence, then the recorded result mapped to Completed or
        // Failed, then the template's state. An unknown id yields Uninitialized.
        Quest q = GetActiveQuestById(id);
        if (q != null)
        {
            return q.state;
        }
        QuestResult qr = GetQuestResult(id);
        if (qr != null)
        {
            return qr.questResult ? Quest.State.Completed : Quest.State.Failed;
        }
        q = GetQuestById(id);
        return q != null ? q.state : Quest.State.Uninitialized;
    }
    /// <summary>
    /// Pairs a trigger event with its arguments so that it can be delivered later from the queue.
    /// </summary>
    class QuestTriggerCheckEntry
    {
        public SDQuestTrigger.TriggerEvent trigger;
        public object[] args;

        public QuestTriggerCheckEntry(SDQuestTrigger.TriggerEvent ev, object[] pArgs)
        {
            this.trigger = ev;
            this.args = pArgs;
        }
    }
    class QuestCheckEntry
    {
        public Quest quest;
        public string trigger;

        public QuestCheckEntry(Quest q, string pTr)
        {
            this.trigger = pTr;
            this.quest = q;
        }
    }
}
