/*
 * Base for condition handlers. CheckCondition returns false for index 0 and otherwise returns the
 * subclass's Evaluate result.
 */
using UnityEngine;

namespace GartaRix.Quests
{
	public abstract class ConditionInterface
	{
		protected ConditionInterface()
		{
		}

		public bool CheckCondition(int index, string[] args)
		{
			if (index != 0)
			{
				return this.Evaluate(index, args);
			}
			return false;
		}

		public abstract bool Evaluate(int index, string[] args);
	}
}
