/*
 * Holds a talent's level and ID, clones its skill prefabs under a parent object and filters those
 * clones by unlock level. InstantiateSkills must run before GetSkills, GetActiveSkills or
 * GetActiveSkillObjects, because they all walk the clone list it builds. It also copies each
 * clone's sdFX timing and effects into the matching FX entries.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class CombatantTalentAB {
	// the HUD's names for SkillActive.SkillTarget, in the same order
	public enum Target {
		TARGET_SINGLE_ENEMY, TARGET_ENEMY_AS_GROUP, TARGET_SINGLE_ALLY, TARGET_ALLIED_AREA,
		TARGET_SELF, TARGET_GROUP_WITH_USER, TARGET_ALLY_GROUP, TARGET_ALL_COMBATANTS,
		TARGET_ERRATIC, TARGET_ERRATIC_ALLY, TARGET_ERRATIC_ENEMY, TARGET_ERRATIC_ENEMY_AS_GROUP
	}
	public int mTalentLevel;
	public string mTalentID = string.Empty;
	/// <summary>
	/// Of the public fields, XmlSerializer writes only mTalentLevel and mTalentID; everything
	/// marked here is runtime state.
	/// </summary>
	[XmlIgnore]
	public GuiList.Attribute mInfluencedAttribute;
	[XmlIgnore]
	public CombatantSkill[] mSkills;
	[XmlIgnore]
	public int mAttributeBoost;
	
	[XmlIgnore]
	private List<SkillActive> mInstantiatedSkills;
	
	[XmlIgnore]
	public bool debug;
	/// <summary>
	/// XmlSerializer needs this parameterless constructor.
	/// </summary>
	public CombatantTalentAB(){}
	/// <summary>
	/// Keeps the clones whose SkillIsUnlocked accepts the current talent level, in mSkills order.
	/// </summary>
	public List<SkillActive> GetSkills(){
		List<SkillActive> outcome = new List<SkillActive>();
		foreach (SkillActive ski in mInstantiatedSkills)
		{
			if (ski.SkillIsUnlocked(mTalentLevel)) outcome.Add(ski);
		}
		return outcome;
	}
	
	public List<CombatantSkill> GetActiveSkills()
	{
		List<CombatantSkill> outcome = new List<CombatantSkill>();
		foreach (CombatantSkill c in GetSkills())
		{
			if (c.SkillIsActive()) outcome.Add(c);
		}
		return outcome;
	}
	
	/// <summary>
	/// Each call replaces the clone list. An FX entry is updated by the first clone whose mSkillID
	/// matches, and hitFrames ends up with sdFX.hitDelay because that assignment comes last.
	/// </summary>
	public void InstantiateSkills(SkillFXAndDelays[] pFXInfo, GameObject parent){
		mInstantiatedSkills = new List<SkillActive>();
		for (int i=0; i<mSkills.Length; i++){
			SkillActive s =  MonoBehaviour.Instantiate(mSkills[i]) as SkillActive;
			if (s != null) s.name = s.mSkillID;
			if (s is SkillActive){
				bool found = false;
				SkillActive sa = (SkillActive)s;
				sa.transform.parent = parent.transform;
				mInstantiatedSkills.Add(s);
				foreach(SkillFXAndDelays skillFXAD in pFXInfo){
					if (skillFXAD.skill.mSkillID == sa.mSkillID){
						skillFXAD.hitFrames = sa.mHitFrames;
						skillFXAD.fxParticle = sa.GetComponent<sdFX>().fxParticle;
						skillFXAD.particleDelay = sa.GetComponent<sdFX>().particleDelay;
						skillFXAD.randomParticle = sa.GetComponent<sdFX>().randomParticle;
						skillFXAD.randomSound = sa.GetComponent<sdFX>().randomSound;
						skillFXAD.soundDelay = sa.GetComponent<sdFX>().soundDelay;
						skillFXAD.sounds = sa.GetComponent<sdFX>().sounds;
						skillFXAD.hitFrames = sa.GetComponent<sdFX>().hitDelay;
						skillFXAD.emissionPoint = sa.GetComponent<sdFX>().emissionPoint;
						found = true;
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the unlocked skills, the same set as GetSkills, as an array.
	/// </summary>
	public SkillActive[] GetActiveSkillObjects(){
		return GetSkills().ToArray();
	}
	
	void OnGUI(){
		if (debug){
			GUILayout.BeginArea(new Rect(0,0, Screen.width/4, Screen.height));
			GUILayout.BeginVertical("box");
			foreach (CombatantSkill c in mInstantiatedSkills)
			{
				GUILayout.Label(c.mSkillID);
			}
			GUILayout.EndVertical();
			GUILayout.EndArea();
		}
	}
}
