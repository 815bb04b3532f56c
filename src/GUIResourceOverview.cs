/*
 * Writes a changed resource amount into the label of every overview entry that matches that
 * resource, and leaves all other entries unchanged.
 */
using UnityEngine;
public class GUIResourceOverview : MonoBehaviour
{
    public ResourceOverview[] overview;
    public void ChangedResource(Ressource ress, int value)
    {
        for (int i = 0; i < overview.Length; i++)
        {
            if (overview[i].ress == ress)
            {
                overview[i].label.text = value.ToString();
            }
        }
    }
}
