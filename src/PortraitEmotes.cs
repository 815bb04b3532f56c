using UnityEngine;

/// <summary>
/// A speaker's portrait with one child object per emotion; ShowPortrait shows the one asked for.
/// </summary>
public class PortraitEmotes : MonoBehaviour
{
    public enum Portraits
    {
        Neutral
    }

    /// <summary>
    /// The portrait objects, indexed by Portraits.
    /// </summary>
    public GameObject[] portraits = new GameObject[0];

    public void ShowPortrait(Portraits emote)
    {
        gameObject.SetActive(true);
        for (int i = 0; i < portraits.Length; i++)
        {
            portraits[i].SetActive(i == (int)emote);
        }
    }
}
