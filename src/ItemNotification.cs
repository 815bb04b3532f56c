/*
 * Sets a notification's localized headline and its body. With a positive display time it waits,
 * fades the widget out, then asks the manager to remove it.
 */
using UnityEngine;
using System.Collections;


public class ItemNotification : MonoBehaviour
{
	public UILabel Headline;
	public UILabel Body;

	public void SetNotification(string headline, string body, float displayTime)
	{
		Headline.text = Localization.Get(headline);
		Body.text = body;

		if (displayTime > 0)
			StartCoroutine(WaitForEnd(displayTime));
	}

	IEnumerator WaitForEnd(float time)
	{
		yield return new WaitForSeconds(time);
		StartCoroutine(Disapear());
	}

	IEnumerator Disapear()
	{
		var w = GetComponent<UIWidget>();
		// Alpha steps from 25 × 0.04 = 1 down to 0 in 26 steps of 0.01 seconds each.
		for (int i = 25; 0 <= i; i--)
		{
			w.alpha = i * 0.04f;
			yield return new WaitForSeconds(0.01f);
		}

		ItemNotificationManager.Remove(this);
	}
}
