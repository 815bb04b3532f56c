using UnityEngine;

/// <summary>
/// The Book's page between fights: shown while a special event runs and at the location's end. It
/// leads on to the next fight, or (its retreat button, through the jobs page) back to the camp.
/// </summary>
public class GuiMiddleFight : Page
{
	public UILabel location;

	public override void Activate()
	{
		base.Activate();
		Book.state = Book.State.middleFight;
	}

	public override void UpdateData()
	{
		Dungeon d = ZombieManager.GetInstance().adventureManager.currentDungeon;
		if (d == null)
		{
			return;
		}
		location.text = Localization.Get(d.mDungeonID);
		GetButton(SD_ButtonState.Next).isEnabled = !d.IsLastEncounter();
	}

	public void GoOn()
	{
		ZombieManager.GetInstance().ShowPrefight(true, true);
	}
}
