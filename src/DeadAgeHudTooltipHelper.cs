/*
 * Shows a skill's tooltip only after the pointer rests on it for a second. OnHover starts a
 * one-second coroutine that shows the parent's tooltip if the pointer is still there. Leaving
 * cancels the pending coroutine and hides the tooltip.
 */
using UnityEngine;
using System.Collections;

public class DeadAgeHudTooltipHelper : MonoBehaviour {
	DeadAgeCombatHUDSkill parent;
	private bool hovering = false;
	private Coroutine delayFunction;
	private float delay = 1.0f;

	public void Init(DeadAgeCombatHUDSkill pParent)
	{
		parent = pParent;
	}

	void OnHover(bool hover)
	{ 
		if(PlatformSimulator.Instance.SimulateAndroid()) return;
		// Hover is ignored until Init has supplied a parent with a skill.
		if(parent!=null && parent.oSkill!=null){
			hovering = hover;
			if(hover && delayFunction == null)
				delayFunction =  StartCoroutine(Delay());
			else
			{
				if(delayFunction != null)
					StopCoroutine(delayFunction);
				GuiTooltip.Instance.DeactivateTooltip();
				delayFunction = null;
			}
		}
	}		

	void OnDisable()
	{
		delayFunction = null;
	}
		
	/// <summary>
	/// Activates the tooltip of the parent skill
	/// </summary>
	public virtual void ActivateTooltip()
	{
		parent.ActivateTooltip();
	}	
	
	IEnumerator Delay()
	{
		yield return new WaitForSeconds(delay);
		if(hovering)
			ActivateTooltip();
		// Clearing the handle lets the next hover start a fresh delay.
		delayFunction = null;
	}
}
