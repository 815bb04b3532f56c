using UnityEngine;

/// <summary>
/// The frame drawn around a selection area for pad control; hidden while a tutorial points elsewhere.
/// </summary>
public class BereichGraphics : MonoBehaviour
{
	public bool visible = true;
}
