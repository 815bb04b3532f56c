// Stand-in for NGUI's UIRoot: marks the root of the UI hierarchy.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
