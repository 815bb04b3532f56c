using UnityEngine;

/// <summary>
/// A quest letter: the quest's title on a background that GUIHandler greys out or lights up.
/// A click chooses the quest's location on the adventure map.
/// </summary>
public class GUIQuestDisplay : MonoBehaviour
{
	public UISprite mBackground;
	public UILabel mTitle;
	public QuestBase1 mQuest;
	private GUIHandler mHandler;

	public void SetQuest(QuestBase1 pQuest, GUIHandler pHandler)
	{
		mQuest = pQuest;
		mHandler = pHandler;
		if (mTitle != null)
			mTitle.text = pQuest != null ? Localization.Get(pQuest.mQuestID) : string.Empty;
	}

	void OnClick()
	{
		if (mHandler != null && mQuest != null)
			mHandler.AdventureDisplayLocation(mQuest, this);
	}
}
