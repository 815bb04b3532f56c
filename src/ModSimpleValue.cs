/*
 * Leaf modifier that returns a constant set in the inspector, 1 by default.
 */
using UnityEngine;

public class ModSimpleValue : ModificatorBase {
	
    public float mValue = 1;

    public override float GetValue()
    {
        return mValue;
    }
}
