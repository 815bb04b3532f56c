/*
 * Base for effect handlers. DoEffect forwards to the subclass's Evaluate for every index except 0,
 * which is ignored.
 */
using UnityEngine;

namespace GartaRix.Quests
{
	public abstract class EffectInterface
	{
		protected EffectInterface()
		{
		}

		public void DoEffect(int index, string[] args)
		{
			if (index != 0)
			{
				this.Evaluate(index, args);
			}
		}

		public abstract void Evaluate(int index, string[] args);
	}
}
