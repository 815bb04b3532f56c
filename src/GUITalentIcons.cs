using UnityEngine;

/// <summary>
/// The talent icons of the talent screen, one GUITalentIconButton per talent of the shown combatant.
/// A click shows the talent in the description and sets the plus and minus buttons.
/// </summary>
public class GUITalentIcons : MonoBehaviour
{
	public GUITalentIconButton[] mIcons = new GUITalentIconButton[0];
	private GUIHandler mHandler;

	public void SetPlayer(Combatant pPlayer, GUIHandler pHandler)
	{
		mHandler = pHandler;
		for (int i = 0; i < mIcons.Length; i++)
		{
			bool used = pPlayer.mTalents != null && i < pPlayer.mTalents.Length;
			mIcons[i].gameObject.SetActive(used);
			mIcons[i].SetTalent(used ? pPlayer.mTalents[i] : null, this);
		}
	}

	public void ClickedOn(CombatantTalentAB pTalent)
	{
		if (mHandler == null)
			return;
		mHandler.mTalentDescription.SetTalent(pTalent);
		mHandler.TalentsButtonFor(pTalent);
	}
}
