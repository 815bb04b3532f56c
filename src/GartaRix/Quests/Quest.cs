/*
 * Serializable quest definition holding state, reward, visibility and triggers. The back-reference
 * to its main quest is left out of serialization.
 */
using System;
using System.Collections.Generic;

namespace GartaRix.Quests
{
	[Serializable]
	public class Quest
	{
		public Quest.State state;

		public int reward;

		public List<Trigger> triggers;

		public bool hidden;

		[NonSerialized]
		public MainQuest mainQuest;

		public Quest()
		{
		}

		/// <summary>
		/// The values are distinct powers of two, so states can be combined as bits.
		/// </summary>
		public enum State
		{
			Uninitailized = 1,
			Initialized = 2,
			Succeed = 4,
			Failed = 8
		}
	}
}
