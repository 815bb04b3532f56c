/*
 * Serializable job definition. GetLevel counts how many level thresholds in a row a combatant's
 * passive talents meet, and GetRecepies joins the recipe lists up to that level. CanDo checks
 * party capacity, resource costs and the active combatant's passive skills.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

[System.Serializable]
public class Jobs  {

		public JobInfo info;

		[XmlArray("Recepies")]
		[XmlArrayItem("Recepie")]
		public List<List<Recepie>> recepies;

		public int currentValue;
		public int maxValue;

		public List<JobRequirement> requirements;
		
		public LevelRequirement[] levels;
		
		public Jobs()
		{
			info = new JobInfo();

			requirements = new List<JobRequirement>();

			// One list per job level, filled when the job database is read.
			recepies = new List<List<Recepie>>();

			levels = new LevelRequirement[3];
			for(int i = 0; i < 3;i++){levels[i] = new LevelRequirement();}
		}
		
		public int GetLevel( Combatant comb )
		{
			int result = 0;
			
			PassiveTalent pt;
			for(int i = 0; i < levels.Length;i++)
			{
				pt = comb.GetPassiveTalent( levels[i].talent );
				
				if(pt != null && pt.level >= levels[i].minlvl)
				{
					result = i + 1;
				}
				else
				{
					// Levels count only in order. With thresholds 1, 3 and 5 and a talent at level
					// 4, the first two pass, the third fails, and the result is 2; a missing
					// talent gives 0.
					break;
				}
			}
			
			return result;
		}

		public List<Recepie> GetRecepies( Combatant comb )
		{
			int level = GetLevel( comb );

			List<Recepie> result = new List<Recepie>();
			
			
			// recepies must hold at least level lists, one per unlocked level.
			for(int i = 0; i < level;i++)
			{
				result.AddRange( recepies[i]);
			}
			
			return result;
		}
		
		public bool CanDo()
		{

			bool result = true;

			// A job whose Organigram count for its ident already equals maxValue cannot be taken.
			if(ZombieManager.GetInstance().partyManager.Organigram.ContainsKey( info.ident) && ZombieManager.GetInstance().partyManager.Organigram[ info.ident ] == maxValue)
			{
				result = false;
			}


			if( result)
			for(int i = 0; i < info.costs.Count; i++)
			{
				if( ZombieManager.GetInstance().partyManager.GetRessource(info.costs[i].ress) < info.costs[i].value)
				{
					result = false;
				}
			}

			if(result)
			for(int i = 0; i < requirements.Count; i++)
			{
				bool found = false;
				// Checks LeftSide.GetActiveCombatant, not a passed combatant. A matching skill
				// below the required level fails the job, and so does a requirement with no
				// matching skill.
				for(int j = 0; j < LeftSide.GetActiveCombatant.passiveSkills.Count;j++)
				{
					if(requirements[i].id == LeftSide.GetActiveCombatant.passiveSkills[j].id)
					{
						found = true;
						if(requirements[i].lvl > LeftSide.GetActiveCombatant.passiveSkills[j].level)
						{
							if(result)
							result = false;
						}
						else
						{
							break;
						}
					}
				}
				if(!found)
					result = false;
			}

			return result;
		}
	}
	
	[System.Serializable]
	public class JobRequirement
	{
		public PassiveTalentID id;
		public int lvl;
	}

[System.Serializable]
	public class LevelRequirement
	{
		public int minlvl;
		
		public PassiveTalentID talent = PassiveTalentID.Body;
	}
