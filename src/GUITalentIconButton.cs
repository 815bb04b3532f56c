/*
 * Passes a click on a talent icon to its GUITalentIcons owner. Clicks are ignored while a
 * BlockableButton on the same object is blocked, or before SetTalent has given it both references.
 */
using UnityEngine;

public class GUITalentIconButton : MonoBehaviour {

    public CombatantTalentAB mTalent;
    public GUITalentIcons mTalentIcons;

    public void OnClick()
    {
        if (GetComponent<BlockableButton>() && GetComponent<BlockableButton>().Blocked)
            return;

        if (mTalent != null && mTalentIcons != null)
            mTalentIcons.ClickedOn(mTalent);
    }

    public void SetTalent(CombatantTalentAB pTalent, GUITalentIcons pTalentIcons)
    {
        mTalent = pTalent;
        mTalentIcons = pTalentIcons;
    }
}
