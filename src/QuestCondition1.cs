/// <summary>
/// An activation condition of a QuestBase1.
/// </summary>
[System.Serializable]
public class QuestCondition1
{
    public QuestBase1.ActivationCriteria mCriteria;
    public string mConditionGlobalVar;
    public bool mConditionVarState;
    public string mConditionQuest;
}
