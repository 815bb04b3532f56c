/*
 * Every three seconds while enabled, destroys each inactive child camera object unless it is named
 * "FakeCam".
 */
using UnityEngine;
using System.Collections;

public class CameraKiller : MonoBehaviour {
    private Coroutine task = null;

    void OnEnable()
    {
        if (task == null)
        {
            // The null check keeps a second enable from starting a parallel loop.
            task = StartCoroutine(Kill());
        }
    }

    void OnDisable()
    {
        if (task != null)
        {
            StopCoroutine(task);
            task = null;
        }
    }

    private IEnumerator Kill()
    {
        while (true)
        {
            // The true argument includes inactive objects, which are the only ones removed.
            Camera[] cams = GetComponentsInChildren<Camera>(true);
            foreach (Camera c in cams)
            {
                if (c.name != "FakeCam" && !c.gameObject.activeSelf)
                {
                    Destroy(c.gameObject);
                }
            }
            yield return new WaitForSeconds(3f);
        }
    }
}
