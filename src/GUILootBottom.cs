using UnityEngine;

/// <summary>
/// The loot strip at the bottom of the post-fight screen; GUIHandler only shows and hides it.
/// </summary>
public class GUILootBottom : MonoBehaviour
{
}
