/*
 * Overrides a sibling SequentialEvent's gating condition and the condition it sets, using
 * inspector strings. Start caches the linked manager's combatant name and the event. On each
 * enable, the strings can be prefixed with that name and are then copied onto the event.
 */
using UnityEngine;

public class ConditionOverride : MonoBehaviour
{
	public bool usePrefix;

	private string localConditionPrefix;

	public SequentialEventManager mySEM;

	public string goConditionName;

	public string goConditionValue;

	public string setConditionName;

	public string setConditionValue;

	private SequentialEvent myEvent;

	public ConditionOverride()
	{
	}

	private void Start()
	{
		this.localConditionPrefix = this.mySEM.GetComponent<CombatAction>().GetCombatant().name;
		this.myEvent = base.GetComponent<SequentialEvent>();
	}

	private void OnEnable()
	{
		if (this.myEvent == null)
		{
			this.localConditionPrefix = this.mySEM.GetComponent<CombatAction>().GetCombatant().name;
			this.myEvent = base.GetComponent<SequentialEvent>();
		}
		string goName = this.goConditionName;
		string goValue = this.goConditionValue;
		string setName = this.setConditionName;
		string setValue = this.setConditionValue;
		if (this.usePrefix)
		{
			// Values are prefixed as well as names, so both the key and the expected value become
			// specific to the combatant.
			goName = string.Concat(this.localConditionPrefix, this.goConditionName);
			goValue = string.Concat(this.localConditionPrefix, this.goConditionValue);
			setName = string.Concat(this.localConditionPrefix, this.setConditionName);
			setValue = string.Concat(this.localConditionPrefix, this.setConditionValue);
		}
		// An empty name leaves the event's existing gating untouched; a non-empty one turns gating
		// on and replaces the name and value.
		if (this.goConditionName != string.Empty)
		{
			this.myEvent.ConditionalEvent = true;
			this.myEvent.ConditionName = goName;
			this.myEvent.ConditionValue = goValue;
		}
		// The same rule applies to the condition the event sets: empty keeps the event's own
		// settings.
		if (this.setConditionName != string.Empty)
		{
			this.myEvent.SetsCondition = true;
			this.myEvent.SetCondition = setName;
			this.myEvent.SetValue = setValue;
		}
	}
}
