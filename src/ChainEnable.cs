/*
 * On each enable, activates every GameObject in the serialized chain array.
 */
using UnityEngine;

public class ChainEnable : MonoBehaviour {
    [SerializeField]
    private GameObject[] chain;

    void OnEnable()
    {
        foreach(GameObject go in chain)
        {
            go.SetActive(true);
        }
    }
}
