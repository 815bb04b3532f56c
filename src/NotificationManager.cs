/*
 * Keeps one scene-wide instance that spawns the notification prefab as its child and repositions
 * the grid. Notifications later fade out and call Remove to destroy themselves. Awake must have
 * run before any static method, because they all reach the scene object through Instance.
 */
using UnityEngine;

public class NotificationManager : MonoBehaviour
{
	private static NotificationManager instance = null;
	public static NotificationManager Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Displays a notification with a localized headline and body; it fades out after delay
	/// seconds, or stays if delay is not positive.
	/// </summary>
	public static void DisplayNotification(string headline, string body, float delay)
	{
		GameObject g = NGUITools.AddChild(Instance.gameObject,
			(GameObject)Resources.Load("Notification"));

		var cs = g.GetComponent<Notification>();
		cs.SetNotification(headline, body, delay);
		Reposition();
	}

	public static void Remove(Notification n)
	{
		n.gameObject.SetActive(false);
		Destroy(n.gameObject);
		Reposition();
	}

	public static void Reposition()
	{
		Instance.GetComponent<UIGrid>().Reposition();
	}
}
