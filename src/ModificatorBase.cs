/*
 * Base modifier whose GetValue returns 1.0 unless a subclass overrides it.
 */
using UnityEngine;

public class ModificatorBase : MonoBehaviour {
	
    public virtual float GetValue()
    {
        return 1.0f;
    }
}
