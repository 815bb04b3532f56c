/*
 * Serializable record of one quest in play: an identifier, its current state, and lists of int
 * values and bool trigger flags.
 */
using System;
using System.Collections.Generic;

namespace GartaRix.Quests
{
	[Serializable]
	public class QuestInstance
	{
		public string identifier;

		public Quest.State state;

		public List<int> values;

		public List<bool> triggers;

		public QuestInstance()
		{
		}
	}
}
