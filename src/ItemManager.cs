/*
 * A MonoBehaviour with no members or behavior of its own.
 */
using UnityEngine;

public class ItemManager : MonoBehaviour
{
}
