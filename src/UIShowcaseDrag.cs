/*
 * Connects a draggable carousel entry to the showcase item it displays.
 */
using UnityEngine;

public class UIShowcaseDrag : MonoBehaviour
{
    public GUIShowcaseItem mItemShowcase;
}
