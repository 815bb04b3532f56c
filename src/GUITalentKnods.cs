/*
 * Shows a combatant's talent levels and free points, and lets them be raised or lowered.
 * SaveTalents copies the free points and each talent's level into mSaved; these saved levels are
 * the floor for lowering. LevelUp either spends a point, if one is free, the talent is below
 * MaxTalentLevel and Combatant.IncreaseTalent accepts, or refunds a point if the talent is above
 * its saved level. Either way it writes the points back to the combatant, redraws the labels and
 * updates the handler's buttons.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level knobs of the talent screen. Points are spent on the combatant at once; SaveTalents
/// fixes the levels reached, below which SkillMinus cannot go back.
/// </summary>
public class GUITalentKnods : MonoBehaviour
{
	public const int MaxTalentLevel = 10;

	public UILabel[] mLevels = new UILabel[0];
	public UILabel mPoints;
	public int mFreeTalentPoints;

	private Combatant mPlayer;
	private GUIHandler mHandler;
	private Dictionary<CombatantTalentAB, int> mSaved = new Dictionary<CombatantTalentAB, int>();

	public void SetPlayer(Combatant pPlayer, GUIHandler pHandler)
	{
		mPlayer = pPlayer;
		mHandler = pHandler;
		SaveTalents();
	}

	public bool TalentIsAtMax(CombatantTalentAB pTalent)
	{
		// A null talent counts as maxed, so no point is ever spent on it.
		return pTalent == null || pTalent.mTalentLevel >= MaxTalentLevel;
	}

	/// <summary>
	/// True when the talent stands above the level last saved.
	/// </summary>
	public bool TalentUpped(CombatantTalentAB pTalent)
	{
		int saved;
		return pTalent != null && mSaved.TryGetValue(pTalent, out saved) && pTalent.mTalentLevel > saved;
	}

	public void LevelUp(CombatantTalentAB pTalent, bool up)
	{
		if (mPlayer == null || pTalent == null)
			return;
		if (up)
		{
			// The point and cap checks come before IncreaseTalent, so the combatant is untouched
			// when no point is free; a point is spent only if IncreaseTalent returns true.
			if (mFreeTalentPoints > 0 && !TalentIsAtMax(pTalent) && mPlayer.IncreaseTalent(pTalent))
				mFreeTalentPoints--;
		}
		else if (TalentUpped(pTalent))
		{
			mPlayer.DecreaseTalent(pTalent);
			mFreeTalentPoints++;
		}
		mPlayer.mFreeTalentPoints = mFreeTalentPoints;
		ShowKnods();
		if (mHandler != null)
			mHandler.TalentsButtonFor(pTalent);
	}

	public void SaveTalents()
	{
		// Clearing first drops the floors of a previous combatant. With no player the map stays
		// empty, so TalentUpped is false and nothing can be lowered.
		mSaved.Clear();
		if (mPlayer == null)
			return;
		mFreeTalentPoints = mPlayer.mFreeTalentPoints;
		if (mPlayer.mTalents != null)
		{
			foreach (CombatantTalentAB t in mPlayer.mTalents)
				mSaved[t] = t.mTalentLevel;
		}
		ShowKnods();
	}

	public void ClearKnods()
	{
		foreach (UILabel l in mLevels)
			l.text = string.Empty;
		if (mPoints != null)
			mPoints.text = string.Empty;
	}

	private void ShowKnods()
	{
		for (int i = 0; i < mLevels.Length; i++)
		{
			bool used = mPlayer.mTalents != null && i < mPlayer.mTalents.Length;
			// For example, level 3 shows "3/10"; lines past the talent count are blank.
			mLevels[i].text = used ? mPlayer.mTalents[i].mTalentLevel + "/" + MaxTalentLevel : string.Empty;
		}
		if (mPoints != null)
			mPoints.text = mFreeTalentPoints.ToString();
	}
}
