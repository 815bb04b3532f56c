/*
 * Serializable rule named by a trigger string that pairs condition components with effect
 * components, plus a repeatable flag.
 */
using System;
using System.Collections.Generic;

namespace GartaRix.Quests
{
	[Serializable]
	public class Trigger
	{
		public string trigger;

		public bool repeatable;

		public List<TriggerComponent> conditions;

		public List<TriggerComponent> effects;

		public Trigger()
		{
		}
	}
}
