/*
 * Scene component holding the list of running quest instances together with one effect handler and
 * one condition handler object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GartaRix.Quests
{
	public class QuestManager : MonoBehaviour
	{
		public List<QuestInstance> activeQuests;

		public EffectInterface effects;

		public ConditionInterface conditions;

		public QuestManager()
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
