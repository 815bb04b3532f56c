using System.Collections.Generic;
using PixelCrushers.DialogueSystem.NGUI;
using UnityEngine;

/// <summary>
/// The Book's quest page (the notebook): the open quests of the game's QuestManager with their
/// to-do lists, progress, time limits and rewards, then the finished ones, completed or failed.
/// Each quest is one "QuestEntry" (an NGUIQuestTemplate whose NGUIQuestTitle names the quest).
/// The page fills itself again when the quest banner reports a change.
/// </summary>
public class GuiQuests : Page
{
	public UIGrid grid;
	private List<NGUIQuestTemplate> entries = new List<NGUIQuestTemplate>();

	void OnEnable()
	{
		if (GuiQuestNotification.GetInstance() != null)
			GuiQuestNotification.GetInstance().questUpdateNotifier += UpdateData;
	}

	void OnDisable()
	{
		if (GuiQuestNotification.GetInstance() != null)
			GuiQuestNotification.GetInstance().questUpdateNotifier -= UpdateData;
	}

	public override void UpdateData()
	{
		QuestManager quests = ZombieManager.GetInstance().questManager;
		int n = 0;

		foreach (Quest q in quests.GetActiveQuests())
		{
			string text = q.GetTodoTree(string.Empty);
			if (q.GetTimeLimit() > 0)
				text += "\n" + string.Format(Localization.Get("Quest_TimeLimit"), q.GetTimeLimit());
			if (q.xpReward > 0)
				text += "\n" + Localization.Get("Reward_Caption") + " " + q.xpReward + " " + Localization.Get("Label_xp");
			string ress = Quest.CreateRessRewardString(q);
			if (ress != string.Empty)
				text += "\n" + ress;
			SetEntry(n++, q.identifier, Localization.Get(q.title), text);
		}

		foreach (QuestResult qr in quests.ResultList)
		{
			Quest q = quests.GetQuestById(qr.questId);
			if (q == null || q.hidden)
				continue;
			string text = Localization.Get(qr.questResult ? "Quest_Completed" : "Quest_Failed");
			if (!string.IsNullOrEmpty(qr.questReason))
				text += "\n" + Localization.Get(qr.questReason);
			SetEntry(n++, qr.questId, Localization.Get(q.title), text);
		}

		for (int i = n; i < entries.Count; i++)
			entries[i].gameObject.SetActive(false);
		grid.Reposition();
	}

	private void SetEntry(int i, string id, string heading, string description)
	{
		if (i >= entries.Count)
			entries.Add(NGUITools.AddChild(grid.gameObject, (GameObject)Resources.Load("QuestEntry")).GetComponent<NGUIQuestTemplate>());
		NGUIQuestTemplate entry = entries[i];
		entry.gameObject.SetActive(true);
		entry.GetComponent<NGUIQuestTitle>().questTitle = id;
		entry.heading.text = heading;
		entry.description.text = description;
	}
}
