/*
 * Represents one talent with a level and a set of skill prefabs. InstantiateSkills must run first:
 * it clones every prefab under this object and copies matching FX data onto each active skill.
 * Every other member reads the resulting mInstantiatedSkills array. GetSkills filters those clones
 * by the current talent level, GetActiveSkills narrows that to combat-usable skills, and
 * GetActiveSkillObjects returns the SkillActive components index by index. OnGUI lists the clones
 * when debug is on.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


[Serializable]
public class CombatantTalent : MonoBehaviour
{
    public string mTalentID;
    public int mTalentLevel;
    public GuiList.Attribute mInfluencedAttribute;
    public CombatantSkill[] mSkills;
    public int mAttributeBoost;
    public bool debug = false;
    /// <summary>
    /// Clones made by InstantiateSkills, in the same order as mSkills; null until that call.
    /// </summary>
    CombatantSkill[] mInstantiatedSkills;

    /* The function is used to get all CombatantSkills of this talent which are unlocked at the current talent level. */
    public List<CombatantSkill> GetSkills()
    {
        List<CombatantSkill> returnSkills = new List<CombatantSkill>();
        foreach (CombatantSkill skill in mInstantiatedSkills)
        {
            if (skill.SkillIsUnlocked(this.mTalentLevel))
            {
                returnSkills.Add(skill);
            }
        }
        return returnSkills;
    }

    /* The functions is used to get all active skills of a talent skill, which can be used in combat. */
    public List<CombatantSkill> GetActiveSkills()
    {
        List<CombatantSkill> activeSkill = new List<CombatantSkill>();
        foreach (CombatantSkill skill in this.GetSkills())
        {
            if (skill.SkillIsActive())
            {
                activeSkill.Add(skill);
            }
        }
        return activeSkill;
    }

    /* The function is used to instantiate the CombatantSkill prefabs and add them as children of this object. 
     * After it instantiated them, it also sets the FX values for the active skills. */
    public void InstantiateSkills(SkillFXAndDelays[] pFXInfo)
    {
        mInstantiatedSkills = new CombatantSkill[mSkills.Length];

        for (int i = 0; i < mSkills.Length; i++)
        {
            // Each clone is parented to the talent and named after its skill ID so it can be found
            // in the hierarchy.
            CombatantSkill instantiatedSkill = Instantiate(mSkills[i]) as CombatantSkill;
            mInstantiatedSkills[i] = instantiatedSkill;
            instantiatedSkill.transform.parent = this.transform;
            instantiatedSkill.gameObject.name = instantiatedSkill.mSkillID;

            if (instantiatedSkill is SkillActive)
            {
                bool match = false;
                SkillActive activeSkill = (SkillActive)instantiatedSkill;
                // The first FX entry whose skill ID equals the clone's ID wins; later duplicates
                // are ignored.
                foreach (SkillFXAndDelays FXInfo in pFXInfo)
                {
                    if (FXInfo.skill.mSkillID == activeSkill.mSkillID)
                    {
                        // The same hit-frames value feeds both the skill and the sdFX hitDelay.
                        activeSkill.mHitFrames = FXInfo.hitFrames;
                        activeSkill.GetComponent<sdFX>().fxParticle = FXInfo.fxParticle;
                        activeSkill.GetComponent<sdFX>().particleDelay = FXInfo.particleDelay;
                        activeSkill.GetComponent<sdFX>().randomParticle = FXInfo.randomParticle;
                        activeSkill.GetComponent<sdFX>().randomSound = FXInfo.randomSound;
                        activeSkill.GetComponent<sdFX>().soundDelay = FXInfo.soundDelay;
                        activeSkill.GetComponent<sdFX>().sounds = FXInfo.sounds;
                        activeSkill.GetComponent<sdFX>().hitDelay = FXInfo.hitFrames;
                        activeSkill.GetComponent<sdFX>().emissionPoint = FXInfo.emissionPoint;
                        match = true;
                        break;
                    }
                }

                if (!match)
                {
                    // Unmatched active skills are still created but keep their prefab FX settings.
                    Debug.LogError("Skill: " + instantiatedSkill + " has no supporting sdFX definition in its combatant (Combatant -> Inspector -> mFX)!");
                }
            }
        }
    }

    public SkillActive[] GetActiveSkillObjects()
    {
        Debug.Log("GetActiveSkillObjects() called");
        // The array has at least five slots and ignores the talent level. With three skills, slots
        // 3 and 4 stay null; slots for skills without a SkillActive component are null too.
        SkillActive[] returnActives = new SkillActive[Math.Max(5, mInstantiatedSkills.Length)];
        for (int i = 0; i < mInstantiatedSkills.Length; i++)
        {
            returnActives[i] = mInstantiatedSkills[i].GetComponent<SkillActive>();
        }
        return returnActives;
    }
    private void OnGUI()
    {
        if (debug)
        {
            // Draws the skill list in the left quarter of the screen.
            GUILayout.BeginArea(new Rect(0, 0, Screen.width / 4, Screen.height));
            GUILayout.BeginVertical("box");
            foreach (CombatantSkill skill in mInstantiatedSkills)
            {
                GUILayout.Label(skill.mSkillID);
            }
            GUILayout.EndVertical();
            GUILayout.EndArea();
        }
    }
}
