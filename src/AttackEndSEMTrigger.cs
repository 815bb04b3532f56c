using System.Collections;
using UnityEngine;

/// <summary>
/// This trigger is to be attached to the child of an attacking ZombieCombatant
/// that contains a DecisionAction SE meant for waiting until an attack animation finishes.
/// </summary>
public class AttackEndSEMTrigger : MonoBehaviour
{
    public static Logger LOG = Logger.GetLogger(typeof(AttackEndSEMTrigger));

    [SerializeField]
    private SequentialEvent myEvent;

    void OnEnable()
    {
        Combatant myCombatant = transform.root.GetComponent<Combatant>();
        Animator combatantAnimator = myCombatant.GetAnimator();

        if (TitleManager.gameTitle == TitleManager.GameTitle.DeadAge)
        {
            LOG.Info("Starting coroutine WatchForAttackAnimation for " + myCombatant.mCombatantID);
            StartCoroutine(WatchForAttackAnimation(combatantAnimator));
        }
    }

    /// <summary>
    /// Waits until an attack starts, giving up after a few frames.
    /// </summary>
    private IEnumerator WatchForAttackAnimation(Animator dude)
    {
        int safetyCounter = 0;
        AnimatorStateInfo animState = dude.GetCurrentAnimatorStateInfo(0);

        while (!animState.IsTag("attack") && safetyCounter < 5)
        {
            LOG.Info("Combatant is not doing an attack animation");
            yield return null;
            safetyCounter++;
            
            yield return null;
            animState = dude.GetCurrentAnimatorStateInfo(0);
            if (animState.IsTag("attack"))
            {
                myEvent.FinishHim();
            }
        }

        if (safetyCounter == 0 || !animState.IsTag("attack"))
        {
            myEvent.FinishHim();
        }

        LOG.Info("Combatant has started an attack animation");
    }
}
