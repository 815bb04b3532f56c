/*
 * On start, asks Unity to free assets that nothing references any more.
 */
using UnityEngine;

public class UnloadUnusedAssets : MonoBehaviour
{
    void Start()
    {
        Debug.Log("Unloading unused assets");
        Resources.UnloadUnusedAssets();
    }
}
