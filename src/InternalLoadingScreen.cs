/*
 * Picks a random localized line for the loading label: a hint during the tutorial, otherwise a
 * loading text. Simulated Android adds a shadow.
 */
using UnityEngine;

public class InternalLoadingScreen : MonoBehaviour
{
	#region Variables
	[SerializeField]
    UILabel hint;
    [SerializeField]
    int maxHint = 3,
        maxTexts = 3;

	#endregion


	#region Methods
	void Start()
	{
		if (ZombieManager.GetInstance() != null && ZombieManager.GetInstance().tutorial)
        {
            // The integer Random.Range excludes its upper bound, so keys run from Hint_0 to
            // Hint_(maxHint-1).
            hint.text = Localization.Get("Hint_" + Random.Range(0, maxHint));
        }
        else
        {
            hint.text = Localization.Get("Loading_Text_" + Random.Range(0, maxTexts));
        }

        if (PlatformSimulator.Instance.SimulateAndroid())
        {
            hint.effectStyle = UILabel.Effect.Shadow;
        }
	}
    #endregion
}
