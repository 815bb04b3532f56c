/*
 * Fires a synthetic collision into the nearest EffectSettings found by walking up the hierarchy,
 * once at Start and again on every later re-enable.
 */
using UnityEngine;

public class OnStartSendCollision : MonoBehaviour {
	private EffectSettings effectSettings;
	private bool isInitialized;


	public OnStartSendCollision()
	{
	}

	/// <summary>
	/// Searches the parent's children, then the grandparent's, and so on; effectSettings stays null
	/// if no ancestor level has one.
	/// </summary>
	private void GetEffectSettingsComponent(Transform tr)
	{
		Transform parent = tr.parent;
		if (parent != null)
		{
			this.effectSettings = parent.GetComponentInChildren<EffectSettings>();
			if (this.effectSettings == null)
			{
				this.GetEffectSettingsComponent(parent.transform);
			}
		}
	}

	private void Start()
	{
		this.GetEffectSettingsComponent(base.transform);
		this.effectSettings.OnCollisionHandler(new CollisionInfo());
		// OnEnable runs before Start on first activation, so this flag keeps it from sending
		// before effectSettings is looked up.
		this.isInitialized = true;
	}

	private void OnEnable()
	{
		if (this.isInitialized)
		{
			this.effectSettings.OnCollisionHandler(new CollisionInfo());
		}
	}
}
