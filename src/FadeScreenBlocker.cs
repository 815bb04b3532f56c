using UnityEngine;

/// <summary>
/// This script eather even out or fades in a black image (more later) over time. You see it when a cutscene is starting and at the start of the game.
/// You can also use it as a way to block user input.
/// </summary>
public class FadeScreenBlocker : MonoBehaviour {

    /// <summary>
    /// A delegate to send an event when the fading is finished
    /// </summary>
    public delegate void OnFade();
    public static event OnFade OnFadeFinished;

    /// <summary>
    /// A delegate to send an event when the half of the fading is finished
    /// </summary>
    public delegate void OnFadeHalfway();
    public static event OnFadeHalfway OnFadeHalfwayFinished;

    /// <value>
    /// The instance.
    /// </value>
    private static FadeScreenBlocker instance;
    
    /// <value>
    /// The collider.
    /// </value>
    public BoxCollider mCollider;

    /// <value>
    /// The panel.
    /// </value>
    private UIPanel panel;
    
	// 0 -> no fade, 1 -> fade to black, 2 -> fade to transparent
    /// <value>
    /// The fade.
    /// </value>
    public int fade = 0;


	// the speed of the fade process, has to be adjused with fixed frames
    /// <value>
    /// The fade speed.
    /// </value>
    public float fadeSpeed = 0.05f;
    private float customFadeSpeed = 0.01f;

    /// <value>
    /// The label.
    /// </value>
    public UILabel label;

    private void Awake()
    {
        instance = this;
        gameObject.SetActive(false);
        CleanEvents();
    }

    public static FadeScreenBlocker GetInstance()
    {
        return instance;
    }

    // Use this for initialization
    void Start()
    {
        panel = GetComponent<UIPanel>();
    }

    public static void CleanEvents()
    {
        OnFadeFinished = null;
        OnFadeHalfwayFinished = null;
    }
    // Update is called once per frame
    void Update()
    {
		if (panel.alpha == 0) {
			mCollider.enabled = false;
		} else {
			mCollider.enabled=true;
		}
    }

    public void DayTransition()
    {
		JoystickManager.Instance.EnableNavElements (false, false);

		if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

		label.text = Localization.Get("Day") + " " + (ZombieManager.GetInstance().Day + 1);

        fade = 3;
    }

    public void WaveTransition()
    {
        JoystickManager.Instance.EnableNavElements(false, false);

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        if (ZombieManager.GetInstance().adventureManager.defenseCombat.length > 1)
        {
            label.text = Localization.Get("Wave") + " "
            + ZombieManager.GetInstance().adventureManager.defenseCombat.Progress + " / "
            + ZombieManager.GetInstance().adventureManager.defenseCombat.length;            
        }
        else
        {
            label.text = Localization.Get("Fight");
        }

        fade = 3;
    }

    public void CustomTransition(string locaText)
    {
        JoystickManager.Instance.EnableNavElements(false, false);

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        if (!string.IsNullOrEmpty(locaText))
        {
            label.text = Localization.Get(locaText);
        }

        fade = 3;
    }

    public void CustomTransition(string locaText, float fadeSpeed)
    {
        JoystickManager.Instance.EnableNavElements(false, false);

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        if (locaText != null)
        {
            label.text = Localization.Get(locaText);
        }

        customFadeSpeed = fadeSpeed;
        fade = 4;
    }

	/// <summary>
	/// Fades to black and further displays a string.
	/// </summary>
	/// <param name="text">The Text that gets displayed after the fade to black.</param>
    public void FadeToBlack(string text="")
    {
		JoystickManager.Instance.EnableNavElements (false, false);
        if(!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
		if(text != string.Empty)
        {
            label.text = text;
        }
        fade = 1;
    }

    /// <summary>
    /// Fading back to transparent after the screen is black.
    /// </summary>
    public void FadeToTransparent()
    {
        fade = 2;
    }

    /// <summary>
    /// Disable the gameobject.
    /// </summary>
    public void Disable()
    {
        if (this != null)
        {
            if (isActiveAndEnabled)
            {
                if (gameObject != null)
                {
                    gameObject.SetActive(false);
                }
            }
        }

    }

    /// <summary>
    /// Sends notification that the fading process is finished.
    /// </summary>
    private void SendFinish()
    {
        JoystickManager.Instance.EnableNavElements(true, false);
        if (FadeScreenBlocker.OnFadeFinished != null)
        {
            FadeScreenBlocker.OnFadeFinished();
        }

        Disable();
    }

    // fixed frame rate for more sync smoothness.
    void FixedUpdate()
    {
        // 1 and 3 -> fade to black
        if (fade == 1 || fade == 3)
        {
            panel.alpha += fadeSpeed;
            if (panel.alpha == 1)
            {
                // send notification if the screen is black in half way of the blend.
                if (OnFadeHalfwayFinished != null)
                {
                    OnFadeHalfwayFinished();
                }

                // 3 continues with the fade to transparent
                if (fade == 3)
                {
                    fade = 2;
                }
                else
                {
                    fade = 0;
                }
            }
        }

        // fade to black with the custom speed
        if (fade == 4)
        {
            panel.alpha += customFadeSpeed;
            if (panel.alpha == 1)
            {
                // send notification if the screen is black in half way of the blend.
                if (OnFadeHalfwayFinished != null)
                {
                    OnFadeHalfwayFinished();
                }
                fade = 5;
            }
        }

        // fade to transparent
        if (fade == 2)
        {
            panel.alpha -= fadeSpeed * 0.75F;
            label.alpha -= fadeSpeed * 3; 
            if (panel.alpha == 0)
            {
                fade = 0;
                label.text = string.Empty;
                label.alpha = 1;

                // sending the notification that the fading is over.
                SendFinish();
            }
        }

        // fade to transparent with the custom speed
        if (fade == 5)
        {
            panel.alpha -= customFadeSpeed * 0.75f;
            label.alpha -= customFadeSpeed * 3;
            if (panel.alpha == 0)
            {
                fade = 0;
                label.text = string.Empty;
                label.alpha = 1;

                // sending the notification that the fading is over.
                SendFinish();
            }
        }
    }
}
