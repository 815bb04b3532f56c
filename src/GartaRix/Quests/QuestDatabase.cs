/*
 * A ScriptableObject asset type in the quests namespace that declares no data fields.
 */
using GartaRix.Quests;
using UnityEngine;

namespace GartaRix.Quests
{
	public class QuestDatabase : ScriptableObject
	{
		public QuestDatabase()
		{
		}

		private void Start()
		{
		}

		private void Update()
		{
		}
	}
}
