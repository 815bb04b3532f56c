/*
 * When clicked, destroys or deactivates either a list of redirected objects or its own GameObject,
 * depending on killMethod; with external, clicks do nothing and another script has to call Kaboom.
 */
using UnityEngine;

public class SelfDestruct : MonoBehaviour {

    [SerializeField] private GameObject[] divertedTargets;

    public enum KillMethod { destroy, disable, external };

    public KillMethod killMethod = KillMethod.destroy;
	
    public void Kaboom(KillMethod k)
    {
        // Only destroy removes objects; every other value, including external when passed here
        // directly, takes the deactivate branch.
        if (k == KillMethod.destroy) 
        {
            // A non-empty divertedTargets list replaces this object as the target, so this object
            // itself is left untouched.
            if (divertedTargets != null && divertedTargets.Length > 0)
            {
                foreach (GameObject g in divertedTargets)
                    Destroy(g);
            }
            else
                Destroy(this.gameObject);
        }
        else
        {
            if (divertedTargets != null && divertedTargets.Length > 0)
            {
                foreach (GameObject g in divertedTargets)
                    g.SetActive(false);
            }
            else
                this.gameObject.SetActive(false);
        }
    }
	
    void OnClick()
    {
        if (killMethod != KillMethod.external)
            Kaboom(killMethod);
    }
}
