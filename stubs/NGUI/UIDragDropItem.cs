// Stand-in for NGUI's UIDragDropItem: marks an object as one the player may drag and drop; the
// drag messages themselves come from UICamera.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
}
