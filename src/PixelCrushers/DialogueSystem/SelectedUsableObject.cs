/*
 * Callback type for when a Usable is selected; the handler receives that Usable.
 */
using UnityEngine;

namespace PixelCrushers.DialogueSystem {
    public delegate void SelectedUsableObjectDelegate(Usable usable);

}
