/*
 * Keeps one scene-wide instance that plays the drop sound, spawns the notification prefab as its
 * child and repositions the grid. Notifications later fade out and call Remove to destroy
 * themselves. Awake must have run before any static method, because they all reach the scene
 * object through Instance.
 */
using UnityEngine;
using System.Collections.Generic;


public class ItemNotificationManager : MonoBehaviour
{
	private List<ItemNotification> notices = new List<ItemNotification>();


	#region singelton
	private static ItemNotificationManager instance = null;
	public static ItemNotificationManager Instance
	{
		get
		{
			return instance;
		}
	}
	#endregion


	#region Methods
	void Awake()
	{
		// The last instance to wake replaces the static reference.
		instance = this;
	}

	/// <summary>
	/// Displays the notification.
	/// </summary>
	/// <param name='headline'>
	/// Headline, must be a localization key
	/// </param>
	/// <param name='body'>
	/// Body text, displayed as is
	/// </param>
	/// <param name='delay'>
	/// Time after which the notification fades out. If not positive, the notification is not removed
	/// </param> 
	public static void DisplayNotification(string headline, string body, float delay)
	{
		AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.itemDrop));
		// The prefab is loaded by name from Resources on every call and added under the manager's
		// object, so the grid lays it out.
		GameObject g = NGUITools.AddChild(Instance.gameObject,
			(GameObject)Resources.Load("ItemNotification"));

		var cs = g.GetComponent<ItemNotification>();
		cs.SetNotification(headline, body, delay);
		Reposition();
	}

	public static void Remove(ItemNotification n)
	{
		// Deactivating first hides it this frame, because Destroy only takes effect at the end of
		// the frame.
		n.gameObject.SetActive(false);
		Destroy(n.gameObject);
		Reposition();
	}

	public static void Reposition()
	{
		Instance.GetComponent<UIGrid>().Reposition();
	}
	#endregion
}
