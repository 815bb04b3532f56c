/*
 * Drives a progress bar and its current/max label. SetProgress jumps straight to a value, while
 * IncreaseProgress animates toward it through FillBar. Both stop any running fill first and store
 * curr and max, which later calls compare against so that unchanged values are skipped.
 */
using UnityEngine;
using System.Collections;

public class InfoBar : MonoBehaviour
{
    #region variables
	/// <summary>
	/// Shared by every bar; each step waits 1/steps seconds, so with 25 a fill takes about one
	/// second whatever the distance.
	/// </summary>
	public static float steps = 25f;
    public UILabel currentMaxLabel;
    public GameObject overflowIndicator;
    public bool overflowOnMax = false;

    private Coroutine anim = null;
    private int curr = 0;
    private int max = 0;
    #endregion

    #region methods
    public void SetProgress(int current, int maximum)
    {
        if (curr != current || max != maximum)
        {
            if (anim != null)
            {
                StopCoroutine(anim);
                anim = null;
            }

            GetComponent<UIProgressBar>().value = (float)current / (float)maximum;
            GetComponent<UIProgressBar>().ForceUpdate();
            currentMaxLabel.text = current + "/" + maximum;

            if (overflowIndicator != null)
            {
                overflowIndicator.SetActive(false);
            }

            curr = current;
            max = maximum;
        }
    }

	// Animates the bar to the new current value; a maximum of 0 keeps the previous maximum
	public void IncreaseProgress(int newCurrent, int newMax = 0, bool doOverflow = false)
    {
        if (overflowIndicator != null)
        {
            overflowIndicator.SetActive(false);
        }

        // The indicator is hidden first and shown only when this call asks for overflow, so it
        // never stays on from an earlier call.
        if (doOverflow && overflowIndicator != null)
        {
            overflowIndicator.SetActive(true);
        }

        if (curr != newCurrent || (newMax != 0 && max != newMax))
        {
            // A new nonzero maximum becomes the divisor and the label's max; otherwise the stored
            // max is used for both.
            if (newMax != 0 && newMax != max)
            {
                if (anim != null)
                {
                    StopCoroutine(anim);
                    anim = null;
                }

                anim = StartCoroutine(FillBar((float)newCurrent / (float)newMax));
                currentMaxLabel.text = newCurrent + "/" + newMax;
            }
            else
            {
                if (anim != null) 
                {
                    StopCoroutine(anim);
                    anim = null;
                }

                anim = StartCoroutine(FillBar((float)newCurrent / (float)max));
                currentMaxLabel.text = newCurrent + "/" + max;
            }

            curr = newCurrent;
            // A zero maximum is never stored, so the previous maximum stays for later calls.
            if (newMax != 0)
            {
                max = newMax;
            }
        }
    }

    private IEnumerator FillBar(float targetValue)
    {
        UIProgressBar bar = GetComponent<UIProgressBar>();

        float addperStep = 0f;

        // A target below the current value means the bar travels forward through full and wraps:
        // from 0.8 to 0.3 it covers 1 - 0.8 + 0.3 = 0.5, or 0.02 per step over 25 steps.
        if (targetValue < bar.value)
        {
            addperStep = (1f - bar.value + targetValue) / steps;
        }
        else
        {
            addperStep = (targetValue - bar.value) / steps;
        }
        
        float wait = 1f / steps;

        for (int i = 0; i < steps; i++)
        {
            bar.value += addperStep;

            // With overflowOnMax the bar empties on reaching full, which completes the wrap;
            // without it nothing resets it, and only the final assignment sets the target.
            if (bar.value >= 1f && overflowOnMax)
            {
                bar.value = 0f;
            }

            yield return new WaitForSeconds(wait);
        }

        // The exact target is set at the end, so rounding in the per-step additions leaves no
        // drift.
        bar.value = targetValue;

        yield return null;
    }
    #endregion
}
