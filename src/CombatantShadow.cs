/*
 * Draws a combatant's ground shadow and keeps it under the combatant. Start fills in defaults and
 * hides the shadow renderer except under simulated Android or quality level 1. It then resolves
 * the followed transform and its side from the game title, inferring the title from the root's
 * combatant type when none is set. Next it starts WaitForDaddy, which detaches the shadow and
 * hands over to KeepShadowOnDaddyMiddle to snap it under the target each frame until the target is
 * destroyed. ShadowUpdate is an alternative per-frame follower that steps toward the model's
 * middle point at shadowSpeed and pins y to fixedYPosition.
 */
using UnityEngine;
using System.Collections;

public class CombatantShadow : MonoBehaviour {

    public Transform daddy;
    public bool goodGuy;
    public int shadowSpeed;
    public bool careAboutZ;
    public MeshRenderer shadow;
    public MeshRenderer circle;
    private bool isAndroid;
    private float fixedYPosition;

	// Use this for initialization
	void Start () {
        // Zero means the speed was left unset in the inspector, so it falls back to 20 units per
        // second.
        if (shadowSpeed == 0)
        {
            shadowSpeed = 20;
        }

        shadow = GetComponent<MeshRenderer>();

        circle = transform.GetComponentInChildren<MeshRenderer>();

        isAndroid = PlatformSimulator.Instance.SimulateAndroid();
        // The check compares against Unity's quality level index.
        if (!isAndroid && QualitySettings.GetQualityLevel() != 1)
        {
            shadow.enabled = false;
        }

        if (daddy == null)
        {
            daddy = transform.root;
        }

        if (TitleManager.gameTitle == TitleManager.GameTitle.AngelApocalypse)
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
        else if (TitleManager.gameTitle == TitleManager.GameTitle.DeadAge)
        {
            if (transform.root.GetComponent<DeadAgeModel>())
            {
                DeadAgeModel tmpModel = transform.root.GetComponent<DeadAgeModel>();
                // Registers this shadow on the model so the model can reach it.
                tmpModel.shadow = this.transform;

                if (tmpModel.ModelOwner.alignment == Combatant.Alignment.goodGuy)
                {
                    goodGuy = true;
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

        else if (transform.root.GetComponent<AngelCombatant>())
        {
            // Infers the title from the root's combatant type; this pass through Start sets only
            // the static title, not goodGuy or the name.
            TitleManager.gameTitle = TitleManager.GameTitle.AngelApocalypse;           
        }

        else if (transform.root.GetComponent<ZombieCombatant>())
        {
            TitleManager.gameTitle = TitleManager.GameTitle.DeadAge;
        }

        else
        {
            // Logged when the title is unset and the root has neither combatant type.
            Debug.LogError("Shadow seperation cannot proceed properly. No active game title");
        }

        StartCoroutine(WaitForDaddy());
    }

    IEnumerator WaitForDaddy()
    {
        while (daddy == null)
        {
            yield return null;
        }

        // Unparenting stops the shadow from inheriting the combatant's rotation and scale. It also
        // leaves the shadow behind when the combatant is destroyed, which is why the follow loop
        // destroys it itself.
        transform.parent = null;
        yield return StartCoroutine(KeepShadowOnDaddyMiddle());
        yield return null;

    }

    IEnumerator ShadowUpdate()
    {
        // Requires a DeadAgeModel on the target; its eMiddle transform is the point followed.
        var daddyMiddle = daddy.GetComponent<DeadAgeModel>().eMiddle;

        

        while (daddy != null)
        {

            if (!isAndroid)
            {
                if (goodGuy)
                {

                    if (daddyMiddle.position.x > transform.position.x)
                    {
                        transform.Translate(Vector3.right * Time.deltaTime * shadowSpeed);
                    }
                    if (daddyMiddle.position.x < transform.position.x)
                    {
                        transform.Translate(Vector3.left * Time.deltaTime * shadowSpeed);
                    }
                    if (careAboutZ)
                    {
                        if (daddyMiddle.position.z < transform.position.z)
                        {
                            transform.Translate(Vector3.forward * Time.deltaTime * shadowSpeed);
                        }
                        if (daddyMiddle.position.z > transform.position.z)
                        {
                            transform.Translate(Vector3.back * Time.deltaTime * shadowSpeed);
                        }
                    }
                }
                else
                {
                    if (daddyMiddle.position.x > transform.position.x)
                    {
                        transform.Translate(Vector3.right * Time.deltaTime * shadowSpeed);
                    }
                    if (daddyMiddle.position.x < transform.position.x)
                    {
                        transform.Translate(Vector3.left * Time.deltaTime * shadowSpeed);
                    }
                    if (careAboutZ)
                    {
                        if (daddyMiddle.position.z < transform.position.z)
                        {
                            transform.Translate(Vector3.forward * Time.deltaTime * shadowSpeed);
                        }
                        if (daddyMiddle.position.z > transform.position.z)
                        {
                            transform.Translate(Vector3.back * Time.deltaTime * shadowSpeed);
                        }
                    }
                }

                // Pins the height so that stepping never lifts or sinks the shadow.
                this.transform.position = new Vector3(this.transform.position.x, fixedYPosition, this.transform.position.z);
            }

            yield return null;
        }
        Debug.Log(this.name + " self destructs because it has no toon");
        Destroy(this.gameObject);
        yield return null;
    }

    IEnumerator KeepShadowOnDaddyMiddle()
    {
        var mDaddy = daddy.GetComponent<DeadAgeModel>();
        // Follows the model's middle point when the target has a DeadAgeModel, otherwise the
        // target itself.
        Transform follow = mDaddy != null ? mDaddy.eMiddle : daddy;
        while (daddy != null)
        {
            // Only x and z are copied; the shadow keeps its own height.
            Vector3 fixedPosition = new Vector3(follow.position.x, transform.position.y, follow.position.z);
            transform.position = fixedPosition;
            yield return null;
        }
        Destroy(this.gameObject);
        yield return null;
    }

    void AttachRigidbody()
    {
        // Adds a gravity-free rigidbody with rotation and height frozen, only if none exists yet.
        if (!GetComponent<Rigidbody>())
        {
            gameObject.AddComponent<Rigidbody>();
            rigidbody.useGravity = false;
            rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
        }
    }
}
