using UnityEngine;

/// <summary>
/// Small box on the travel screen naming the first open quest.
/// </summary>
public class GUISmallQuest : MonoBehaviour
{
	public UILabel title;
	public UILabel text;

	public void UpdateData()
	{
		Quest[] quests = ZombieManager.GetInstance().questManager.GetActiveQuests();
		if (quests.Length == 0)
		{
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
		title.text = Localization.Get(quests[0].title);
		if (text != null)
			text.text = Localization.Get(quests[0].text);
	}
}
