// Stand-in for NGUI's UISprite: a widget showing a named sprite of an atlas (nothing is drawn).
using UnityEngine;

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName = "";
	public float fillAmount = 1f;

	/// <summary>Snaps the sprite to whole pixels; no art is loaded, so the size stays as set.</summary>
	public void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
	}
}
