/*
 * Shows each race's threat on a slider: the entry that matches the race gets value divided by 100,
 * colored by threat level.
 */
using UnityEngine;

public class ThreatController : MonoBehaviour
{
    public RaceThread[] threats;
    public void IncreaseThread(Race r, int value)
    {
        for (int i = 0; i < threats.Length; i++)
        {
            if (threats[i].race == r)
            {
                Color c = new Color(0f, 1f, 0f);
                // The thresholds are strict: 30 stays green, 31 to 70 is orange, and anything
                // above 70 is red.
                if (value > 30)
                {
                    c = new Color(1f, 0.5f, 0f);
                }
                if (value > 70)
                {
                    c = new Color(1f, 0f, 0f);
                }
                threats[i].threatslider.foregroundWidget.color = c;
                // The float cast keeps the fraction, so a value of 50 gives 0.5 rather than 0.
                threats[i].threatslider.value = (float)value / 100f;
            }
        }
    }
}
