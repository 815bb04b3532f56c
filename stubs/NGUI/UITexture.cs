// Stand-in for NGUI's UITexture: a widget showing a texture (nothing is drawn).
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
