using UnityEngine;

/// <summary>
/// The Book's prefight page: the location, how far the party has come there, and the fight button.
/// Its retreat button asks through the jobs page, as GuiJobs asks.
/// </summary>
public class GuiPrefight : Page
{
	public UILabel location;
	public UILabel progress;

	public override void UpdateData()
	{
		AdventureManager am = ZombieManager.GetInstance().adventureManager;
		if (am.currentDungeon == null)
		{
			return;
		}
		location.text = Localization.Get(am.currentDungeon.mDungeonID);
		progress.text = am.currentDungeon.Progress + " / " + am.currentDungeon.mAreas.Length * am.currentDungeon.mAreaSize;
		GetButton(SD_ButtonState.Retreat).isEnabled = !am.blockRetreat;
	}

	public void Fight()
	{
		ZombieManager.GetInstance().BeginCombatOrAdvance();
	}
}
