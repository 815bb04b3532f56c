using UnityEngine;

/// <summary>
/// A number or word shown above a fighter (damage, healing, block, miss...). It rises while
/// floating and is gone after lifeTime seconds.
/// </summary>
public class FloatingNumber : MonoBehaviour
{
	public UILabel valueLabel;
	public UILabel subLabel;
	public bool floating = true;
	public float speed = 0.5f;
	public float lifeTime = 1.5f;
	public Color critTextColor = Color.red;
	public Color blockTextColor = Color.yellow;

	private float age;

	public void SetValue(string value, string sub)
	{
		if (valueLabel != null)
			valueLabel.text = value;
		if (subLabel != null)
			subLabel.text = sub ?? string.Empty;
	}

	public void SetColor(Color valueColor, Color subColor)
	{
		if (valueLabel != null)
			valueLabel.color = valueColor;
		if (subLabel != null)
			subLabel.color = subColor;
	}

	void Update()
	{
		if (floating)
			transform.position += Vector3.up * speed * Time.deltaTime;
		age += Time.deltaTime;
		if (age >= lifeTime)
			Destroy(gameObject);
	}
}
