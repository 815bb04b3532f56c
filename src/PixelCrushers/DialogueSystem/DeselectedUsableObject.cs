/*
 * Callback type for when a Usable is deselected; the handler receives that Usable.
 */
using UnityEngine;

namespace PixelCrushers.DialogueSystem {
    public delegate void DeselectedUsableObjectDelegate(Usable usable);

}
