// Stand-in for NGUI's UIProgressBar: a value from 0 to 1 shown by its foreground widget (a
// sprite's fill amount). onDragFinished is called when the player has finished changing it.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public delegate void OnDragFinished();

	public UIWidget foregroundWidget;
	public OnDragFinished onDragFinished;

	[SerializeField] float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			mValue = Mathf.Clamp01(value);
			ForceUpdate();
		}
	}

	/// <summary>Shows the current value on the foreground.</summary>
	public void ForceUpdate()
	{
		UISprite sp = foregroundWidget as UISprite;
		if (sp != null) sp.fillAmount = mValue;
	}
}
