/*
 * Copies the skill ID of each mFX entry into that entry's SkillName field for the assigned
 * combatant.
 */
using UnityEngine;

public class CombatantmFXUpdate : MonoBehaviour {

		
		[SerializeField]
		Combatant mine;
		
		
		public Combatant Mine
		{
			get{return mine;}
			set{mine = value;
				
			}
		}
		
		public void UpdatemFX()
		{
			// An unassigned or destroyed combatant tests false here, so nothing is updated.
			if(mine)
			foreach( var mFXInfo in mine.mFX )
				mFXInfo.SkillName = mFXInfo.skill.mSkillID;
		}


}
