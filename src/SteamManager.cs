/*
 * Lazily created singleton that reports whether Steam is initialised. Existent checks for an
 * existing instance without creating one, while Initialized creates a SteamManager GameObject on
 * first access.
 */
using UnityEngine;

[DisallowMultipleComponent]
internal class SteamManager : MonoBehaviour
{
    #region Singleton

    private static SteamManager s_instance;

    private static SteamManager Instance
    {
        get { return s_instance ?? new GameObject("SteamManager").AddComponent<SteamManager>(); }
    }

    #endregion

    public static bool Initialized { get { return Instance.m_bInitialized; } }

    public static bool Existent
    {
        get { return s_instance != null && Initialized; }
    }

    private static bool s_EverInialized;
    private bool m_bInitialized;
}
