using UnityEngine;

/// <summary>
/// A quest of the old quest manager (QuestManager1): a pooled object with an id, a giver, a
/// dungeon, story flag, activation conditions and its active and done state.
/// </summary>
public class QuestBase1 : MonoBehaviour
{
    public enum ActivationCriteria
    {
        GlobalVar,
        LevelReached,
        QuestCompleted
    }

    public string mQuestID;
    public string mQuestGiver;
    public Dungeon mDungeon;
    public bool mStoryQuest;
    public QuestCondition1[] mConditions = new QuestCondition1[0];

    private bool active;
    private bool done;

    public bool Active
    {
        get { return active; }
        set { active = value; }
    }

    public bool Done
    {
        get { return done; }
        set { done = value; }
    }
}
