/*
 * A quest that also carries a string identifier and its own list of sub-quests.
 */
using System;
using System.Collections.Generic;

namespace GartaRix.Quests
{
	[Serializable]
	public class MainQuest : Quest
	{
		public string identifier;

		public List<Quest> subQuests;

		public int startSubQuest;

		public MainQuest()
		{
		}
	}
}
