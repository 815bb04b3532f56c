using UnityEngine;

/// <summary>
/// A quest giver in the tavern. A pending mark tells that the giver has a quest; a click asks
/// GUIHandler to show it. SetQuest puts the giver back to its plain look.
/// </summary>
public class GUIQuestClient : MonoBehaviour
{
	public string mClientID;
	public UISprite mSprite;
	public GameObject mPendingMark;
	public QuestBase1 mQuest;
	private GUIHandler mHandler;

	public void SetQuest(QuestBase1 pQuest, GUIHandler pHandler)
	{
		mQuest = pQuest;
		mHandler = pHandler;
		if (mPendingMark != null)
			mPendingMark.SetActive(false);
		if (mSprite != null)
			mSprite.color = new Color(1f, 1f, 1f);
	}

	public void QuestPending()
	{
		if (mPendingMark != null)
			mPendingMark.SetActive(true);
	}

	public void QuestActive()
	{
		if (mPendingMark != null)
			mPendingMark.SetActive(false);
		if (mSprite != null)
			mSprite.color = new Color(1f, 0.85f, 0.4f);
	}

	void OnClick()
	{
		if (mHandler != null)
			mHandler.QuestClientIsChosen(mClientID);
	}
}
