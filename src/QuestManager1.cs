/*
 * Keeps a pool of quest templates and a log of started quests, and answers whether a quest is
 * available, active or done, or which quest a giver should offer next. Start sets up the log and
 * the parent manager unless ZombieManager's UseManagerConstructor flag is set, in which case
 * QuestManagerLoadStart has to be called before any log query. Availability is judged from the
 * pool entry's conditions, while active and done states are read only from the log, so a quest
 * counts as done only once a logged entry with its ID has Done set.
 */
using UnityEngine;
using System.Collections;

public class QuestManager1 : MonoBehaviour {
	private ArrayList mQuestLog;

    private ManagerSama manager;

	public QuestBase1[] mQuestPool;

	public bool mAddQuest;
	// Use this for initialization
	void Start () {
		// When the flag is set this is skipped and mQuestLog stays null until
		// QuestManagerLoadStart runs.
		if(!ZombieManager.GetInstance().UseManagerConstructor) QuestManagerLoadStart();
	}

	public void QuestManagerLoadStart()
	{
		
		mQuestLog = new ArrayList();
		
		// The ManagerSama is looked up on the parent transform; LevelReached conditions read its
		// gameManager.
		if(manager == null) manager = transform.parent.GetComponent<ManagerSama>();
	}

	public ArrayList QuestsLog
	{
		get { return mQuestLog; }
		set { mQuestLog = value; }
	}
	// Update is called once per frame
	public void Update () 
	{
		if(mAddQuest)
		{
			// The flag is cleared first, so each time it is ticked the first pool entry itself,
			// not a copy, is activated and logged once.
			mAddQuest = false;
			(mQuestPool.GetValue(0) as QuestBase1).Active = true;
			QuestsLog.Add(mQuestPool.GetValue(0));
			Debug.Log("Quest added, log is at " + QuestsLog.Count);
		}
	}
	
	public bool IsQuestAvailable(string pQuest)
	{
		foreach(QuestBase1 iQ in mQuestPool)
		{
			if(iQ.mQuestID == pQuest)
			{
				bool result = true;
				foreach(QuestCondition1 iQc in iQ.mConditions)
				{
					if(iQc.mCriteria == QuestBase1.ActivationCriteria.GlobalVar)
					{
						// Compares the condition's variable name with the literal "var"; for
						// example, name "var" with mConditionVarState true makes the condition
						// fail.
						if((iQc.mConditionGlobalVar == "var") == iQc.mConditionVarState) result = false;
					}
					else if(iQc.mCriteria == QuestBase1.ActivationCriteria.LevelReached)
					{
                        // A LevelReached condition passes whenever manager.gameManager is set; no
                        // level is compared.
                        if(!manager.gameManager){
                            result = false;
                        }
						
					}
					else if(iQc.mCriteria == QuestBase1.ActivationCriteria.QuestCompleted)
					{
						if(!IsQuestDone(iQc.mConditionQuest)) result = false;
					}
				}
				// Every condition must pass; an ID not in the pool falls through to false.
				return result;
			}
		}
		return false;
	}
	
	public bool IsQuestDone(string pQuest)
	{
		foreach(QuestBase1 iQ in mQuestLog)
		{
			if(iQ.mQuestID == pQuest)
			{
				// If the log holds several entries with this ID, any one being done is enough.
				if(iQ.Done) return true;
			}
		}
		return false;
	}
	
	public QuestBase1[] GetQuestLogArray()
	{
		
		return mQuestLog.ToArray(typeof(QuestBase1)) as QuestBase1[];
	}
	
	public void StartQuest(string pQuest)
	{
		// Instantiate makes a copy, so the pool template's Active and Done flags stay as they
		// were.
		QuestBase1 iNewQuest = Instantiate(GetQuestFromPool(pQuest)) as QuestBase1;
		iNewQuest.Active = true;
		iNewQuest.Done = false;
		mQuestLog.Add(iNewQuest);
		
		
	}
	
	public void StartQuest(QuestBase1 pQuest)
	{
		pQuest.Active = true;
		pQuest.Done = false;
		mQuestLog.Add(pQuest);
	}
	
	public void FulFillQuest(string pQuest)
	{
		if(IsActiveQuest(pQuest))
		{
			QuestBase1 iQ = null;
			// If several active entries share the ID, the last one found is the one marked done.
			foreach(QuestBase1 iAQ in GetActiveQuests())
			{
				if(iAQ.mQuestID == pQuest)
				{
					iQ = iAQ; 
				}
			}
			if(iQ != null)
			{
				iQ.Active = false;
				iQ.Done = true;
			}
		}
		
		
	}
	
	public QuestBase1 GetQuestFromPool(string pQuest)
	{
		foreach(QuestBase1 iQ in mQuestPool)
		{
			if(iQ.mQuestID == pQuest) return iQ;
		}
		return null;
	}
	
	public QuestBase1[] GetActiveQuests()
	{
		ArrayList iActiveQuests = new ArrayList();
		foreach(QuestBase1 iQ in mQuestLog)
		{
			if(iQ.Active)
			{
				iActiveQuests.Add(iQ);
			}
		}
		return iActiveQuests.ToArray(typeof(QuestBase1)) as QuestBase1[];
	}
	
	public bool IsActiveQuest(string pId)
	{
		foreach(QuestBase1 iQ in GetActiveQuests())
		{
			if(iQ.mQuestID == pId) return true;
		}
		return false;
	}
	
	public QuestBase1 GetNextQuest(string pGiver)
	{
		QuestBase1 result = null;
		ArrayList finds = new ArrayList();
		
		bool storyQuestFound = false;
		//first check if any of them is a story quest
		foreach(QuestBase1 iQ in mQuestPool)
		{
			// In pool order, the first undone, available story quest from this giver is returned
			// at once; matching non-story quests are only gathered as fallbacks.
			if((iQ.mStoryQuest) && (iQ.mQuestGiver == pGiver) && !IsQuestDone(iQ.mQuestID) && IsQuestAvailable(iQ.mQuestID))
			{
				result = iQ;
				storyQuestFound = true;
				break;
			}
			else if(!(iQ.mStoryQuest) && (iQ.mQuestGiver == pGiver) && !IsQuestDone(iQ.mQuestID) && IsQuestAvailable(iQ.mQuestID))
			{
				finds.Add(iQ);
			}
		}
		//if its a story quest...
		if(storyQuestFound) return result;
		//if not, check all quests available...
		
		QuestBase1[] candidates = finds.ToArray(typeof(QuestBase1)) as QuestBase1[];
		
		if(finds.Count == 0) return null;
		// The integer Random.Range excludes its maximum, so with 3 finds the pick is 0, 1 or 2.
		int pick = Random.Range(0, finds.Count);
		return candidates[pick];
		
		
	}

}
