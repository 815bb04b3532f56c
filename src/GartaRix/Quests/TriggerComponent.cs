/*
 * One condition or effect step: a handler index plus string arguments. The handler bases skip
 * index 0.
 */
using System;
using System.Runtime.CompilerServices;

namespace GartaRix.Quests
{
	[Serializable]
	public class TriggerComponent
	{
		public int index;

		public string[] args;

		public TriggerComponent()
		{
		}
	}
}
