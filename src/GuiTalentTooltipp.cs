/*
 * Fills a tooltip panel's five labels from localized strings, with overloads for talent nodes,
 * skill nodes, passive talents and plain title and info text. Keys come from the talent or skill
 * ID, with "_desc" appended for the body text. Given a talent, each talent overload activates the
 * panel's GameObject; given null, it blanks every label but leaves the panel active. The
 * UpdateCurrentLevel methods rewrite only the "Learned n/10" line, so they rely on a tooltip
 * already being filled.
 */
using UnityEngine;

//*****************************************************************************
public class GuiTalentTooltipp : MonoBehaviour {
	public UILabel		tooltippHeadline;
	public UILabel		tooltippText;
	public UILabel		attribute;
	public UILabel		level;
	public UILabel		costs;

	//*************************************************************************
	//
	//	Shows the tooltip for the Talent Node
	//*************************************************************************
	public void ShowTooltipp( CombatantTalentAB talent = null , int lvl = 0 )
	{
		if( talent != null)
		{
			// Cost and attribute are cleared first, so a negative lvl leaves them blank instead of
			// keeping the previous node's text.
			attribute.text = string.Empty;
			costs.text = string.Empty;
			gameObject.SetActive(true);
			tooltippHeadline.text = Localization.Get( talent.mTalentID );
			tooltippText.text = Localization.Get( talent.mTalentID+"_desc" );
			level.text = Localization.Get ( "Learned" ) + " "+talent.mTalentLevel+"/10";
			// Only a negative lvl hides cost and attribute. A lvl of 0 still shows "Cost 0" and a
			// zero boost.
			if(lvl >= 0)
			{
				costs.text = Localization.Get ( "Cost" ) + " " + lvl.ToString();
				// The localized "Increase" text is used as a format string that takes the
				// attribute name and the total boost. For example, an mAttributeBoost of 5 with
				// lvl 3 shows 15.
				attribute.text = string.Format ( Localization.Get ( "Increase" ), Localization.Get ( talent.mInfluencedAttribute.ToString() ),(talent.mAttributeBoost * lvl) );
			}
		}
		else
		{			
			costs.text = string.Empty;
			attribute.text = string.Empty;
			tooltippText.text = string.Empty;
			tooltippHeadline.text = string.Empty;
			level.text = string.Empty;
		}
	}
	//*************************************************************************
	//
	//	Shows the tooltip for the Skill Node
	//*************************************************************************
	public void ShowTooltipp( CombatantSkill skill, CombatantTalentAB talent = null , int lvl = 0 )
	{
		if( talent != null)
		{
			// Unlike the talent overload, cost and attribute are always written here, whatever lvl
			// is. The headline and description come from the skill, but the learned level comes
			// from the talent.
			attribute.text = string.Format ( Localization.Get ( "Increase" ), Localization.Get ( talent.mInfluencedAttribute.ToString() ),(talent.mAttributeBoost * lvl) );
			gameObject.SetActive(true);
			tooltippHeadline.text = Localization.Get( skill.mSkillID );
			tooltippText.text = Localization.Get( skill.mSkillID+"_desc" );
			level.text = Localization.Get ( "Learned" ) + " "+talent.mTalentLevel+"/10";
			costs.text = Localization.Get ( "Cost" ) + " " + lvl.ToString();
		}
		else
		{			
			costs.text = string.Empty;
			attribute.text = string.Empty;
			tooltippText.text = string.Empty;
			tooltippHeadline.text = string.Empty;
			level.text = string.Empty;
		}
	}		
	//*************************************************************************
	//
	//	Shows the passive talent tooltip
	//*************************************************************************
	public void ShowTooltipp( PassiveTalent talent=null, int num=0 , int lvl = 0  )
	{
		if(talent != null)
		{
			costs.text = string.Empty;
			attribute.text = string.Empty;
			gameObject.SetActive(true);
			tooltippHeadline.text = Localization.Get( talent.id.ToString() );
			tooltippText.text = Localization.Get( talent.id.ToString()+"_desc" );
			level.text = Localization.Get ( "Learned" ) + " "+talent.level+"/10";
			// Here lvl must be positive, so a lvl of 0 leaves both cost and attribute blank.
			if( lvl > 0)
				attribute.text = string.Format ( Localization.Get ( "Increase" ), Localization.Get ( talent.attribute.ToString() ),(talent.basis * lvl) );
			if( lvl > 0 )
				costs.text = Localization.Get ( "Cost" ) + " " + lvl.ToString();
			// A positive num swaps the generic description for a numbered one. For example, an id
			// of X with num 2 reads the key "X_2_desc".
			if( num > 0 )
				tooltippText.text = Localization.Get ( talent.id.ToString()+"_"+num+"_desc" );
				
		}
		else
		{	
			costs.text = string.Empty;
			attribute.text = string.Empty;
			tooltippText.text = string.Empty;
			tooltippHeadline.text = string.Empty;
			level.text = string.Empty;
		}
	}	
	//*************************************************************************
	//*************************************************************************
	public void ShowTooltipp( string title, string info)
	{
		// SetActive is not called here, so the panel shows only if it is already active.
		costs.text = string.Empty;
		attribute.text = string.Empty;
		tooltippText.text = info;
		tooltippHeadline.text = title;
		level.text = string.Empty;
	}	
	//****************************************************************************************
	public void UpdateCurrentLevel( PassiveTalent talent )
	{
		level.text = Localization.Get ( "Learned" ) + " " + talent.level + "/10";
	}
	//****************************************************************************************
	public void UpdateCurrentLevel( CombatantTalentAB talent )
	{
		level.text = Localization.Get ( "Learned" ) + " "+talent.mTalentLevel+"/10";
	}
}
