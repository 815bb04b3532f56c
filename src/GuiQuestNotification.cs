/*
 * Queues quest notifications and shows them one at a time on a fading NGUI panel, and drives quest
 * chains in the Dialogue System. SetQuest only enqueues; FixedUpdate takes the head once nothing
 * is showing, counts steps until the panel fades in with a sound, and fades it out after maxCount
 * steps or on Proceed. Subquests link to a parent through the ParentQuest field and are named
 * "base*n", so completing one starts the next number or, past the last, completes the parent. The
 * remaining getters filter quests by ParentQuest and read quest fields.
 */
using UnityEngine;
using System.Collections.Generic;
using PixelCrushers.DialogueSystem;

public class GuiQuestNotification : MonoBehaviour
{
    public delegate void QuestUpdate();

    /// <summary>
    /// Set in Awake, so GetInstance returns the most recently awakened instance.
    /// </summary>
    private static GuiQuestNotification instance;
	public UIPanel panel;
	public UILabel caption;
    public UILabel title;
    public UILabel description;
    /// <summary>
    /// Alpha change per FixedUpdate step; 0.05 takes 20 steps from 0 to 1.
    /// </summary>
    private float fadeSpeed = 0.05f;
    /// <summary>
    /// 0 means idle, 1 means fading in, 2 means fading out.
    /// </summary>
    private int fading;
    /// <summary>
    /// Steps since ShowQuest; 0 means the timer is stopped.
    /// </summary>
    private int count;
    /// <summary>
    /// Step at which the panel appears; set per notification in ShowQuest.
    /// </summary>
    private int countCheck;
    /// <summary>
    /// Step at which an unclicked notification starts fading out.
    /// </summary>
    private int maxCount = 500;
    private struct QuestNotification
    {
        public string caption;
        public string title;
        public string description;
        public Quest.State state;
        public int reward;
        public int[] ressReward;

        public QuestNotification(string pCaption, string pTitle, string pDesc, Quest.State pState, int pReward, int[] rRew)
        {
            caption = pCaption;
            title = pTitle;
            description = pDesc;
            state = pState;
            reward = pReward;
            ressReward = rRew;
        }
    }
    private List<QuestNotification> list;
    /// <summary>
    /// True from ShowQuest until fade-out finishes; while true, FixedUpdate starts no further
    /// notification.
    /// </summary>
    private bool showing;
    private AudioSystem.SoundFX sound;

    public QuestUpdate questUpdateNotifier;

    public enum QuestText
    {
        Name,
        Description,
        Success,
        Failure
    }

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        list = new List<QuestNotification>();
    }

    public static GuiQuestNotification GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Quest state observer. Active only mirrors the start with noLua, because the log already
    /// holds that state. Success completes the chain and then unregisters, so each quest reports
    /// success only once.
    /// </summary>
    void QuestNotificationDelegate(string title, PixelCrushers.DialogueSystem.QuestState questState)
    {
        if (questState == PixelCrushers.DialogueSystem.QuestState.Active)
        {
            StartQuest(title, true);
        }
        else if (questState == PixelCrushers.DialogueSystem.QuestState.Success)
        {
            CompleteQuest(title, true);
            PixelCrushers.DialogueSystem.QuestLog.RemoveQuestStateObserver(title, LuaWatchFrequency.EveryDialogueEntry, QuestNotificationDelegate);
        }
        // Listeners are told about every state change, not only Active and Success.
        if (questUpdateNotifier != null)
        {
            questUpdateNotifier();
        }
    }

    /// <summary>
    /// Starting a subquest also starts its parent, when the ParentQuest field is non-empty.
    /// </summary>
    public void StartQuest(string pQuest, bool noLua = false)
    {
        if (!noLua) PixelCrushers.DialogueSystem.QuestLog.StartQuest(pQuest);

        if (DialogueLua.GetQuestField(pQuest, "ParentQuest").AsString != null && DialogueLua.GetQuestField(pQuest, "ParentQuest").AsString != "")
        {
            string parent = DialogueLua.GetQuestField(pQuest, "ParentQuest").AsString;
            PixelCrushers.DialogueSystem.QuestLog.StartQuest(parent);
        }
    }

    /// <summary>
    /// A subquest name must hold "*" followed by an integer; otherwise split[1] or int.Parse
    /// throws. Example: completing "Hunt*2" starts "Hunt*3" if that quest has a title, else
    /// completes the parent.
    /// </summary>
    public void CompleteQuest(string pQuest, bool noLua = false)
    {
        if (!noLua) PixelCrushers.DialogueSystem.QuestLog.CompleteQuest(pQuest);
        
        if (!string.IsNullOrEmpty(DialogueLua.GetQuestField(pQuest, "ParentQuest").AsString))
        {
            string parent = DialogueLua.GetQuestField(pQuest, "ParentQuest").AsString;
            string[] split = pQuest.Split(new string[] { "*" }, System.StringSplitOptions.None);
            int nr = int.Parse(split[1]) + 1;
            string next = split[0] + "*" + nr.ToString();
            if (PixelCrushers.DialogueSystem.QuestLog.GetQuestTitle(next) != null)
            {
                PixelCrushers.DialogueSystem.QuestLog.StartQuest(next);
            }
            else
            {
                // Recursion with noLua false marks the parent complete in the log, and a parent
                // that has its own ParentQuest continues the chain upward.
                CompleteQuest(parent, false);
            }
        }
    }
    
    public void SetQuest(string pCaption, string pTitle, string pDesc, Quest.State pState, int pReward, int[] resReward)
    {
        list.Add(new QuestNotification(pCaption, pTitle, pDesc, pState, pReward, resReward));
    }

    /// <summary>
    /// Needs a non-empty queue. During game over it returns before dequeuing and showing stays
    /// false, so FixedUpdate retries on each step.
    /// </summary>
    public void ShowQuest()
    {
        if (ZombieManager.GetInstance().IsGameOver)
        {
            return;
        }
        caption.text = Localization.Get(list[0].caption);
        title.text = Localization.Get(list[0].title);
        description.text = list[0].description;
        
        // Updates, completions and failures appear after 5 steps; new quests wait 200.
        countCheck = 5;

        switch (list[0].state)
        {
            case Quest.State.Initialized:
                sound = AudioSystem.SoundFX.guiQuestNew;
                countCheck = 200;
                break;
            case Quest.State.Updated:
                sound = AudioSystem.SoundFX.guiQuestUpdate;
                break;
            case Quest.State.Completed:
                sound = AudioSystem.SoundFX.guiQuestFullfilled;
                // The [000000]…[-] NGUI color tags print the XP and resource reward lines in
                // black.
                description.text += "\n\n [000000]" + Localization.Get("Reward_Caption") + " " + list[0].reward + " " + Localization.Get("Label_xp") + "[-]";
                description.text += "\n [000000]" + Quest.CreateRessRewardString(list[0].ressReward) + "[-]";
                break;
            case Quest.State.Failed:
                sound = AudioSystem.SoundFX.guiQuestFailed;
                break;
        }
        // The head is dequeued only after its text and sound are read.
        list.RemoveAt(0);
        // Starting at 1 means the panel appears after countCheck-1 further steps, since
        // FixedUpdate increments before comparing.
        count = 1;
        showing = true;
            
        if (questUpdateNotifier != null)
        {
            questUpdateNotifier();
        }
    }

    /// <summary>
    /// Ignored while a fade is running; otherwise it stops the timer and starts the fade-out at
    /// once.
    /// </summary>
    public void Proceed()
    {
        if (fading == 0)
        {
            fading = 2;
            count = 0;
        }
    }

    /// <summary>
    /// Example for an Updated notice: count runs 1 to 5, at 5 the panel activates, fades in over
    /// about 20 steps and plays its sound, then at 500 it fades out unless Proceed came first.
    /// </summary>
    void FixedUpdate()
	{
        if( !showing && list.Count > 0)
        {
            ShowQuest();
        }


        if (count > 0)
        {
            count++;
            if (count == countCheck)
            {
                fading = 1;
                panel.gameObject.SetActive(true);
                AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(sound));
            }
            if (count >= maxCount)
            {
                fading = 2;
                count = 0;
            }
        }

        if (fading == 1)
        {
            panel.alpha += fadeSpeed;
            // Fade-in ends once alpha reads 1, leaving fading at 0 so Proceed is accepted.
            if (panel.alpha == 1)
            {
                fading = 0;
            }
        }
        else if (fading == 2)
        {
            panel.alpha -= fadeSpeed;
            // Reaching 0 hides the panel and clears showing, which lets the next FixedUpdate take
            // the next queued notice.
            if (panel.alpha == 0)
            {
                fading = 0;
                showing = false;
                panel.gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// The combined state mask covers every listed state, so this returns children in any of those
    /// states, in the order the log lists them.
    /// </summary>
    public string[] GetSubquests(string pQuest)
    {
        List<string> list = new List<string>();
        foreach (string quest in PixelCrushers.DialogueSystem.QuestLog.GetAllQuests(PixelCrushers.DialogueSystem.QuestState.Unassigned | PixelCrushers.DialogueSystem.QuestState.Active | PixelCrushers.DialogueSystem.QuestState.Success | PixelCrushers.DialogueSystem.QuestState.Failure | PixelCrushers.DialogueSystem.QuestState.Abandoned))
        {
            if( DialogueLua.GetQuestField(quest, "ParentQuest").AsString == pQuest)
            {
                list.Add(quest);
            }
        }

        return list.ToArray();
    }

    /// <summary>
    /// Same filter as GetSubquests, but only over succeeded quests.
    /// </summary>
    public string[] GetCompletedSubquests(string pQuest)
    {
        List<string> list = new List<string>();
        foreach (string quest in PixelCrushers.DialogueSystem.QuestLog.GetAllQuests(PixelCrushers.DialogueSystem.QuestState.Success))
        {
            if (DialogueLua.GetQuestField(quest, "ParentQuest").AsString == pQuest)
            {
                list.Add(quest);
            }
        }

        return list.ToArray();
    }
    
    /// <summary>
    /// Same filter, limited to active quests.
    /// </summary>
    public string[] GetActiveSubquests(string pQuest)
    {
        List<string> list = new List<string>();
        foreach (string quest in PixelCrushers.DialogueSystem.QuestLog.GetAllQuests(PixelCrushers.DialogueSystem.QuestState.Active))
        {
            if (DialogueLua.GetQuestField(quest, "ParentQuest").AsString == pQuest)
            {
                list.Add(quest);
            }
        }

        return list.ToArray();
    }
    
    /// <summary>
    /// Same filter, limited to unassigned quests.
    /// </summary>
    public string[] GetUnassignedSubquests(string pQuest)
    {
        List<string> list = new List<string>();
        foreach (string quest in PixelCrushers.DialogueSystem.QuestLog.GetAllQuests(PixelCrushers.DialogueSystem.QuestState.Unassigned))
        {
            if (DialogueLua.GetQuestField(quest, "ParentQuest").AsString == pQuest)
            {
                list.Add(quest);
            }
        }

        return list.ToArray();
    }

    /// <summary>
    /// Always returns an empty array.
    /// </summary>
    public string[] GetActiveMainQuests()
    {
        List<string> list = new List<string>();

        return list.ToArray();
    }

    /// <summary>
    /// Reads the Conversant field of the quest.
    /// </summary>
    public string GetQuestGiver(string pQuest)
    {        
        return DialogueLua.GetQuestField(pQuest, "Conversant").AsString;
    }
    
    /// <summary>
    /// Prefers the Conversation field of the first active child of pQuest, and falls back to the
    /// quest's own field when no child is active.
    /// </summary>
    public string GetDialogue(string pQuest)
    {
        foreach (string quest in PixelCrushers.DialogueSystem.QuestLog.GetAllQuests(PixelCrushers.DialogueSystem.QuestState.Active))
        {
            if (DialogueLua.GetQuestField(quest, "ParentQuest").AsString == pQuest)
            {
                return DialogueLua.GetQuestField(quest, "Conversation").AsString;
            }
        }

        return DialogueLua.GetQuestField(pQuest, "Conversation").AsString;
    }

    /// <summary>
    /// Returns the ParentQuest field, which the chain logic above uses as the link to the parent
    /// quest.
    /// </summary>
    public string GetMainquest(string pQuest)
    {
        return DialogueLua.GetQuestField(pQuest, "ParentQuest").AsString;
    }

	/// <summary>
	/// Maps the enum to the log title or description; Success and Failure fetch the descriptions
	/// for those states, and any other value returns null.
	/// </summary>
	public string GetQuestText(string pQuest, QuestText pText)
	{
		switch (pText)
		{
			case QuestText.Name:
				return PixelCrushers.DialogueSystem.QuestLog.GetQuestTitle(pQuest);
			case QuestText.Description:
				return PixelCrushers.DialogueSystem.QuestLog.GetQuestDescription(pQuest);
			case QuestText.Success:
				return PixelCrushers.DialogueSystem.QuestLog.GetQuestDescription(pQuest, PixelCrushers.DialogueSystem.QuestState.Success);
			case QuestText.Failure:
				return PixelCrushers.DialogueSystem.QuestLog.GetQuestDescription(pQuest, PixelCrushers.DialogueSystem.QuestState.Failure);
			default: break;
		}

		return null;
	}
}
