using UnityEngine;

/// <summary>
/// Describes the talent chosen on the talent screen; SkillPlus and SkillMinus act on mTalent.
/// </summary>
public class GUITalentsInfo : MonoBehaviour
{
	public CombatantTalentAB mTalent;
	public UILabel mName;
	public UILabel mLevel;
	public UILabel mDescription;

	public void SetTalent(CombatantTalentAB pTalent)
	{
		mTalent = pTalent;
		if (pTalent == null)
		{
			mName.text = string.Empty;
			mLevel.text = string.Empty;
			mDescription.text = string.Empty;
			return;
		}
		mName.text = Localization.Get(pTalent.mTalentID);
		mLevel.text = Localization.Get("Label_Stufe") + " " + pTalent.mTalentLevel;
		mDescription.text = Localization.Get(pTalent.mTalentID + "_desc");
	}
}
