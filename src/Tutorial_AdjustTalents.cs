/*
 * Each time it is enabled, lowers one talent level and raises another by fixed amounts, skipping
 * whichever talent is unset.
 */
using UnityEngine;

public class Tutorial_AdjustTalents : MonoBehaviour {
    public CombatantTalentAB lower;
    public int lowerBy;
    public CombatantTalentAB raise;
    public int raiseBy;

	void OnEnable () {
		if(lower != null)
            lower.mTalentLevel -= lowerBy;
        if(raise != null)
            raise.mTalentLevel += raiseBy;
	}
}
