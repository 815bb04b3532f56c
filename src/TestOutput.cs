/*
 * Logs one value at start: the linked modifier's computed value if one is set, otherwise the plain
 * mValue field.
 */
using UnityEngine;

public class TestOutput : MonoBehaviour {
    public float mValue;
    public ModificatorBase mModValue;

	// Use this for initialization
	void Start () {
        if(mModValue != null)
        {
            Debug.Log(mModValue.GetValue());
        } else
        {
            Debug.Log(mValue);
        }
	}
	
	// Update is called once per frame
	void Update () {
        
	}
}
