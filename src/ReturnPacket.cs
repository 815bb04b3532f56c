/// <summary>
/// What one check of a quest (with its sub quests) found: its new state, title and text, the
/// reward, and whether the whole quest was completed or failed at once. Notify shows it in the
/// quest notification.
/// </summary>
public class ReturnPacket
{
    public Quest.State state = Quest.State.Uninitialized;
    public bool masterFail = false;
    public bool masterComplete = false;
    public string title = string.Empty;
    public string text = string.Empty;
    public int reward = 0;
    public int[] ressReward = new int[] { 0, 0, 0 };

    private bool changed = false;

    /// <summary>
    /// A failure stays, whatever a later sub quest reports.
    /// </summary>
    public void SetState(Quest.State newState)
    {
        if (state == Quest.State.Failed)
        {
            return;
        }
        state = newState;
        changed = true;
    }

    /// <summary>
    /// The next stage of sub quests starts: a completed stage is an update of the quest.
    /// </summary>
    public void SetStarting()
    {
        if (state == Quest.State.Completed)
        {
            state = Quest.State.Updated;
        }
    }

    public bool IsUpdate()
    {
        return changed && state != Quest.State.Completed && state != Quest.State.Failed
            && state != Quest.State.ActivationDeclined;
    }

    public void Notify()
    {
        if (!changed || state == Quest.State.ActivationDeclined || string.IsNullOrEmpty(title))
        {
            return;
        }
        if (GuiQuestNotification.GetInstance() != null)
        {
            GuiQuestNotification.GetInstance().SetQuest("Quest_" + state, title, text, state, reward, ressReward);
        }
    }
}
