using UnityEngine;

/// <summary>
/// A line of text about a day's event that floats up in the camp and is gone after lifeTime seconds.
/// </summary>
public class FloatingEvent : MonoBehaviour
{
	public UILabel label;
	public float speed = 0.5f;
	public float lifeTime = 3f;

	private float age;

	public void SetContent(string text)
	{
		label.text = text;
	}

	void Update()
	{
		transform.position += Vector3.up * speed * Time.deltaTime;
		age += Time.deltaTime;
		if (age >= lifeTime)
			Destroy(gameObject);
	}
}
