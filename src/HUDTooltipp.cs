using UnityEngine;

/// <summary>
/// The combat HUD's tooltip for one buff: its name and description.
/// </summary>
public class HUDTooltipp : MonoBehaviour
{
	public UILabel headline;
	public UILabel text;

	public void SetOneBuff(BuffBase pBuff)
	{
		gameObject.SetActive(pBuff != null);
		if (pBuff == null)
			return;
		headline.text = Localization.Get(pBuff.mBuffID);
		text.text = Localization.Get(pBuff.mBuffID + "_desc");
	}
}
