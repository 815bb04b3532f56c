using UnityEngine;

/// <summary>
/// Keeps its object across level loads; the return to the main menu destroys every object that
/// has no PersistentObject with neverDeestroy set.
/// </summary>
public class PersistentObject : MonoBehaviour
{
    public bool neverDeestroy = true;

    void Awake()
    {
        if (neverDeestroy)
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
