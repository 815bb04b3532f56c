/*
 * Has no effect when enabled, because its OnEnable body is empty.
 */
using UnityEngine;

public class SetStartPositions : MonoBehaviour
{
    void OnEnable()
    {
    }
}
