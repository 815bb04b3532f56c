/*
 * Greys out or restores a button's first child sprite and, if there is one, its first child label,
 * and stores the state in the public blocked field, which the Blocked property reads and writes
 * directly.
 */
using UnityEngine;

public class BlockableButton : MonoBehaviour
{
	public bool blocked;

	public bool Blocked
	{
		get
		{
			return blocked;
		}
		set
		{
			blocked = value;
		}
	}

	public void BlockButton()
	{
		UISprite sprite = GetComponentInChildren<UISprite>();
		sprite.color = Color.gray;
		if(this.gameObject.GetComponentInChildren<UILabel>())
		{
			UILabel label = this.gameObject.GetComponentInChildren<UILabel>();
			label.color = Color.gray;
		}
		blocked = true;
	}

	public void UnBlockButton()
	{
		UISprite sprite = GetComponentInChildren<UISprite>();
		sprite.color = Color.white;
		if(this.gameObject.GetComponentInChildren<UILabel>())
		{
			UILabel label = this.gameObject.GetComponentInChildren<UILabel>();
			label.color = Color.white;
		}
		blocked = false;
	}
}
