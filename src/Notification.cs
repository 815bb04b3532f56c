/*
 * Shows a localized headline and a token-replaced body. Given a positive display time, it fades
 * out after that time and removes itself through NotificationManager.
 */
using UnityEngine;
using System.Collections;

public class Notification : MonoBehaviour {
    public UILabel Headline;
    public UILabel Body;

    public void SetNotification(string headline, string body, float displayTime)
    {
        Headline.text = Localization.Get(headline);
        Body.text = StringTokenReplacer.Replace(Localization.Get(body));
        if (displayTime > 0)
            StartCoroutine(WaitForEnd(displayTime));
    }

    IEnumerator WaitForEnd(float time)
    {
            yield return new WaitForSeconds(time);
            StartCoroutine(Disapear());
            
    }

    IEnumerator Disapear()
    {
        UIWidget widget = GetComponent<UIWidget>();

        // Alpha steps from 25 × 0.04 = 1.0 down to 0 in 26 steps, one every 0.01 seconds.
        int i = 25;

        while(i >= 0)
        {
            widget.alpha = i * 0.04f;

            yield return new WaitForSeconds(0.01f);

            i--;
        }

        NotificationManager.Remove(this);
    }
}
