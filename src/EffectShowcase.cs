using UnityEngine;

/// <summary>
/// One cost or effect of a recipe or job: a resource or piece icon with its amount. An amount
/// that the camp cannot pay is shown in red; have = -1 shows the amount without that check.
/// </summary>
public class EffectShowcase : MonoBehaviour
{
	public UISprite icon;
	public UILabel label;

	public void SetEffect(string sprite, int value, int have)
	{
		gameObject.SetActive(true);
		icon.spriteName = sprite;
		label.text = value.ToString();
		label.color = (have >= 0 && have < value) ? Color.red : Color.white;
	}

	public void SetEffect(string sprite, string text)
	{
		gameObject.SetActive(true);
		icon.spriteName = sprite;
		label.text = text;
		label.color = Color.white;
	}
}
