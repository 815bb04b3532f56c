/*
 * Settles the running game title once, from whether the manager object carries a ZombieManager
 * component.
 */
using UnityEngine;

public class TitleManager : MonoBehaviour
{
	public enum GameTitle
	{
		error = 0,
		AngelApocalypse = 1,
		DeadAge = 2,
	}
	
	public static GameTitle gameTitle;

	public static void CheckTitleError(ManagerSama manager)
	{
		// The static default is error (zero), so only the first call decides.
		if (gameTitle == TitleManager.GameTitle.error)
		{
			if (manager.GetComponent<ZombieManager>())
				gameTitle = TitleManager.GameTitle.DeadAge;
			else
				gameTitle = TitleManager.GameTitle.AngelApocalypse;
		}
	}
	
}
