using UnityEngine;

/// <summary>
/// Sits beside the ZombieTutorialManager and skips the intro and tutorial when it is asked to.
/// </summary>
public class TutorialSkipper : MonoBehaviour
{
    public void SkipTut()
    {
        ZombieManager.GetInstance().SkipIntroAndTutorial();
    }
}
