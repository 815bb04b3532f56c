/*
 * Places a marker under a combatant and tags it as ally or enemy. Start picks the transform to
 * follow, which is the scene root unless one is set. It reads alignment from the root's Combatant
 * or, in Dead Age with a DeadAgeModel, from the model's owner, then renames the object after its
 * owner and, in that DeadAgeModel case, registers itself as the model's selectorblob. ShadowUpdate
 * is a per-frame coroutine that steps the marker toward the followed transform and destroys the
 * marker once that transform is gone. WaitForDaddy only waits until a followed transform exists.
 */
using UnityEngine;
using System.Collections;

public class CombatantSelectorBlob : MonoBehaviour
{

    public Transform daddy;
    public bool goodGuy;
    public int shadowSpeed;
    public bool careAboutZ;
    public MeshRenderer circle;
	

    // Use this for initialization
    void Start()
    {
        circle = GetComponent<MeshRenderer>();


        // Without an explicit target, the marker follows the topmost object in its hierarchy.
        if (daddy == null)
        {
            daddy = transform.root;
        }

        if (TitleManager.gameTitle == TitleManager.GameTitle.AngelApocalypse)
        {
            Debug.Log("Shadow says game is Angel Apocalypse");
            if (transform.root.GetComponent<Combatant>().alignment == Combatant.Alignment.goodGuy)
            {
                goodGuy = true;
            }
            else
            {
                goodGuy = false;
            }
            gameObject.name = transform.root.gameObject.name + " Shadow";
        }
        else if (TitleManager.gameTitle == TitleManager.GameTitle.DeadAge)
        {
            if (transform.root.GetComponent<DeadAgeModel>())
            {
                DeadAgeModel tmpModel = transform.root.GetComponent<DeadAgeModel>();
                // Exposes this marker's transform to the model so the model can reach its marker.
                tmpModel.selectorblob = this.transform;

                if (tmpModel.ModelOwner.alignment == Combatant.Alignment.goodGuy)
                {
                    goodGuy = true;
                    // Good guys take their name from the model owner; others keep the root's name.
                    gameObject.name = tmpModel.ModelOwner.gameObject.name + " Shadow";
                }
                else
                {
                    goodGuy = false;
                    gameObject.name = transform.root.gameObject.name + " Shadow";
                }
            }
            else
            {
                if (transform.root.GetComponent<Combatant>().alignment == Combatant.Alignment.goodGuy)
                {
                    goodGuy = true;
                }
                else
                {
                    goodGuy = false;
                }
                gameObject.name = transform.root.gameObject.name + " Shadow";
            }
        }
    }
	
	void LockRotation()
	{
		// Adds a rigidbody only when none exists, with rotation frozen and gravity off, so physics
		// neither tips nor drops the marker.
		if (rigidbody == null)
		{
			Rigidbody tmpRB = gameObject.AddComponent<Rigidbody>();
			tmpRB.freezeRotation = true;
			tmpRB.useGravity = false;
		}
	}
	
    IEnumerator WaitForDaddy()
    {
        Debug.Log("Waiting for Daddy");
        // Polls once per frame until a target is assigned, then yields one extra frame before
        // finishing.
        while (daddy == null)
        {
            yield return null;
        }

        yield return null;
    }

    IEnumerator ShadowUpdate()
    {
        Debug.Log("Daddy " + daddy.name + " found! Doing shadowy stuff");
        // A destroyed target compares equal to null in Unity, which ends the loop.
        while (daddy != null)
        {

            // Translate moves in local space, so a good guy's x offset is corrected along the
            // local forward axis and an enemy's along local right. At shadowSpeed 20 and a 0.02 s
            // frame, each step is 0.4 units; matching coordinates cause no movement.
            if (goodGuy)
            {

                if (daddy.position.x > transform.position.x)
                {
                    transform.Translate(-Vector3.forward * Time.deltaTime * shadowSpeed);
                }
                if (daddy.position.x < transform.position.x)
                {
                    transform.Translate(Vector3.forward * Time.deltaTime * shadowSpeed);
                }
                // The z axis is followed only when careAboutZ is set.
                if (careAboutZ)
                {
                    if (daddy.position.z < transform.position.z)
                    {
                        transform.Translate(-Vector3.right * Time.deltaTime * shadowSpeed);
                    }
                    if (daddy.position.z > transform.position.z)
                    {
                        transform.Translate(Vector3.right * Time.deltaTime * shadowSpeed);
                    }
                }
            }
            else
            {
                if (daddy.position.x > transform.position.x)
                {
                    transform.Translate(Vector3.right * Time.deltaTime * shadowSpeed);
                }
                if (daddy.position.x < transform.position.x)
                {
                    transform.Translate(-Vector3.right * Time.deltaTime * shadowSpeed);
                }
                if (careAboutZ)
                {
                    if (daddy.position.z < transform.position.z)
                    {
                        transform.Translate(-Vector3.right * Time.deltaTime * shadowSpeed);
                    }
                    if (daddy.position.z > transform.position.z)
                    {
                        transform.Translate(Vector3.right * Time.deltaTime * shadowSpeed);
                    }
                }
            }

            yield return null;
        }
        Debug.Log(this.name + " self destructs because it has no toon");
        // Removes the marker once its target has gone.
        Destroy(this.gameObject);
        yield return null;
    }
}
